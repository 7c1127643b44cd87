/*
 * Shows a timed sale offer and runs its purchase. A caller sets the sale with SetSaleDynamicModel
 * before the in-animation. OnInAnimationStart then looks up the sale's static data and in-app
 * data, styles the popup by its popup_color, fills the reward widgets, sets the price and starts a
 * countdown coroutine. Buying shows a wait popup and locks gems on the main menu until the sales
 * system calls back. On success the sale is removed, a tracked local tier sale is rescheduled or
 * re-registered, researches are refreshed and the popup hides; OnOutAnimationStart stops the
 * countdown and clears the per-sale state.
 */
using System.Collections;
using zaltanix.corebase;
using zaltanix.inapp;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.coreserver.controllers;
using TMPro;
using UnityEngine;
using Zenject;
using UnityEngine.UI;
using zaltanix.ui;

namespace zaltanix.idlecats
{
	public class SalePopup: IdleCatsBasicPopup
	{
		public Image frame;
		public ScrollingEffectMgr patternScrollEffect;
		public Image titleFrame;
		public TextMeshProUGUI title;
		public Image multiplierFrame;
		public TextMeshProUGUI multiplierLabel;
		public Image illustration;
		public TextMeshProUGUI gemsLabel;
		public BasicButton buyButton;
		public TextMeshProUGUI timeLeftLabel;
		public SaleWidget licenseWidget;
		public GameObject fakeSaleWidget;
		public SaleWidget[] cardSaleWidgets;
		[Inject]
		private GameController _gameController;
		[Inject]
		private ServerTimeController _serverTimeController;
		[Inject]
		private GameStaticModel _gameStaticModel;
		[Inject]
		private IAssetProvider _assetProvider;
		[Inject]
		private ColorLibrary _colorLibrary;
		[Inject]
		private NativeInAppSystem _nativeInAppSystem;
		[Inject]
		private zaltanix.inapp.SalesSystem _salesSystem;
		[Inject]
		private MenuProvider _menuProvider;
		[Inject]
		private FarmSystem _farmSystem;
		[Inject(Id = "localplayer")]
		private GameDynamicModel _gameDynamicModel;
		[Inject]
		private IWarehouse<ISale> _salesWarehouse;
		/// <summary>
		/// Set from outside before the popup opens; the countdown and purchase handlers read it,
		/// and OnOutAnimationStart clears it.
		/// </summary>
		public SaleDynamicModel saleDynamicModel { get; private set; }
		private SaleInfoStaticModel _saleInfoStaticModel;
		private InAppStaticModel _inAppStaticModel;
        private Coroutine _refreshTimeLeftCoroutine;
		private Vector2 _uvOffset;
		private static Vector2 _uvAnimationRate = new Vector2(0f, 1f);

		//  PUBLIC METHODS  //  //  //  //  //  //  //  //  //  //  //

		public void SetSaleDynamicModel(SaleDynamicModel newSaleDynamicModel)
		{
			saleDynamicModel = newSaleDynamicModel;
		}

