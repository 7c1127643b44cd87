/*
 * Shows one fruit entry of a challenge, with an icon, name, progress bar and plant count, in
 * either an enabled or a greyed-out look. Show must run before SetAsEnabled or SetAsDisabled. It
 * records the colours and icon material that SetAsEnabled restores, and loads the disabled colour.
 */
using Zaltanix.Core.Game.AssetsProviders;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Zaltanix.Core.Game.Utils;

namespace zaltanix.idlecats
{
    public class ChallengeFruitWidget : MonoBehaviour
    {
        public Image icon;
        public TextMeshProUGUI nameLabel;
        public Slider progressBar;
        public Image plantsIcon;
        public TextMeshProUGUI plantsLabel;
        public Image progressBarBackground;

        [Inject] GameController _gameController;
        [Inject] ColorLibrary _colorLibrary;

        /// <summary>
        /// These colours are static, so the originals come from whichever instance is shown first,
        /// and every instance later restores them.
        /// </summary>
        static Color _disabledColor;
        static Color _originalNameLabelColor;
        static Color _originalPlantsIconColor;
        static Color _originalPlantsLabelColor;
        static Color _originalProgressBarBackgroundColor;
        static bool _isStaticInitialized;

        /// <summary>
        /// The material is kept per instance because each icon may start with its own material.
        /// </summary>
        Material _originalUiMaterial;
        bool _isInitialized;

        public bool isShownAsEnabled { get; private set; }

        public void SetAsEnabled()
        {
            isShownAsEnabled = true;

            icon.material = _originalUiMaterial;
            nameLabel.color = _originalNameLabelColor;
            plantsIcon.color = _originalPlantsIconColor;
            plantsLabel.color = _originalPlantsLabelColor;
            progressBarBackground.color = _originalProgressBarBackgroundColor;
        }

        public void SetAsDisabled()
        {
            isShownAsEnabled = false;

            // The icon is greyed by swapping in a shared greyscale material, and the text, plant
            // icon and bar background are all tinted with one disabled colour.
            Material greyscaleUiMaterial = _gameController.greyscaleUiMaterial;
            icon.material = greyscaleUiMaterial;
            nameLabel.color = _disabledColor;
            plantsIcon.color = _disabledColor;
            plantsLabel.color = _disabledColor;
            progressBarBackground.color = _disabledColor;
        }

        public void Show()
        {
            gameObject.SetActive(true);

            if ( !_isStaticInitialized )
            {
                _disabledColor = _colorLibrary.GetAssociatedColor("challengeFruitWidgetDisabled");
                _originalNameLabelColor = nameLabel.color;
                _originalPlantsIconColor = plantsIcon.color;
                _originalPlantsLabelColor = plantsLabel.color;
                _originalProgressBarBackgroundColor = progressBarBackground.color;
                _isStaticInitialized = true;
            }

            // The original material is captured only on the first Show. A later Show while the
            // widget is disabled therefore does not record the greyscale material as the original.
            if ( !_isInitialized )
            {
                _originalUiMaterial = icon.material;
                _isInitialized = true;
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
