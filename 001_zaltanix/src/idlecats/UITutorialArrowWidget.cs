/*
 * Tutorial overlay that points an animated arrow at a target. The Transform overload converts the
 * target's world position into this widget's local space. ShowArrow stores the position and angle,
 * then repositions at once if the menu is already visible, otherwise calls Show.
 * OnInAnimationStart builds, only once, a paused looping sequence that moves the arrow out 60
 * units and back, 0.5 seconds each way. It then places and rotates the outer transform, resets the
 * inner arrow and plays the sequence.
 */
using TMPro;
using UnityEngine;
using zaltanix.ui;
using DG.Tweening;

namespace zaltanix.idlecats {
    public class UITutorialArrowWidget : BasicMenu {
        public RectTransform arrowOutTransform;

        public RectTransform arrowLocalTransform;

        public RectTransform arrowTransform;

        private const float TWEEN_DURATION = 0.5f;

        private const float TWEEN_DISTANCE = 60f;

        private Sequence _sequence;

        private Vector3 _position;

        private float _arrowAngle;

        public void ShowArrow(Transform targetTransform, float newArrowAngle) {
            Vector3 worldPosition = targetTransform.position;
            Vector3 localPosition = GetComponent<RectTransform>().InverseTransformPoint(worldPosition);
            ShowArrow(localPosition, newArrowAngle);
        }

        public void ShowArrow(Vector3 position, float newArrowAngle) {
            _position = position;
            _arrowAngle = newArrowAngle;

            if (isVisible) {
                OnInAnimationStart();
            } else {
                Show();
            }
        }

        public void OnInAnimationStart() {
            if (_sequence == null) {
                _sequence = DOTween.Sequence();
                _sequence.Append(arrowTransform.DOLocalMoveX(TWEEN_DISTANCE, TWEEN_DURATION).SetEase(Ease.OutQuad));
                _sequence.Append(arrowTransform.DOLocalMoveX(0f, TWEEN_DURATION).SetEase(Ease.InQuad));
                _sequence.Pause();
                _sequence.SetAutoKill(false);
                // -1 loops forever; with auto-kill off the same sequence is reused on every later
                // call.
                _sequence.SetLoops(-1);
            }
            // The outer transform carries position and rotation, so the inner arrow's local X bob
            // follows the arrow's angle.
            arrowOutTransform.localPosition = _position;
            arrowOutTransform.localRotation = Quaternion.Euler(0f, 0f, _arrowAngle);
            arrowTransform.localPosition = Vector3.zero;
            _sequence.Play();
        }
    }
}
