using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace zaltanix.idlecats
{
    // Presses a button's frame: it shrinks and darkens while held and comes back to its original colour when released.
    public class IdleCatsButtonTween : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public const float PRESSED_SCALE = 0.9f;
        public const float PRESSED_DARKEN = 0.8f;
        public const float DURATION = 0.1f;

        public Image frame;

        private Color _originalColor = Color.white;

        public void SetOriginalColor(Color color)
        {
            _originalColor = color;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            frame.transform.DOScale(Vector3.one * PRESSED_SCALE, DURATION);
            frame.color = new Color(_originalColor.r * PRESSED_DARKEN, _originalColor.g * PRESSED_DARKEN, _originalColor.b * PRESSED_DARKEN, _originalColor.a);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            frame.transform.DOScale(Vector3.one, DURATION);
            frame.color = _originalColor;
        }
    }
}
