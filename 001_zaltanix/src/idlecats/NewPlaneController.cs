/*
 * Runs one pooled plane's animation under a given parent and pools it after the clip,
 * unregistering it from NewClientsController first. The passenger callbacks move pooled passenger
 * groups between the plane and the "OUT" and "IN" children of the parent's parent. Leaving
 * passengers are spawned here and then handed off to OUT; boarding passengers are taken from IN
 * and unloaded when they reach the plane. Disable stops the timer and immediately unloads any
 * tracked passengers and the plane itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.idlecats
{
    public class NewPlaneController : MonoBehaviour
    {
        [SerializeField] Animation anim;

        [SerializeField] Transform passengersParentOut;
        GameObject passengersOut;

        [SerializeField] Transform passengersParentIn;
        GameObject passengersIn;



        public void StartAnimation(Transform parentTransform)
        {
            this.transform.parent = parentTransform;
            // The plane sits 1000 units below its parent until WaitAndDisable moves it to the
            // origin one frame later.
            this.transform.localPosition = new Vector3(0, -1000, 0);
            this.transform.localRotation = Quaternion.identity;

            anim.Play(anim.clip.name);

            StartCoroutine(WaitAndDisable());
        }

        IEnumerator WaitAndDisable()
        {
            yield return new WaitForEndOfFrame();
            transform.localPosition = Vector3.zero;
            // The extra 0.1 s comes after the clip length, before the plane unregisters and
            // returns to the pool.
            yield return new WaitForSeconds(anim.clip.length + 0.1f);
            NewClientsController.instance.RemovePlane(this);

            GameObjectPool.instance.unloadObject(gameObject, true);
        }

        public void OnPassengersStartWalkingOut()
        {
            passengersOut = GameObjectPool.instance.getObject("ob_passenger_1", true);
            passengersOut.transform.parent = passengersParentOut;
            passengersOut.transform.localPosition = Vector3.zero;
            passengersOut.transform.localRotation = Quaternion.identity;

            // GetComponentsInChildren also returns the root, which is skipped so that only the
            // children turn to face the camera.
            Transform[] ts = passengersOut.transform.GetComponentsInChildren<Transform>();
            for (int i = 0; i < ts.Length; i++)
            {
                if (ts[i] != passengersOut.transform)
                {
                    ts[i].transform.forward = Camera.main.transform.forward;
                }
            }
        }

        public void OnPassengersArriveLandingArea()
        {
            if (passengersOut != null)
            {
                passengersOut.transform.parent = transform.parent.parent.Find("OUT");
                // Clearing the reference hands the group over to OUT, so Disable no longer unloads
                // it.
                passengersOut = null;
            }
        }

        public void OnPassengersStartWalkingIn()
        {
            // The group is found only if it sits directly under IN and keeps the pooled name
            // "ob_passenger_1".
            Transform p = transform.parent.parent.Find("IN").Find("ob_passenger_1");
            if (p != null)
            {
                passengersIn = p.gameObject;
                passengersIn.transform.parent = passengersParentIn;
                passengersIn.transform.localPosition = Vector3.zero;
                passengersIn.transform.localRotation = Quaternion.identity;

                Transform[] ts = passengersIn.transform.GetComponentsInChildren<Transform>();
                for (int i = 0; i < ts.Length; i++)
                {
                    if (ts[i] != passengersIn.transform)
                    {
                        ts[i].transform.forward = Camera.main.transform.forward;
                    }
                }
            }
        }

        public void OnPassengersArrivePlane()
        {
            if (passengersIn != null)
            {
                GameObjectPool.instance.unloadObjectNow(passengersIn, true);
            }
        }

        /// <summary>
        /// Unloads immediately with unloadObjectNow instead of unloadObject, and StopAllCoroutines
        /// prevents WaitAndDisable from unloading the plane a second time.
        /// </summary>
        public void Disable()
        {
            StopAllCoroutines();

            if (passengersIn != null)
            {
                GameObjectPool.instance.unloadObjectNow(passengersIn, true);
            }

            if (passengersOut != null)
            {
                GameObjectPool.instance.unloadObjectNow(passengersOut, true);
            }

            GameObjectPool.instance.unloadObjectNow(gameObject, true);
        }
    }
}
