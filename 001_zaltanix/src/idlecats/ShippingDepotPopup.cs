/*
 * Shows a farm's shipping depot: its vehicle count, total vehicle capacity, a live utilization bar
 * and a scroller of vehicles to upgrade. SetFarmModel must run before OnInAnimationStart, which
 * registers the vehicle click handler and fills the view through Refresh. While a farm is set,
 * Update redraws the utilization bar every frame, and OnOutAnimationStart clears the farm to stop
 * that. Clicking an affordable vehicle raises its level, charges its price and refreshes the map,
 * capacity, prices, quest progress and landing areas.
 */
using Zaltanix.Core.Game.AssetsProviders;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
	public class ShippingDepotPopup: IdleCatsBasicPopup
	{
		public TextMeshProUGUI title;
		public Image maxCapacityIcon;
		public TextMeshProUGUI maxCapacityLabel;
		public CapacityBar utilizationBar;
		public Image topFrame;
		public InfoWidget infoWidget;
		public VehiclesScroller vehiclesScroller;
		[Inject]
		private GameController _gameController;
		[Inject]
		private CharacterSystem _characterSystem;
		[Inject]
		private FarmSystem _farmSystem;
		[Inject]
		private MapSystem _mapSystem;
		[Inject]
		private IAssetProvider _assetProvider;
		/// <summary>
		/// Set by SetFarmModel or a tab switch; while it is null, Update does nothing.
		/// </summary>
		public FarmModel farmModel {get; private set;}

		//  PUBLIC METHODS  //  //  //  //  //  //  //  //  //  //  //

		public void SetFarmModel(FarmModel newFarmModel)
		{
			farmModel = newFarmModel;
		}

		public void OnInAnimationStart()
		{
			utilizationBar.Show();

			vehiclesScroller.SetClickCallback(OnVehicleCellViewClick);

			Refresh();
		}

		private void Refresh() {
			RefreshMaxCapacity();

			vehiclesScroller.SetFarmModel(farmModel);
			vehiclesScroller.Show();
			infoWidget.HideNow();
		}

		public void OnOutAnimationStart()
		{
			farmModel = null;
			infoWidget.Hide();
		}

		public void OnOutAnimationFinish()
		{
			vehiclesScroller.Hide();
		}

		private void RefreshMaxCapacity()
		{
			int numVehicles = farmModel.GetNumVehicles();
			int maxVehicles = farmModel.GetMaxVehicles();
			// The title shows current over maximum vehicles, e.g. "3/5" after the localized text.
			title.text = Language.Get("UI_SHIPPING_DEPOT_POPUP_TITLE", "UI") + " " + numVehicles + "/" + maxVehicles;

			string symbol;
			string valueStr = farmModel.vehicleCapacity.ToNoDecimalsPerMinuteUnit(out symbol);
			maxCapacityLabel.text = valueStr + " " + symbol;

			RefreshUtilizationBar();
		}

		private void RefreshUtilizationBar()
		{
			// The bar's fill is fruits produced divided by vehicle capacity.
			utilizationBar.SetValue( (float) (farmModel.dynamicModel.fruitsProduced / farmModel.vehicleCapacity) );
		}

		private void Update()
		{
			if (farmModel == null) {
				return;
			}

			RefreshUtilizationBar();
		}

		public void OnVehicleCellViewClick(VehicleCellView vehicleCellView)
		{
			GameModel gameModel = _gameController.model;
			// A click the player cannot afford is ignored without any feedback.
			if (gameModel.currentMoney < vehicleCellView.price) return;

			FarmDynamicModel farmDynamicModel = farmModel.dynamicModel;
			// fix: there are not equals until we have entered to the popup, then we need to fill the gaps
			while (farmDynamicModel.vehicleLevels.Count <= vehicleCellView.dataIndex)
			{
				farmDynamicModel.vehicleLevels.Add(-1);
			}
            int vehicleLevel = vehicleCellView.vehicleLevel;
			// The stored level becomes the cell's level plus one, while vehicleLevel keeps the old
			// value for RefreshPrices below.
			farmDynamicModel.vehicleLevels[vehicleCellView.dataIndex] = (vehicleLevel + 1);
			gameModel.currentMoney -= vehicleCellView.price;

            _mapSystem.RefreshMapShippingDepot(farmModel, vehicleCellView.dataIndex);
			// Capacity is recomputed here because RefreshMaxCapacity and the quest update below
			// read farmModel.vehicleCapacity.
			_farmSystem.RefreshVehicleCapacity(farmModel);

			vehicleCellView.Refresh();
			vehicleCellView.ShowUpgradeFx();

			vehiclesScroller.RefreshPrices(vehicleLevel, vehicleCellView.dataIndex);

			RefreshMaxCapacity();

			_gameController.SetQuestProgress(LocalQuestModel.eType.TRANSPORT_CAPACITY, farmModel.vehicleCapacity);

            // The farm system is cast to AirportSystem so its landing areas can be refreshed.
            Zaltanix.Airport.AirportSystem airportSystem = _farmSystem as Zaltanix.Airport.AirportSystem;
            airportSystem.LandingAreas.Refresh();
		}

		public void OnMaxCapacityInfoButtonClick()
		{
			infoWidget.Show();
		}

        /// <summary>
        /// Switches the shown farm to the tab's farm and redraws the view without replaying the
        /// in-animation.
        /// </summary>
        private void OnTabButtonClick(RadioButton button) {
            TabButton tabButton = (TabButton) button;
            SetFarmModel(tabButton.farmModel);
            Refresh();
        }
    }
}
