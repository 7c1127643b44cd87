/*
 * Tab button for a radio group whose frame colour switches between a selected and a deselected
 * colour. On first Show it reads both colours from the injected colour library into static fields,
 * then builds two paused sequences, each holding one callback that applies its colour to the frame
 * and to the button tween and resets the tween frame's scale. It passes them to the base
 * RadioButton through SetSelectedTween and SetDeselectedTween, so Show must run before either
 * tween is wanted.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Zaltanix.Core.Game.Utils;
using zaltanix.ui;
using Zenject;
using DG.Tweening;

namespace zaltanix.idlecats {
    public class ResearchModeTabButton : RadioButton {
        [Inject] private ColorLibrary _colorLibrary;

        public Image frame;

        public IdleCatsButtonTween buttonTween;

        /// <summary>
        /// Static, so every instance shares the colours read by whichever instance is shown first.
        /// </summary>
        private static Color _frameSelectedColor;

        private static Color _frameDeselectedColor;

        private static bool _isStaticInitialized;

        /// <summary>
        /// Per instance, so each button builds its own pair of sequences exactly once.
        /// </summary>
        private bool _isTabInitialized;

        public void Show() {
            this.gameObject.SetActive(true);

            if (!_isStaticInitialized) {
                _frameSelectedColor = _colorLibrary.GetAssociatedColor("researchModeTabButtonSelected");
                _frameDeselectedColor = _colorLibrary.GetAssociatedColor("researchModeTabButtonDeselected");
                _isStaticInitialized = true;
            }

            if (!_isTabInitialized) {
                _isTabInitialized = true;

                Sequence selectedSequence = DOTween.Sequence();
                selectedSequence.AppendCallback(delegate {
                    frame.color = _frameSelectedColor;
                    buttonTween.SetOriginalColor(_frameSelectedColor);
                    // Resets any scale left by the button tween so switching state does not keep a
                    // pressed size.
                    buttonTween.frame.transform.localScale = Vector3.one;
                });
                selectedSequence.Pause();
                // Turning off auto-kill keeps the sequence alive after it completes, so the same
                // object can be replayed on each state change.
                selectedSequence.SetAutoKill(false);
                SetSelectedTween(selectedSequence);

                Sequence unselectedSequence = DOTween.Sequence();
                unselectedSequence.AppendCallback(delegate {
                    frame.color = _frameDeselectedColor;
                    buttonTween.SetOriginalColor(_frameDeselectedColor);
                    buttonTween.frame.transform.localScale = Vector3.one;
                });
                unselectedSequence.Pause();
                unselectedSequence.SetAutoKill(false);
                SetDeselectedTween(unselectedSequence);
            }
        }

        public void Hide() {
            this.gameObject.SetActive(false);
        }
    }
}
