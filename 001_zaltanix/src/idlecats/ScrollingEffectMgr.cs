/*
 * Scrolls an image downward without end by moving its local y and wrapping after jumpOffset. The
 * image then snaps back to its start and continues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace zaltanix.idlecats
{
    public class ScrollingEffectMgr : MonoBehaviour
    {
        public Image image;

        RectTransform _imageRectTransform;

        public float ScrollSpeed = 1;
        public float jumpOffset = 1;

        void Awake()
        {
            _imageRectTransform = image.GetComponent<RectTransform>();
        }

        public void StartAnimation()
        {
            StartCoroutine(Animate());
        }

        IEnumerator Animate()
        {
            Vector3 startPosition = _imageRectTransform.localPosition;
            float scrollPosition = 0;
            while(true)
            {
                _imageRectTransform.localPosition = new Vector3(startPosition.x, -scrollPosition, startPosition.z);
                // The modulo wraps the offset into the range 0 to jumpOffset. With jumpOffset 1
                // and speed 1, the image moves one unit down per second and returns to its start
                // every second. A jumpOffset of 0 gives NaN, because the float modulo divides by
                // zero.
                scrollPosition = (scrollPosition + ScrollSpeed * Time.deltaTime) % jumpOffset;
                yield return null; // wait until next frame
            }
        }
    }
}
