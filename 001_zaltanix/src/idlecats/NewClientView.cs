/*
 * Plays one pooled pedestrian animation and returns the object to the pool once that clip's length
 * has passed. PlayAndDisable picks a random clip from the list, while WalkFromUnderground plays a
 * clip whose name is built from a crop index. Both turn the sprite to face the camera, reparent
 * the object, pick a random sprite and start WaitAndDisable. On finish, only the underground path
 * tells NewClientsController to drop the view from its tracked list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.idlecats
{
    public class NewClientView : MonoBehaviour
    {
        [SerializeField] Animation anim;
        /// <summary>
        /// Set on every play; WalkFromUnderground clears it so a callback left from an earlier
        /// PlayAndDisable on this pooled object is not invoked.
        /// </summary>
        System.Action onFinish;

        [SerializeField] SpriteRenderer citizen;
        [SerializeField] List<Sprite> sprites = new List<Sprite>();
        [SerializeField] List<AnimationClip> anims = new List<AnimationClip>();


        public void PlayAndDisable(Transform parent, System.Action onFinishCallback)
        {
            citizen.transform.forward = Camera.main.transform.forward;

            onFinish = onFinishCallback;

            transform.parent = parent;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;

            // The integer Random.Range excludes its upper bound, so any index from 0 to Count-1
            // can be chosen; the list must not be empty.
            citizen.sprite = sprites[Random.Range(0, sprites.Count)];

            string s = anims[Random.Range(0, anims.Count)].name;

            anim.Play(s);

            StartCoroutine(WaitAndDisable(s));
        }

        public void WalkFromUnderground(Transform parent, int index)
        {
            citizen.transform.forward = Camera.main.transform.forward;

            onFinish = null;

            transform.parent = parent;
            transform.localPosition = new Vector3(0, 0, Random.Range(-0.1f, 0.1f));
            transform.localRotation = Quaternion.identity;

            citizen.sprite = sprites[Random.Range(0, sprites.Count)];

            // For example, index 3 plays "NewClientWalkFromUnderground3", so a clip with that
            // exact name must exist on anim.
            string s = "NewClientWalkFromUnderground" + index;

            anim.Play(s);

            StartCoroutine(WaitAndDisable(s));
        }

        IEnumerator WaitAndDisable(string clipName)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForSeconds(anim[clipName].length);
            if (onFinish != null)
            {
                onFinish();
            }
            // The clip name is the only thing that tells this coroutine which entry point started
            // it.
            if (clipName.Contains("NewClientWalkFromUnderground"))
            {
                NewClientsController.instance.OnUndergroundClientArrive(this);
            }
            GameObjectPool.instance.unloadObject(gameObject, true);
        }
    }
}
