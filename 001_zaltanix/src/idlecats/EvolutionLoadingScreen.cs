/*
 * Loading screen for a farm evolution that shows the fruit's evolved icon and its localised name.
 * SetFarmModel must be called before the in-animation starts, because OnInAnimationStart reads the
 * model without a null check. The model is released when the out-animation starts. Background taps
 * do nothing, and the back button shows the quit alert.
 */
using Zaltanix.Core.Game.AssetsProviders;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
    public class EvolutionLoadingScreen : ui.PopupMenu
    {
        [Inject] private IAssetProvider _assetProvider;

        public Image icon;
        public TextMeshProUGUI fruitNameLabel;

        private FarmModel _farmModel;

        public void SetFarmModel(FarmModel farmModel)
        {
            _farmModel = farmModel;
        }

        public void OnInAnimationStart()
        {
            int typeIndex = _farmModel.staticModel.type_index;
            // The sprite name is the static icon plus the dynamic level. For example, icon "fruit"
            // at level 3 gives "fruit_evolution_3".
            string iconName = _farmModel.staticModel.icon + "_evolution_" + _farmModel.dynamicModel.level;
            icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(iconName);

            // Built from the type index and the level. For example, type 2 at level 3 gives
            // "FRUIT_2_3", which is looked up in the "FRUITS" table.
            string fruitLangID = "FRUIT_" + typeIndex + "_" + _farmModel.dynamicModel.level;
            fruitNameLabel.text = Language.Get(fruitLangID, "FRUITS");
        }

        public void OnOutAnimationStart()
        {
            _farmModel = null;
        }

        public override void OnPopupBackgroundClick()
        {
            
        }

        public override void OnNativeBackButtonClick()
        {
            ui.NativeBackButtonController.ShowQuitAlert();
        }
    }
}
