using System;
using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    // One crop field of the CropPopup: its level and plants, and the price to build or upgrade it
    // (crop_prices[next level][crops already at that level], less the farm's building discount).
    public class CropWidget : MonoBehaviour
    {
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI levelLabel;
        public TextMeshProUGUI maxPlantsLabel;
        public BasicButton upgradeButton;
        public BasicButton disabledUpgradeButton;
        public GameObject completedIconObject;

        [Inject] private GameController _gameController;

        private Action<CropWidget> _clickCallback;

        public FarmModel farmModel { get; private set; }
        public int index { get; private set; }
        public int cropLevel { get; private set; }
        public double price { get; private set; }

        private bool isMaxLevel
        {
            get { return cropLevel >= farmModel.staticModel.crop_max_plants.Length - 1; }
        }

        public void SetFarmModel(FarmModel newFarmModel)
        {
            farmModel = newFarmModel;
        }

        public void SetClickCallback(Action<CropWidget> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        public void SetIndex(int newIndex)
        {
            index = newIndex;
        }

        public void Show()
        {
            gameObject.SetActive(index < farmModel.staticModel.max_crops);
            nameLabel.text = Language.Get("UI_CROP_POPUP_CROP", "UI") + " " + (index + 1);
            Refresh();
        }

        public void Refresh()
        {
            cropLevel = farmModel.GetCropLevel(index);
            levelLabel.text = (cropLevel + 1).ToString();
            maxPlantsLabel.text = cropLevel < 0 ? "0" : farmModel.GetMaxPlants(cropLevel).ToDotSeparated();
            RefreshPrice();
        }

        public void RefreshPrice()
        {
            if (!isMaxLevel)
            {
                double[][] cropPrices = farmModel.staticModel.crop_prices;
                int nextLevel = cropLevel + 1;
                price = ResearchModel.GetPrice(cropPrices[Mathf.Min(nextLevel, cropPrices.Length - 1)], farmModel.GetNumCropsAtLevel(nextLevel));
                price -= price * farmModel.buildingCostMultiplier;

                string unit;
                string priceStr = price.ToShortUnit(out unit);
                upgradeButton.label.text = string.IsNullOrEmpty(unit) ? priceStr : priceStr + " " + unit;
                disabledUpgradeButton.label.text = upgradeButton.label.text;
            }
            RefreshButton();
        }

        public void RefreshButton()
        {
            bool completed = isMaxLevel;
            bool enabled = !completed && _gameController.model.currentMoney >= price;
            completedIconObject.SetActive(completed);
            upgradeButton.gameObject.SetActive(enabled);
            disabledUpgradeButton.gameObject.SetActive(!completed && !enabled);
        }

        public void OnButtonClick()
        {
            if (_clickCallback != null && !isMaxLevel)
            {
                _clickCallback(this);
            }
        }

        public void ShowUpgradeFx()
        {
            UIPooledParticle upgradeFx = WidgetPool.instance.getObject("FX_UpgradeButton", true).GetComponent<UIPooledParticle>();
            upgradeFx.SetParentTransform(upgradeButton.transform);
            upgradeFx.effect.Play();
        }
    }
}
