/*
 * Animates one client car in the city view. Initialize hides it at a destination with a random
 * citizen sprite, AddClient counts passengers, and one of the StartTravel methods parents it to
 * the destination and plays a named clip. WaitAndDisable then follows the clip, doubling its speed
 * while the player has tapped recently, and hands the car back to GameObjectPool at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.idlecats
{
    public class CarClientView : MonoBehaviour
    {
        [SerializeField]
        private Animation anim;
        [SerializeField]
        private List<AnimationClip> anims = new List<AnimationClip>();
        [SerializeField]
        private List<Sprite> sprites = new List<Sprite>();
        [SerializeField]
        private SpriteRenderer citizen;

        private Transform destination;
        private int clients;

        public void Initialize(Transform destination)
        {
            citizen.transform.forward = Camera.main.transform.forward;
            // Random.Range with ints excludes the upper bound, so every sprite index can be drawn;
            // the list needs at least one entry.
            citizen.sprite = sprites[UnityEngine.Random.Range(0, sprites.Count)];
            this.destination = destination;
            this.transform.position = destination.position;
            clients = 0;
            this.gameObject.SetActive(false);
        }

        public void AddClient()
        {
            clients++;
        }

        public void StartTravel()
        {
            this.gameObject.SetActive(true);
            NewClientsController.instance.RemoveCar(destination, clients);
            this.transform.parent = destination;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            // The clip is chosen by passenger count, capped at the last index of anims, so 5
            // clients with 3 clips play "CarClientAnim2". anims is used only for its Count; the
            // clip itself is looked up by name.
            int index = Mathf.Clamp(clients, 0, anims.Count - 1);
            anim.Play("CarClientAnim" + index);
            StartCoroutine(WaitAndDisable("CarClientAnim" + index));
        }

        public void StartTravelFast()
        {
            this.gameObject.SetActive(true);
            this.transform.parent = destination;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            // A Range(0f, 1f) value below 0.8 picks CarClientAnimFast1 about four times in five,
            // otherwise CarClientAnimFast2.
            if (UnityEngine.Random.Range(0f, 1f) < 0.8)
            {
                anim.Play("CarClientAnimFast1");
                StartCoroutine(WaitAndDisable("CarClientAnimFast1"));
            }
            else
            {
                anim.Play("CarClientAnimFast2");
                StartCoroutine(WaitAndDisable("CarClientAnimFast2"));
            }
        }

        public void StartTravelUpFast()
        {
            this.gameObject.SetActive(true);
            this.transform.parent = destination;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            if (UnityEngine.Random.Range(0f, 1f) < 0.8)
            {
                anim.Play("CarClientAnimUpFast1");
                StartCoroutine(WaitAndDisable("CarClientAnimUpFast1"));
            }
            else
            {
                anim.Play("CarClientAnimUpFast1");
                StartCoroutine(WaitAndDisable("CarClientAnimUpFast1"));
            }
        }

        public void StartTravelUpMid()
        {
            this.gameObject.SetActive(true);
            this.transform.parent = destination;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            anim.Play("CarClientAnimUpMid");
            StartCoroutine(WaitAndDisable("CarClientAnimUpMid"));
        }

        public void StartTravelUpSlow()
        {
            this.gameObject.SetActive(true);
            this.transform.parent = destination;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            anim.Play("CarClientAnimUpSlow");
            StartCoroutine(WaitAndDisable("CarClientAnimUpSlow"));
        }

        public void DeployClients()
        {

        }

        private IEnumerator WaitAndDisable(string clipName)
        {
            // Timing starts after this first end of frame, so the frame in which the clip was
            // played is not counted.
            yield return new WaitForEndOfFrame();
            float currentTime = 0f;
            float duration = anim[clipName].length;
            while (currentTime < duration)
            {
                yield return new WaitForEndOfFrame();
                currentTime += Time.deltaTime;
                // Within 2 s of the controller's lastTap the clip plays at double speed, and
                // elapsed time gains an extra deltaTime to match. A 4 s clip tapped throughout
                // therefore ends after about 2 s.
                if (Time.time < NewClientsController.instance.lastTap + 2f)
                {
                    anim[clipName].speed = 2f;
                    currentTime += Time.deltaTime;
                }
                else
                {
                    anim[clipName].speed = 1f;
                }
            }
            // Runs once the counted time reaches the clip length; the car goes back to the pool
            // rather than being destroyed.
            GameObjectPool.instance.unloadObject(this.gameObject, true, 0f);
        }
    }
}
