/*
 * Shop tab button that shows its selected state by frame colour. Show loads the two shared colours
 * once for all instances. It then gives the base radio button two paused one-step sequences, and
 * each of them sets the frame colour, the button tween's original colour and its frame scale.
 */
using DG.Tweening;
using zaltanix.idlecats;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;

namespace zaltanix.idlecats
{
    public class ShopTabButton : RadioButton
    {
        public Image frame;
        public IdleCatsButtonTween buttonTween;

        static Color _selectedFrameColor;
        static Color _deselectedFrameColor;
        static bool _isStaticInitialized;


        [Inject] GameStaticModel _gameStaticModel;
        [Inject] ColorLibrary _colorLibrary;
        [Inject] IAssetProvider _assetProvider;

        public void Show()
        {
            gameObject.SetActive(true);

            if (!_isStaticInitialized)
            {
                _selectedFrameColor = _colorLibrary.GetAssociatedColor("shopTabSelected");
                _deselectedFrameColor = _colorLibrary.GetAssociatedColor("shopTabDeselected");

                _isStaticInitialized = true;
            }

            // The sequence holds only a callback, so playing it sets the colour at once instead of
            // fading. AutoKill is off so the paused sequence stays alive after it completes and
            // can be played again on the next selection change.
            var selectedSequence = DOTween.Sequence();
            selectedSequence.AppendCallback(() => SetButtonColor(_selectedFrameColor));
            selectedSequence.Pause();
            selectedSequence.SetAutoKill(false);
            SetSelectedTween(selectedSequence);

            // A new pair of sequences is built on every Show and handed to the base class through
            // the setters.
            var deselectedSequence = DOTween.Sequence();
            deselectedSequence.AppendCallback(() => SetButtonColor(_deselectedFrameColor));
            deselectedSequence.Pause();
            deselectedSequence.SetAutoKill(false);
            SetDeselectedTween(deselectedSequence);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        #region Private Methods

        /// <summary>
        /// Resetting the tween frame's scale to one clears any scale a running button tween left
        /// behind when the state changes.
        /// </summary>
        void SetButtonColor(Color color)
        {
            frame.color = color;
            buttonTween.SetOriginalColor(color);
            buttonTween.frame.transform.localScale = Vector3.one;
        }

        #endregion
    }
}
