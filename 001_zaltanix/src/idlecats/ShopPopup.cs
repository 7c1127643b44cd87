/*
 * Shop popup with two tabs, one for in-app offers and one for boosters. Each time it animates in,
 * it either shows an online-only notice or fills the widget arrays from static data. It then hides
 * any unused widgets, wires up the tab buttons and forces the first tab to be selected.
 * OnTabButtonClick changes which layout and which description are visible. A purchase on any
 * widget refreshes the button of every booster widget that is shown.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.corebase.user;
using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats {
	public class ShopPopup : IdleCatsBasicPopup {
		//inspector public variables ---------------------------------------------------------------
		public ShopWidget[] shopWidgets;
		public BoosterShopWidget[] boosterShopWidgets;
		public TextMeshProUGUI requiresOnlineLabel;
		public GameObject shopWidgetsLayoutObject;
		public GameObject boosterShopWidgetsLayoutObject;
		public ShopTabButton[] tabButtons;
		public GameObject boltDescriptionWidget;
		public TextMeshProUGUI boltDescriptionLabel;
		public GameObject ancientSeedsDescriptionWidget;
		public TextMeshProUGUI ancientSeedsDescriptionLabel;

		[Inject]
		private GameStaticModel _gameStaticModel;

		[Inject]
		private UserController _userController;

		private ShopTabButton _selectedTabButton = null;
		/// <summary>
		/// Number of booster widgets filled on the last open; OnShopWidgetPurchase refreshes only
		/// these.
		/// </summary>
		private int _boosterShopWidgetCount;

		public void OnInAnimationStart() {
			// When offline, only the notice and the two layouts change; the tab buttons are not
			// touched.
			if (_userController.View.Model.isOffline) {
				requiresOnlineLabel.gameObject.SetActive(true);
				shopWidgetsLayoutObject.SetActive(false);
				boosterShopWidgetsLayoutObject.SetActive(false);
			}
			else {
				requiresOnlineLabel.gameObject.SetActive(false);

				int shopWidgetIndex = 0;
				// Only in-apps with category 0 get a widget, filled in dictionary order, so
				// shopWidgets needs at least as many entries as there are such offers.
				foreach (KeyValuePair<string, InAppStaticModel> item in _gameStaticModel.inApps) {
					InAppStaticModel inAppStaticModel = item.Value;
					int categoryID = inAppStaticModel.category_id;
					if (categoryID == 0) {
						ShopWidget widget = this.shopWidgets[shopWidgetIndex];
						widget.SetPurchaseCallback(OnShopWidgetPurchase);
						widget.SetInAppStaticModel(inAppStaticModel);
						widget.Show();
						shopWidgetIndex += 1;
					}
				}

				for (int i = shopWidgetIndex; i < this.shopWidgets.Length; i++) {
					ShopWidget shopWidget = this.shopWidgets[i];
					shopWidget.Hide();
				}

				shopWidgetIndex = 0;
				// Every booster gets a widget, so boosterShopWidgets must be at least as long as
				// the boosters dictionary.
				foreach (KeyValuePair<string, BoosterStaticModel> item in _gameStaticModel.boosters) {
					BoosterStaticModel boosterStaticModel = item.Value;
					BoosterShopWidget widget = this.boosterShopWidgets[shopWidgetIndex];
					widget.SetPurchaseCallback(OnShopWidgetPurchase);
					widget.SetBoosterStaticModel(boosterStaticModel);
					widget.Show();
					shopWidgetIndex += 1;
				}
				_boosterShopWidgetCount = shopWidgetIndex;

				for (int i = _boosterShopWidgetCount; i < this.boosterShopWidgets.Length; i++) {
					BoosterShopWidget shopWidget = this.boosterShopWidgets[i];
					shopWidget.Hide();
				}

				int selectedTabIndex = 0;
				for (int i = 0; i < this.tabButtons.Length; i++) {
					ShopTabButton tabButton = this.tabButtons[i];
					tabButton.SetIndex(i);
					tabButton.SetRadioButtonCallback(OnTabButtonClick);
					tabButton.Show();
					// Tab 0 is not deselected here because OnTabButtonClick selects it just below.
					if (i != selectedTabIndex) {
						tabButton.Deselect();
					}
				}

				// Clearing the selection first stops OnTabButtonClick from returning early when
				// tab 0 was already selected on a previous open.
				this._selectedTabButton = null;
				OnTabButtonClick(tabButtons[selectedTabIndex]);
			}
		}

		private void OnTabButtonClick(RadioButton button) {
			ShopTabButton tabButton = (ShopTabButton)button;

			// Clicking the tab that is already selected does nothing.
			if (this._selectedTabButton == tabButton) {
				return;
			}

			if (this._selectedTabButton != null) {
				this._selectedTabButton.Deselect();
			}
			this._selectedTabButton = tabButton;
			tabButton.Select();

			// Index 0 shows the in-app offers with the ancient seeds text; any other index shows
			// the boosters with the bolt text.
			if (tabButton.index == 0) {
				shopWidgetsLayoutObject.SetActive(true);
				boosterShopWidgetsLayoutObject.SetActive(false);
				boltDescriptionWidget.SetActive(false);
				ancientSeedsDescriptionWidget.SetActive(true);
			}
			else {
				shopWidgetsLayoutObject.SetActive(false);
				boosterShopWidgetsLayoutObject.SetActive(true);
				boltDescriptionWidget.SetActive(true);
				ancientSeedsDescriptionWidget.SetActive(false);
			}

			float totalBonus = BoosterInventoryPopup.GetTotalBoosterValueBonus(this._gameStaticModel);
			boltDescriptionLabel.text = string.Format(Language.Get("UI_BOOSTER_INVENTORY_POPUP_BOLT_DESCRIPTION", "UI"), Mathf.FloorToInt(totalBonus).ToString());

			GameConfigStaticModel gameConfig = this._gameStaticModel.GetGameConfig();
			// The bonus is scaled by 100 and printed with no decimals, so a bonus of 0.25 is shown
			// as 25.
			var n = gameConfig.ancient_seed_bonus * 100f;
			ancientSeedsDescriptionLabel.text = string.Format(Language.Get("UI_PRESTIGE_POPUP_ANCIENT_SEEDS_INFO", "UI"), n.ToString("N0"));
		}

		private void OnShopWidgetPurchase() {
			for (int i = 0; i < _boosterShopWidgetCount; i++) {
				BoosterShopWidget boosterShopWidget = this.boosterShopWidgets[i];
				boosterShopWidget.RefreshButton();
			}
		}
	}
}
