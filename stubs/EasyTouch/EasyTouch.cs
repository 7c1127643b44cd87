// Replacement for EasyTouch (HedgehogTeam.EasyTouch: EasyTouch events On_TouchDown, On_TouchUp, On_SimpleTap and Gesture): the host's tap
// command calls Tap(picked) (touch down, touch up, simple tap at the object's screen point) or Hold(picked, seconds) (touch down every frame).
using System;
using System.Collections;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int fingerIndex;
        public Vector2 position;
        public GameObject pickedObject;
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SimpleTapHandler(Gesture gesture);

        public static event TouchDownHandler On_TouchDown;
        public static event TouchUpHandler On_TouchUp;
        public static event SimpleTapHandler On_SimpleTap;

        static Gesture GestureOn(GameObject picked, Camera camera)
        {
            camera = camera != null ? camera : Camera.main;
            Vector3 screen = camera != null ? camera.WorldToScreenPoint(picked.transform.position) : Vector3.zero;
            return new Gesture { fingerIndex = 0, position = screen, pickedObject = picked };
        }

        // Forgets the listeners (PlayerLoop.Reset).
        internal static void Reset() { On_TouchDown = null; On_TouchUp = null; On_SimpleTap = null; }

        public static void Tap(GameObject picked, Camera camera = null)
        {
            var gesture = GestureOn(picked, camera);
            On_TouchDown?.Invoke(gesture);
            On_TouchUp?.Invoke(gesture);
            On_SimpleTap?.Invoke(gesture);
        }

        public static void Hold(GameObject picked, float seconds, Camera camera = null)
        {
            var go = new GameObject("EasyTouch");
            go.AddComponent<EasyTouch>().StartCoroutine(Holding(go, GestureOn(picked, camera), seconds));
        }

        static IEnumerator Holding(GameObject runner, Gesture gesture, float seconds)
        {
            for (float end = Time.time + seconds; Time.time < end;)
            {
                On_TouchDown?.Invoke(gesture);
                yield return null;
            }
            On_TouchUp?.Invoke(gesture);
            Destroy(runner);
        }
    }
}