		public void OnInAnimationStart()
		{
			 // Both lookups read saleDynamicModel, so SetSaleDynamicModel must run before this
			 // method.
			 _saleInfoStaticModel = _gameStaticModel.GetSaleInfo(saleDynamicModel.id);
			_inAppStaticModel = _gameStaticModel.GetInApp(saleDynamicModel.in_app);

            _uvOffset = Vector2.zero;
            patternScrollEffect.StartAnimation();

			// The tier is fetched by a fixed key, and the sale at
			// TaskCreateLocalSale.lastSaleIndex in it is kept for OnBuySuccess.
			_localSaleTierStaticModel = _gameStaticModel.GetSaleTier("CATS_SALE_TIER_2");

			// With no tier or an empty sales list no local sale is tracked, and OnBuySuccess skips
			// that step.
			if (_localSaleTierStaticModel != null && _localSaleTierStaticModel.sales != null && _localSaleTierStaticModel.sales.Length > 0) {
				string saleId = _localSaleTierStaticModel.sales[TaskCreateLocalSale.lastSaleIndex];
				_localSaleTierSale = (Sale)_salesWarehouse.Find(saleId);
			} else {
				_localSaleTierSale = null;
			}

            // popup_color selects resources by suffix: color 3 loads gradient_3, the text
            // UI_SALE_POPUP_TITLE_3, the colors saleTitle3, saleMultiplierFrame3 and
            // saleMultiplierLabel3, and the illustration icon_offer_illustration_3.
            int popup_color = _saleInfoStaticModel.popup_color;
			frame.sprite = _assetProvider.ProvideResourceByName<Sprite>("gradient_" + popup_color);
			title.text = Language.Get("UI_SALE_POPUP_TITLE_" + popup_color, "UI");
			titleFrame.color = _colorLibrary.GetAssociatedColor("saleTitle" + popup_color);
			multiplierFrame.color = _colorLibrary.GetAssociatedColor("saleMultiplierFrame" + popup_color);
			multiplierLabel.color = _colorLibrary.GetAssociatedColor("saleMultiplierLabel" + popup_color);
			multiplierLabel.text = string.Format(Language.Get("UI_SALE_POPUP_MULTIPLIER", "UI"), _saleInfoStaticModel.x_value);
			illustration.sprite = _assetProvider.ProvideResourceByName<Sprite>("Sales/icon_offer_illustration_" + popup_color);

			// Resource index 0 of the in-app is shown as the gem amount.
			int gemsAmount = _inAppStaticModel.GetResourceAmount(0);
			gemsLabel.text = "+ " + gemsAmount.ToDotSeparated("N0") + " " + Language.Get("gems", "RESOURCES");

			int cardStartIndex;
			// With a pro license the license widget is shown, fakeSaleWidget is activated and card
			// slot 0 is hidden, so rewards start at slot 1.
			if (_saleInfoStaticModel.has_pro_license) {
				GameConfigStaticModel gameConfig = _gameStaticModel.GetGameConfig();
				// Index 1 of max_silos supplies the number inserted into the license description.
				int maxSilos = gameConfig.max_silos[1];
				licenseWidget.SetName(Language.Get("UI_SALE_POPUP_PRO_LICENSE_NAME", "UI"));
				licenseWidget.SetDescription(string.Format(Language.Get("UI_SALE_POPUP_PRO_LICENSE_DESCRIPTION", "UI"), maxSilos));
				licenseWidget.Show();
				fakeSaleWidget.SetActive(true);
				cardStartIndex = 1;
				cardSaleWidgets[0].Hide();
			} else {
				licenseWidget.Hide();
				fakeSaleWidget.SetActive(false);
				cardStartIndex = 0;
			}

			// Rewards fill cardSaleWidgets in order, cards first, then boosts, and the remaining
			// slots are hidden. Example: with a license, two cards and one boost, cards go to
			// slots 1 and 2, the boost to slot 3, and slots 4 onward are hidden. cardSaleWidgets
			// needs a slot for every reward.
			int cardsLength = 0;
			if (_saleInfoStaticModel.card_ids != null) {
				cardsLength = _saleInfoStaticModel.card_ids.Length;

				for (int i = 0; i < _saleInfoStaticModel.card_ids.Length; i++) {
					SaleWidget cardSaleWidget = cardSaleWidgets[cardStartIndex + i];
					int resourceAmount = _saleInfoStaticModel.card_amounts[i];
					string resourceId = _saleInfoStaticModel.card_ids[i];
					ResearchModel researchModel = _gameController.model.GetResearchByTemplateId(resourceId);
					cardSaleWidget.SetRarity(Language.Get("UI_SALE_POPUP_PREMIUM_RESEARCH_RARITY", "UI"));
					// The icon is set only when the research defines one; otherwise the widget
					// keeps its previous icon.
					if (!string.IsNullOrEmpty(researchModel.staticModel.icon)) {
						Sprite icon = _assetProvider.ProvideResourceByName<Sprite>(researchModel.staticModel.icon);
						cardSaleWidget.SetIcon(icon);
					}
					string name = "+" + resourceAmount + " " + Language.Get(researchModel.templateId, "RESEARCHES");
					cardSaleWidget.SetName(name);
					string description = string.Format(Language.Get(researchModel.templateId + "_DESC", "RESEARCHES"), researchModel.GetDescriptionValue());
					cardSaleWidget.SetDescription(description);
					cardSaleWidget.Show();
				}
			}

			int boostStartIndex = cardStartIndex + cardsLength;
			int boostLength = 0;
			if (_saleInfoStaticModel.boost_ids != null) {
				boostLength = _saleInfoStaticModel.boost_ids.Length;

				for (int i = 0; i < _saleInfoStaticModel.boost_ids.Length; i++) {
					SaleWidget boostSaleWidget = cardSaleWidgets[boostStartIndex + i];
					// card_amounts holds the card amounts followed by the boost amounts, so boost
					// i reads index cardsLength + i. With two cards, the first boost uses
					// card_amounts[2].
					int resourceAmount = _saleInfoStaticModel.card_amounts[cardsLength + i];
					string boostId = _saleInfoStaticModel.boost_ids[i];
					BoosterStaticModel boosterStaticModel = _gameStaticModel.GetBooster(boostId);
					boostSaleWidget.SetRarity(Language.Get("UI_SALE_POPUP_BOOSTER_RARITY", "UI"));
					Sprite icon = _assetProvider.ProvideResourceByName<Sprite>(boosterStaticModel.icon);
					boostSaleWidget.SetIcon(icon);
					string name = "+" + resourceAmount + " " + Language.Get(boostId, "BOOSTERS");
					boostSaleWidget.SetName(name);
					// The booster duration is written as readable time from seconds up to days,
					// lowercased, and inserted into the localized description.
					string description = string.Format(Language.Get(boostId + "_DESC", "BOOSTERS"), boosterStaticModel.duration.ToLongReadableTime(1, TIME_UNIT.SECONDS, TIME_UNIT.DAYS).ToLower());
					// fix: remove the adjustable breakline from the string and replace it with an space (we can't afford two lines of text)
					description = description.Replace("\n", " ");
					boostSaleWidget.SetDescription(description);
					boostSaleWidget.Show();
				}
			}

			for (int i = boostStartIndex + boostLength; i < cardSaleWidgets.Length; i++) {
				SaleWidget saleWidget = cardSaleWidgets[i];
				saleWidget.Hide();
			}

			// Any running countdown is stopped first, so reopening the popup never leaves two
			// coroutines updating the label.
			SetPrice();
            StopRefreshTimeLeft();
            _refreshTimeLeftCoroutine = StartCoroutine(RefreshTimeLeft());
        }

