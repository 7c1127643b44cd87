/*
 * Popup for buying and upgrading the crops of one farm. SetFarmModel must be called before the
 * in-animation starts, because Refresh and RefreshMaxCapacity read farmModel without a null check.
 * Refresh wires every CropWidget with the farm, its array index and the click handler. Update then
 * keeps the utilization bar and the buttons current each frame. This stops once
 * OnOutAnimationStart clears farmModel. A crop click charges the price, writes the new level into
 * the farm's dynamic model and asks the map and farm systems to refresh. An optional tutorial
 * arrow points at the upgrade button of the widget at index 1.
 */
using Zaltanix.Core.Game.Bases.Model;
using TMPro;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
    public class CropPopup : IdleCatsBasicPopup
    {
        [Inject] private GameController _gameController;
        [Inject] private CharacterSystem _characterSystem;
        [Inject] private FarmSystem _farmSystem;
        [Inject] private MapSystem _mapSystem;
        [Inject] private zaltanix.ui.MenuProvider _menuProvider;

        public TextMeshProUGUI maxCapacityLabel;
        public CapacityBar utilizationBar;
        public CropWidget[] cropWidgets;
        public Image topFrame;
        public InfoWidget infoWidget;

        public FarmModel farmModel { get; private set; }

        /// <summary>
        /// Read on opening, on closing and after a click on crop index 1. The arrow is hidden once
        /// that crop has been upgraded.
        /// </summary>
        private bool _showTutorialArrow;

        public void ShowTutorialArrow()
        {
            _showTutorialArrow = true;
        }

        public void HideTutorialArrow()
        {
            _showTutorialArrow = false;
        }

        public void SetFarmModel(FarmModel newFarmModel)
        {
            farmModel = newFarmModel;
        }

        #region ANIMATION

        public void OnInAnimationStart()
        {
            utilizationBar.Show();
            Refresh();

            if (_showTutorialArrow)
            {
                UITutorialArrowWidget tutorialArrowWidget =
                    _menuProvider.GetMenuNow<UITutorialArrowWidget>(nameof(UITutorialArrowWidget));
                // The arrow is hard-wired to the second widget's upgrade button and turned 180
                // degrees.
                tutorialArrowWidget.ShowArrow(cropWidgets[1].upgradeButton.transform, 180f);
            }
        }

        private void Refresh()
        {
            RefreshMaxCapacity();

            for (int i = 0; i < cropWidgets.Length; i++)
            {
                CropWidget cropWidget = cropWidgets[i];
                cropWidget.SetFarmModel(farmModel);
                cropWidget.SetClickCallback(OnCropWidgetClick);
                // The index is the position in the cropWidgets array. OnCropWidgetClick uses it as
                // the slot in the farm's cropLevels list.
                cropWidget.SetIndex(i);
                cropWidget.Show();
            }

            infoWidget.HideNow();
        }

        public void OnOutAnimationStart()
        {
            // Clearing the model makes Update return early while the popup is closed.
            farmModel = null;
            infoWidget.Hide();

            if (_showTutorialArrow)
            {
                UITutorialArrowWidget tutorialArrowWidget =
                    _menuProvider.GetMenuNow<UITutorialArrowWidget>(nameof(UITutorialArrowWidget));
                tutorialArrowWidget.Hide();
            }
        }
        
        private void RefreshMaxCapacity()
        {
            maxCapacityLabel.text = farmModel.maxPlants.ToDotSeparated("N0");
            RefreshUtilizationBar();
        }

        private void RefreshUtilizationBar()
        {
            utilizationBar.SetValue((float) (farmModel.plants / farmModel.maxPlants));
        }

        #endregion

        #region UPDATE

        private void Update()
        {
            if (farmModel == null)
            {
                return;
            }

            RefreshUtilizationBar();

            for (int i = 0; i < cropWidgets.Length; i++)
            {
                CropWidget cropWidget = cropWidgets[i];
                cropWidget.RefreshButton();
            }
        }

        #endregion

        #region INPUT

        public void OnCropWidgetClick(CropWidget cropWidget)
        {
            // Nothing happens when the player cannot afford the price. No money is taken and no
            // level changes.
            if (_gameController.model.currentMoney < cropWidget.price)
            {
                return;
            }

            FarmDynamicModel farmDynamicModel = farmModel.dynamicModel;
            // Grows both lists up to the clicked index. A crop slot that has never been bought
            // holds level -1 and plant mode NO_VALUE. For example, with Count 1 and index 2, two
            // entries are added to each list.
            while (farmDynamicModel.cropLevels.Count <= cropWidget.index)
            {
                farmDynamicModel.cropLevels.Add(-1);
                farmModel.cropPlantModes.Add(CropPlantMode.NO_VALUE);
            }

            int prevLevel = cropWidget.cropLevel;
            farmDynamicModel.cropLevels[cropWidget.index] = prevLevel + 1;
            // A level of -1 means the crop was not planted yet. The first purchase creates its
            // characters, and later clicks only raise the level.
            if (prevLevel == -1)
            {
                _characterSystem.CreateCropCharacters(farmModel, cropWidget.index);
            }

            _gameController.model.currentMoney -= cropWidget.price;

            _mapSystem.RefreshMapCrop(farmModel, cropWidget.index);
            _farmSystem.RefreshMaxPlants(farmModel);

            cropWidget.Refresh();
            cropWidget.ShowUpgradeFx();
            // Only widgets that were at the same level as this crop before the upgrade get their
            // price refreshed.
            for (int i = 0; i < cropWidgets.Length; i++)
            {
                CropWidget otherWidget = cropWidgets[i];
                if (otherWidget.cropLevel == prevLevel)
                {
                    otherWidget.RefreshPrice();
                }
            }

            RefreshMaxCapacity();

            if (cropWidget.index == 1 && _showTutorialArrow)
            {
                UITutorialArrowWidget tutorialArrowWidget =
                    _menuProvider.GetMenuNow<UITutorialArrowWidget>(nameof(UITutorialArrowWidget));
                tutorialArrowWidget.Hide();
            }
        }

        public void OnMaxCapacityInfoButtonClick()
        {
            infoWidget.Show();
        }

        private void OnTabButtonClick(RadioButton button)
        {
            // The cast throws if the radio button is not a TabButton. The popup then switches to
            // that tab's farm and rebuilds every widget.
            TabButton tabButton = (TabButton) button;
            SetFarmModel(tabButton.farmModel);
            Refresh();
        }

        #endregion

    }
}
