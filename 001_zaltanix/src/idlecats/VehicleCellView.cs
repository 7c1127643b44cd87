using System;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    // One vehicle of the ShippingDepotPopup: its level and capacity, and the price to buy or upgrade it
    // (vehicle_prices[next level][vehicles already at that level], less the farm's vehicle discount).
    public class VehicleCellView : MonoBehaviour, IEnhancedScrollerCellView
    {
        public TextMeshProUGUI levelLabel;
        public TextMeshProUGUI capacityLabel;
        public BasicButton upgradeButton;
        public BasicButton disabledUpgradeButton;
        public GameObject completedIconObject;

        [Inject] private GameController _gameController;

        private Action<VehicleCellView> _clickCallback;

        public string cellIdentifier
        {
            get { return "VEHICLE"; }
            set { }
        }

        public int cellIndex { get; set; }
        public int dataIndex { get; set; }
        public bool active { get; set; }
        public bool isInjected { get; set; }

        public FarmModel farmModel { get; private set; }
        public int vehicleLevel { get; private set; }
        public double price { get; private set; }

        private bool isMaxLevel
        {
            get { return vehicleLevel >= farmModel.staticModel.vehicle_max_fruits.Length - 1; }
        }

        public void SetFarmModel(FarmModel newFarmModel)
        {
            farmModel = newFarmModel;
        }

        public void SetClickCallback(Action<VehicleCellView> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        public void Refresh()
        {
            vehicleLevel = farmModel.GetVehicleLevel(dataIndex);
            levelLabel.text = (vehicleLevel + 1).ToString();
            capacityLabel.text = vehicleLevel < 0 ? "0" : farmModel.GetVehicleMaxFruits(vehicleLevel).ToDotSeparated();
            RefreshPrice();
        }

        public void RefreshPrice()
        {
            if (!isMaxLevel)
            {
                double[][] vehiclePrices = farmModel.staticModel.vehicle_prices;
                int nextLevel = vehicleLevel + 1;
                price = ResearchModel.GetPrice(vehiclePrices[Mathf.Min(nextLevel, vehiclePrices.Length - 1)], farmModel.GetNumVehiclesAtLevel(nextLevel));
                price -= price * farmModel.vehicleCostMultiplier;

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

        public void RefreshCellView()
        {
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

        private void OnDisable()
        {
            _clickCallback = null;
        }
    }
}
