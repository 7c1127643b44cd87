/*
 * Drives one looping vehicle in the airport scene. After an initial delay it parks on a random
 * landing area and plays its clip, then moves to a random terminal and plays the clip again. It
 * repeats until SetToDisable supplies an index, then asks NewClientsController to renew that
 * index. The landingArea flag tells the passenger callbacks which half of the cycle is running,
 * which decides whether passengers move into the scene hierarchy or go back to GameObjectPool.
 * GetNextCicleTime uses the same timing fields to report the time left until the next cycle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.idlecats
{
    public class CarAirportView : MonoBehaviour
    {
        public int level;
        [SerializeField]
        private Animation anim;
        [SerializeField]
        private Transform passengersParentOut;
        [SerializeField]
        private Transform passengersParentIn;

        /// <summary>
        /// Pause after each half of the cycle; it is counted twice in the cycle length used by
        /// GetNextCicleTime and totalCicleDuration.
        /// </summary>
        private float timeBetweenAnims = 0.5f;
        private float enabledTime;
        private float startCicleTime;
        private float waitTime;
        /// <summary>
        /// -1 keeps the loop running; any other value is the index passed to RenewCar once the
        /// current cycle ends.
        /// </summary>
        private int indexDisable = -1;
        private bool landingArea;
        private GameObject passengersIn;
        private GameObject passengersOut;

        public void PlayLoop(float waitTime)
        {
            // Parked far below the scene so it stays out of view during the initial wait, before
            // it is parented to a landing area.
            this.transform.position = new Vector3(0f, -1000f, 0f);
            this.waitTime = waitTime;
            enabledTime = Time.time;
            // Zero keeps startCicleTime below enabledTime, which GetNextCicleTime reads as the
            // first cycle not having started yet.
            startCicleTime = 0f;
            indexDisable = -1;
            this.gameObject.SetActive(true);
            StartCoroutine(PlayRoutine(waitTime));
        }

        public void SetToDisable(int index)
        {
            indexDisable = index;
        }

        private IEnumerator PlayRoutine(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            // The flag is checked only here, so SetToDisable lets the running cycle finish before
            // RenewCar runs.
            while (indexDisable == -1)
            {
                startCicleTime = Time.time;
                Transform landingArea = NewClientsController.instance.GetRandomLandingAreaTransform();
                // With no free landing area it retries every 1.5 s; a hit found inside this loop
                // still waits out that 1.5 s.
                while (landingArea == null)
                {
                    landingArea = NewClientsController.instance.GetRandomLandingAreaTransform();
                    yield return new WaitForSeconds(1.5f);
                }
                transform.parent = landingArea;
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                // The local Transform named landingArea hides the bool field, so the field is
                // reached through this.
                this.landingArea = true;
                anim.Play();
                yield return new WaitForSeconds(anim.clip.length);
                anim.Stop();
                yield return new WaitForSeconds(timeBetweenAnims);
                this.landingArea = false;
                Transform landigAreaT = landingArea;
                landingArea = NewClientsController.instance.GetRandomTerminalTransform();
                transform.parent = landingArea;
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
                anim.Play();
                // The landing area is freed 8 to 10 s into the terminal clip, and the rest of the
                // clip is waited out afterwards: with a 12 s clip and 9 s drawn, 3 s remain.
                float timePlane = UnityEngine.Random.Range(8f, 10f); 
                yield return new WaitForSeconds(timePlane);
                NewClientsController.instance.RemoveUsedLandingArea(landigAreaT);
                yield return new WaitForSeconds(anim.clip.length - timePlane);
                anim.Stop();
                yield return new WaitForSeconds(timeBetweenAnims);
            }
            NewClientsController.instance.RenewCar(indexDisable);
        }

        public void Disable()
        {
            // Stopping the coroutine first means RenewCar is never reached for this car.
            StopAllCoroutines();

            if (passengersIn != null)
            {
                GameObjectPool.instance.unloadObjectNow(passengersIn, true);
            }

            if (passengersOut != null)
            {
                GameObjectPool.instance.unloadObjectNow(passengersOut, true);
            }

            GameObjectPool.instance.unloadObject(this.gameObject, true, 0f);
        }

        public float GetNextCicleTime()
        {
            // Example: with waitTime 3 and 1 s since PlayLoop, the result is 2. Once a cycle has
            // started, a 4 s clip gives a cycle of 0.5*2 + 4*2 = 9 s, so 2.5 s in gives 6.5.
            if (enabledTime > startCicleTime)
            {
                //es el primer plane
                return waitTime - (Time.time - enabledTime);
            }
            else
            {
                //no es el primer plane
                float tempTime = timeBetweenAnims * 2 + anim.clip.length * 2;
                return tempTime - (Time.time - startCicleTime);
            }
        }

        public float totalCicleDuration()
        {
            return timeBetweenAnims * 2 + anim.clip.length * 2;
        }

        public void OnPassengersStartWalkingIn()
        {
            passengersIn = GameObjectPool.instance.getObject("ob_passenger_1", true);
            passengersIn.transform.parent = passengersParentIn;
            passengersIn.transform.localPosition = Vector3.zero;
            passengersIn.transform.localRotation = Quaternion.identity;
            // GetComponentsInChildren includes the root itself, which is skipped so only the
            // children turn to face the camera.
            Transform[] txs = passengersIn.transform.GetComponentsInChildren<Transform>();
            for (int i = 0; i < txs.Length; i++)
            {
                if (txs[i] != passengersIn.transform)
                {
                    txs[i].transform.forward = Camera.main.transform.forward;
                }
            }
        }

        public void OnPassengersArriveLandingArea()
        {
            if (passengersIn != null)
            {
                //si no es landing area se destruye ya que no aterriza el avion
                if (landingArea)
                {
                    // The car sits three levels below the object holding the IN, OUT and Plane
                    // children, so these lookups depend on that hierarchy.
                    passengersIn.transform.parent = transform.parent.parent.parent.Find("IN");
                    NewClientsController.instance.ShowPlaneAnimation(transform.parent.parent.parent.Find("Plane"));
                }
                else
                {
                    // Outside the landing phase the passengers go back to the pool, and the
                    // reference is cleared so later callbacks skip them.
                    GameObjectPool.instance.unloadObjectNow(passengersIn, true);
                    passengersIn = null;
                }
            }
        }

        public void OnPassengersStartWalkingOut()
        {
            if (landingArea)
            {
                // On a landing area the outgoing passengers already exist under OUT and are taken
                // over; if none is found, passengersOut is left unchanged.
                Transform rotationTransform = transform.parent.parent.parent.Find("OUT").Find("ob_passenger_1");
                if (rotationTransform != null)
                {
                    passengersOut = rotationTransform.gameObject;
                    passengersOut.transform.parent = passengersParentOut;
                    passengersOut.transform.localPosition = Vector3.zero;
                    passengersOut.transform.localRotation = Quaternion.identity;
                    Transform[] txs = passengersOut.transform.GetComponentsInChildren<Transform>();
                    for (int i = 0; i < txs.Length; i++)
                    {
                        if (txs[i] != passengersOut.transform)
                        {
                            txs[i].transform.forward = Camera.main.transform.forward;
                        }
                    }
                }
            }
            else
            {
                passengersOut = GameObjectPool.instance.getObject("ob_passenger_1", true);
                passengersOut.transform.parent = passengersParentOut;
                passengersOut.transform.localPosition = Vector3.zero;
                passengersOut.transform.localRotation = Quaternion.identity;
                Transform[] txs = passengersOut.transform.GetComponentsInChildren<Transform>();
                for (int i = 0; i < txs.Length; i++)
                {
                    if (txs[i] != passengersOut.transform)
                    {
                        txs[i].transform.forward = Camera.main.transform.forward;
                    }
                }
            }
        }

        public void OnPassengersArriveCar()
        {
            if (passengersOut != null)
            {
                // Clearing the reference keeps Disable from unloading the same object a second
                // time.
                GameObjectPool.instance.unloadObjectNow(passengersOut, true);
                passengersOut = null;
            }
        }
    }
}