		public void OnOutAnimationStart()
		{
            // The countdown stops before saleDynamicModel is cleared, because the coroutine reads
            // end_time from it on every tick.
            StopRefreshTimeLeft();
			saleDynamicModel = null;
			_saleInfoStaticModel = null;
			_inAppStaticModel = null;
		}

		public void OnBuyButtonClick()
		{
			// The wait popup and the gem lock stay in place until OnBuySuccess or OnBuyFail runs.
			ShowWaitPopup();

			MainMenu mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
			mainMenu.LockGems();

			_salesSystem.Purchase(saleDynamicModel.id, OnBuySuccess, OnBuyFail);
		}

		private void ShowWaitPopup() {
			WaitPopup popup = _menuProvider.GetMenuNow<WaitPopup>("WaitPopup");
			popup.SetDescriptionText(Language.Get("ME_WAIT_PURCHASE_DESC", "MESSAGES"));
			((BasicMenu)popup).Show();
		}

		private void OnBuySuccess(CallPurchaseSale call)
		{
			WaitPopup popup = _menuProvider.GetMenuNow<WaitPopup>("WaitPopup");
			((BasicMenu)popup).Hide();

			// A pooled flying-gems widget starts from the popup's position.
			GameObject flyingGemsPooledObject = WidgetPool.instance.getObject("FlyingGemsWidget", true);
			FlyingResourceWidget flyingGemsWidget = flyingGemsPooledObject.GetComponent<FlyingResourceWidget>();
			flyingGemsWidget.Init(transform.position);

			MainMenu mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
			mainMenu.RefreshBoosterInventoryNotificationIcon();

			// The bought sale leaves both the player model and the warehouse before the tracked
			// local sale is handled.
			_gameDynamicModel.RemoveSale(saleDynamicModel.id);
			_salesWarehouse.Unregister(saleDynamicModel.id);

			// Uses the local sale captured when the popup opened. When it is the bought one, the
			// next local sale is set one day after the current server time.
			if (_localSaleTierSale != null) {
				if (_localSaleTierSale.Id == saleDynamicModel.id) {
					// this sale is the one we bought :( lets refresh
					System.DateTime now = _serverTimeController.GetServerTime();
					TaskCreateLocalSale.SetNewSale(_localSaleTierStaticModel, now.AddDays(1));
				} else {
					// lets add the new sale
					_gameDynamicModel.sales.Add(_localSaleTierSale.Id, _localSaleTierSale.Data);
					_salesWarehouse.RegisterAndResolve(_localSaleTierSale.Id, _localSaleTierSale);
				}
			}

			// CheckSale runs after the sale collections change, so the main menu sees the updated
			// set.
			mainMenu.CheckSale();

			_gameController.RefreshPremiumResearches();

			// The research type of each bought card is refreshed on every farm; a type shared by
			// several cards is refreshed once per card.
			if (_saleInfoStaticModel.card_ids != null) {
				for (int i = 0; i < _saleInfoStaticModel.card_ids.Length; i++) {
					string resourceId = _saleInfoStaticModel.card_ids[i];
					ResearchModel researchModel = _gameController.model.GetResearchByTemplateId(resourceId);
					RefreshResearches(researchModel.staticModel.type);
				}
			}

			// The steps above read the per-sale fields that OnOutAnimationStart clears, and Hide
			// runs after them.
			Hide();
		}

