/*
 * Tab button for one farm. Its frame colour comes from the farm type index and its icon is the
 * farm icon's flat variant. SetFarmModel must be called before Show. Show loads one colour per
 * static farm into a shared array on the first call, then styles the button from the farm's static
 * data.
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
    public class TabButton : RadioButton
    {
        public Image frame;
        public IdleCatsButtonTween buttonTween;

        /// <summary>
        /// Index i holds the library colour named "tab" followed by i. The array is sized once from
        /// the static farm count and shared by every tab.
        /// </summary>
        static Color[] _frameColors;
        static bool _isStaticInitialized;

        [Inject] GameStaticModel _gameStaticModel;
        [Inject] ColorLibrary _colorLibrary;
        [Inject] IAssetProvider _assetProvider;

        public FarmModel farmModel { get; private set; }

        public void SetFarmModel(FarmModel newFarmModel)
        {
            farmModel = newFarmModel;
        }

        public void Show()
        {
            gameObject.SetActive(true);

            if (!_isStaticInitialized)
            {
                // The array is sized only once, so farms added to the static model after the first
                // Show get no colour.
                int totalFarms = _gameStaticModel.farms.Count;
                _frameColors = new Color[totalFarms];
                for (int i = 0; i < totalFarms; i++)
                {
                    _frameColors[i] = _colorLibrary.GetAssociatedColor("tab" + i);
                }
                _isStaticInitialized = true;
            }

            // type_index must be below the farm count read on first Show, or the array lookup
            // throws.
            int typeIndex = farmModel.staticModel.type_index;
            Color color = _frameColors[typeIndex];
            frame.color = color;
            // The button tween is given the same colour, so its press animation uses the tab's
            // colour.
            buttonTween.SetOriginalColor(color);
            buttonTween.frame.transform.localScale = Vector3.one;
            icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(farmModel.staticModel.icon + "_flat");
            // The label is optional; without one only the frame and icon are set.
            if (label != null)
            {
                label.text = Language.Get("FARM_TYPE_" + typeIndex, "FARMS");
            }
        }

        public void Hide()
        {
            // Limpamos a referência pra esse farmModel pra ele poder ser coletado em caso de reset
            farmModel = null;
            gameObject.SetActive(false);
        }
    }
}