		private void OnBuyFail() {
			WaitPopup popup = _menuProvider.GetMenuNow<WaitPopup>("WaitPopup");
			((BasicMenu)popup).Hide();

			MainMenu mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
			// Failure hides the wait popup and releases the gems locked in OnBuyButtonClick,
			// leaving the sale open.
			mainMenu.UnlockGems();
		}

		/// <summary>
		/// Does nothing when no countdown runs; the handle is nulled so the same coroutine is not
		/// stopped twice.
		/// </summary>
		private void StopRefreshTimeLeft()
        {
            if (_refreshTimeLeftCoroutine != null)
            {
                StopCoroutine(_refreshTimeLeftCoroutine);
                _refreshTimeLeftCoroutine = null;
            }
        }

        private IEnumerator RefreshTimeLeft()
        {
            // The start value only makes the loop run at least once; every tick overwrites it from
            // end_time.
            int timeLeft = 1000;

            // The label updates every 0.2 seconds, and the loop ends once server time reaches
            // end_time, after writing a final remainder of zero or less.
            while (timeLeft > 0)
            {
                int currentTime = _serverTimeController.GetServerTimestamp();
                timeLeft = saleDynamicModel.end_time - currentTime;

                timeLeftLabel.text = timeLeft.ToCronometer(TIME_UNIT.SECONDS, TIME_UNIT.HOURS);
                yield return new WaitForSeconds(0.2f);
            }
        }

		/// <summary>
		/// For a loaded store product there are three cases. A price of 0 shows the free text, a
		/// missing currency symbol shows the store's price string, and otherwise the symbol and
		/// value are joined, e.g. € and 4.99 give "€ 4.99". Without store data, pseudoprice is
		/// shown after "$ ".
		/// </summary>
		private void SetPrice()
		{
			string price;
			if (_nativeInAppSystem.areNativeInAppsLoaded && _nativeInAppSystem.nativeInApps.ContainsKey(_inAppStaticModel.sku))
			{
				NativeInApp nativeInApp = _nativeInAppSystem.nativeInApps[_inAppStaticModel.sku];
				if (nativeInApp.priceValue == 0)
				{
					price = Language.Get("BU_SHOP_FREE", "BUILDER");
				}
				else if (string.IsNullOrEmpty(nativeInApp.currencySymbol))
				{
					price = nativeInApp.price;
				}
				else
				{
					price = nativeInApp.currencySymbol + " " + nativeInApp.priceValue;
				}
			}
			else
			{
				price = "$ " + _inAppStaticModel.pseudoprice.ToDotSeparated("N0");
			}

			buyButton.label.text = price;
		}

        /// <summary>
        /// Reapplies the given research type to every farm model the farm system manages.
        /// </summary>
        private void RefreshResearches(ResearchStaticModel.eResearchType researchType) {
            for (int i = 0; i < _farmSystem.modelManager.models.Count; i++) {
                FarmModel model = _farmSystem.modelManager.models[i];
                _farmSystem.RefreshResearch(model, researchType);
            }
        }

		#region Local Sale

		/// <summary>
		/// Local tier sale captured on open; OnBuySuccess either reschedules it or adds it back to
		/// the player model and warehouse.
		/// </summary>
		private SaleTierStaticModel _localSaleTierStaticModel;
		private Sale _localSaleTierSale;

		#endregion
    }
}
