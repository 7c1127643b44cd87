/*
 * Popup for building silos and buying the pro license. On opening, it loads shared colours and
 * sprites once and finds the PRO_LICENSE research and its in-app. It then draws the license panel,
 * the silo icons and bar, and the license price. A button state decides which of the build,
 * disabled-build, completed or requires-license elements is visible. RefreshSilosUI sets that
 * state, Update re-checks it every frame against current money, and building or buying resets it
 * to NONE so the next refresh recomputes it. The silo cap is max_silos[0] without the license and
 * max_silos[1] with it.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.corebase;
using zaltanix.coreserver.calls.inapp;
using zaltanix.inapp;
using zaltanix.ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats {
	public class SilosPopup : IdleCatsBasicPopup {

		//inspector public variables ---------------------------------------------------------------
		public Image[] siloCapacityIcons;
		public TextMeshProUGUI maxAwayTimeLabel;
		public Slider maxAwayTimeBar;
		public TextMeshProUGUI siloDescriptionLabel;
		public BasicButton buildSiloButton;
		public BasicButton disabledBuildSiloButton;
		public Image buildCompletedIcon;
		public TextMeshProUGUI requiresProLicenseTitle;
		public Image licenseFrame;
		public Image licenseIcon;
		public TextMeshProUGUI licenseNameLabel;
		public TextMeshProUGUI licenseDescriptionLabel;
		public GameObject proLicenseWidget;
		public BasicButton buyLicenseButton;
		public TextMeshProUGUI proLicenseDescriptionLabel;


		//protected variables ----------------------------------------------------------------------
		[Inject]
		private GameController _gameController;

		[Inject]
		private GameStaticModel _gameStaticModel;

		[Inject]
		private FarmSystem _farmSystem;

		[Inject]
		private MapSystem _mapSystem;

		[Inject]
		private ColorLibrary _colorLibrary;

		[Inject]
		private IAssetProvider _assetProvider;

		[Inject]
		private NativeInAppSystem _nativeInAppSystem;

		[Inject]
		private InAppSystem _inAppSystem;

		[Inject]
		private MenuProvider _menuProvider;


		//private/internal variables ---------------------------------------------------------------
		private double _buildSiloPrice;
		private ResearchModel _researchModel;
		private InAppStaticModel _inappModel;

		/// <summary>
		/// NONE makes the next refresh reapply visibility. COMPLETED and REQUIRES_PRO_LICENSE stop
		/// RefreshButton from changing anything. ENABLED and DISABLED record whether the player can
		/// afford the next silo.
		/// </summary>
		public enum eButtonState {
			NONE, COMPLETED, REQUIRES_PRO_LICENSE, ENABLED, DISABLED
		}
		private eButtonState _buttonState = eButtonState.NONE;
		
		/// <summary>
		/// These are static, so they are fetched once and shared by every instance;
		/// _isStaticInitialized guards the loading.
		/// </summary>
		private static Color _siloCapacityEmptyColor;
		private static Color _licenseFrameStandardColor;
		private static Color _licenseFrameProColor;
		private static Color _licenseLabelStandardColor;
		private static Color _licenseLabelProColor;
		private static Sprite _siloCapacityFullSprite;
		private static Sprite _siloCapacityEmptySprite;
		private static bool _isStaticInitialized = false;


		//implemented methods ----------------------------------------------------------------------
		private int GetMaxSilos() {
			SilosModel silosModel = this._gameController.model.silos;
			GameConfigStaticModel gameConfig = this._gameStaticModel.GetGameConfig();
			if (this._researchModel.level > 0) {
				return gameConfig.max_silos[1];
			}
			return gameConfig.max_silos[0];
		}


		//public methods ---------------------------------------------------------------------------
		public void OnInAnimationStart() {
			if (!_isStaticInitialized) {
				_siloCapacityEmptyColor = _colorLibrary.GetAssociatedColor("siloCapacityEmpty");
				_licenseFrameStandardColor = _colorLibrary.GetAssociatedColor("licenseFrameStandard");
				_licenseFrameProColor = _colorLibrary.GetAssociatedColor("licenseFramePro");
				_licenseLabelStandardColor = _colorLibrary.GetAssociatedColor("licenseLabelStandard");
				_licenseLabelProColor = _colorLibrary.GetAssociatedColor("licenseLabelPro");
				_siloCapacityFullSprite = _assetProvider.ProvideResourceByName<Sprite>("icon_deposit_full");
				_siloCapacityEmptySprite = _assetProvider.ProvideResourceByName<Sprite>("icon_deposit_empty");
				_isStaticInitialized = true;
			}

			// The in-app model stays null when the research names no in-app.
			this._researchModel = this._gameController.model.GetResearchByTemplateId("PRO_LICENSE");
			if (!string.IsNullOrEmpty(this._researchModel.staticModel.in_app)) {
				this._inappModel = this._gameStaticModel.GetInApp(this._researchModel.staticModel.in_app);
			} else {
				this._inappModel = null;
			}

			GameConfigStaticModel gameConfig = this._gameStaticModel.GetGameConfig();
			this.proLicenseDescriptionLabel.text = string.Format(Language.Get("UI_SILOS_POPUP_LICENSE_DESCRIPTION", "UI"), gameConfig.max_silos[1]);
			// Resetting to NONE before RefreshSilosUI makes the button visibility get reapplied
			// from scratch on every open.
			this._buttonState = eButtonState.NONE;
			this.RefreshLicense();
			this.RefreshSilosUI();
			this.SetLicensePrice();
		}


		/// <summary>
		/// Polled every frame so the build button switches between enabled and disabled as money
		/// changes while the popup is open.
		/// </summary>
		private void Update() {
			this.RefreshButton();
		}


		//private/internal methods -----------------------------------------------------------------
		private void RefreshLicense() {
			GameConfigStaticModel gameConfig = this._gameStaticModel.GetGameConfig();
			SilosModel silosModel = this._gameController.model.silos;
			// With the license owned, the pro texts, colours and icon are used and the purchase
			// widget is hidden; otherwise the standard look is used and the purchase widget is
			// shown.
			if (this._researchModel.level > 0) {
				this.licenseNameLabel.text = Language.Get("UI_SILOS_POPUP_PRO_LICENSE", "UI");
				this.licenseNameLabel.color = _licenseLabelProColor;
				this.licenseDescriptionLabel.text = string.Format(Language.Get("UI_SILOS_POPUP_LICENSE_DESCRIPTION", "UI"), gameConfig.max_silos[1]);
				this.licenseDescriptionLabel.color = _licenseLabelProColor;
				this.licenseFrame.color = _licenseFrameProColor;
				this.licenseIcon.sprite = this._assetProvider.ProvideResourceByName<Sprite>("icon_license_pro");
				this.proLicenseWidget.SetActive(false);
			} else {
				this.licenseNameLabel.text = Language.Get("UI_SILOS_POPUP_STANDARD_LICENSE", "UI");
				this.licenseNameLabel.color = _licenseLabelStandardColor;
				this.licenseDescriptionLabel.text = string.Format(Language.Get("UI_SILOS_POPUP_LICENSE_DESCRIPTION", "UI"), gameConfig.max_silos[0]);
				this.licenseDescriptionLabel.color = _licenseLabelStandardColor;
				this.licenseFrame.color = _licenseFrameStandardColor;
				this.licenseIcon.sprite = this._assetProvider.ProvideResourceByName<Sprite>("icon_license_basic");
				this.proLicenseWidget.SetActive(true);
			}
		}


		private void RefreshSilosUI() {
			GameConfigStaticModel gameConfig = this._gameStaticModel.GetGameConfig();
			GameModel gameModel = this._gameController.model;
			SilosModel silosModel = gameModel.silos;

			float totalDuration = this._gameController.GetTotalSilosDuration();
			this.maxAwayTimeLabel.text = totalDuration.ToLongReadableTime();

			int maxSilosWithPro = gameConfig.max_silos[1];
			// The bar is measured against the pro cap even without the license; for example, 3
			// silos with max_silos[1] of 6 gives 0.5.
			this.maxAwayTimeBar.value = (float)silosModel.silos / (float)maxSilosWithPro;

			// The first icons, one per built silo, show full and the rest show empty, so
			// siloCapacityIcons needs at least as many entries as there are built silos.
			for (int i = 0; i < silosModel.silos; i++) {
				Image siloIcon = this.siloCapacityIcons[i];
				siloIcon.sprite = _siloCapacityFullSprite;
				siloIcon.color = Color.white;
			}

			for (int i = silosModel.silos; i < this.siloCapacityIcons.Length; i++) {
				Image siloIcon = this.siloCapacityIcons[i];
				siloIcon.sprite = _siloCapacityEmptySprite;
				siloIcon.color = _siloCapacityEmptyColor;
			}

			// A full bar means the pro cap has been reached, so no build control is shown at all.
			if (this.maxAwayTimeBar.value >= 1f) {
				this._buttonState = eButtonState.COMPLETED;
				this.siloDescriptionLabel.text = Language.Get("UI_SILOS_POPUP_SILO_DESCRIPTION_MAX", "UI");
				this.buildCompletedIcon.gameObject.SetActive(true);
				this.buildSiloButton.gameObject.SetActive(false);
				this.disabledBuildSiloButton.gameObject.SetActive(false);
				this.requiresProLicenseTitle.gameObject.SetActive(false);
			} else {
				this.siloDescriptionLabel.text = string.Format(Language.Get("UI_SILOS_POPUP_SILO_DESCRIPTION", "UI"), this._gameController.GetSiloDuration().ToShortReadableTime());
				this.buildCompletedIcon.gameObject.SetActive(false);
				// At the standard cap without the license, building is blocked until the license
				// is bought.
				if (silosModel.silos >= gameConfig.max_silos[0] && this._researchModel.level <= 0) {
					this._buttonState = eButtonState.REQUIRES_PRO_LICENSE;
					this.buildSiloButton.gameObject.SetActive(false);
					this.disabledBuildSiloButton.gameObject.SetActive(false);
					this.requiresProLicenseTitle.gameObject.SetActive(true);
				} else {
					this.requiresProLicenseTitle.gameObject.SetActive(false);
					// Prices are indexed by the current silo count, clamped to the last entry; for
					// example, 6 silos with 4 prices uses silo_prices[3].
					int siloPriceIndex = Mathf.Min(silosModel.silos, gameConfig.silo_prices.Length - 1);
					this._buildSiloPrice = gameConfig.silo_prices[siloPriceIndex];
					string unit;
					this.buildSiloButton.label.text = this._buildSiloPrice.ToShortUnit(out unit) + unit;
					// Both buttons share the price text, so swapping them in RefreshButton keeps
					// the label.
					this.disabledBuildSiloButton.label.text = this.buildSiloButton.label.text;
					this.RefreshButton();
				}
			}
		}


		public void OnBuildSiloButtonClick() {
			GameModel gameModel = this._gameController.model;
			SilosModel silosModel = gameModel.silos;

			int maxSilos = this.GetMaxSilos();
			// Returns without any change when the cap is reached or when money is below the price.
			if (silosModel.silos >= maxSilos) {
				return;
			}

			if (this._gameController.model.currentMoney < this._buildSiloPrice) {
				return;
			}

			// The state goes to NONE so the following RefreshSilosUI recomputes the button for the
			// new price. The map silo index is zero-based, hence silos - 1.
			this._buttonState = eButtonState.NONE;
			silosModel.silos++;
			gameModel.currentMoney -= this._buildSiloPrice;
			this._mapSystem.RefreshMapSilo(silosModel.silos - 1);

			this.RefreshSilosUI();
		}


		public void OnBuyLicenseButtonClick() {
			this.ShowWaitPopup();
			// The callback does not inspect callInApp; when it runs, it hides the wait popup and
			// redraws from the refreshed research level.
			this._inAppSystem.Purchase(this._inappModel, "PRO_LICENSE", delegate (CallInApp callInApp) {
				WaitPopup waitPopup = this._menuProvider.GetMenuNow<WaitPopup>("WaitPopup");
				waitPopup.Hide();

				this._gameController.RefreshPremiumResearches();
				this._buttonState = eButtonState.NONE;
				this.RefreshLicense();
				this.RefreshSilosUI();
			});
		}


		private void ShowWaitPopup() {
			WaitPopup waitPopup = this._menuProvider.GetMenuNow<WaitPopup>("WaitPopup");
			waitPopup.SetDescriptionText(Language.Get("ME_WAIT_PURCHASE_DESC", "MESSAGES"));
			waitPopup.Show();
		}


		private void SetLicensePrice() {
			string price;
			// The store price is used when native in-apps are loaded and contain this SKU. A zero
			// price shows the free text, a missing currency symbol shows the store's price string,
			// and otherwise the symbol and value are shown. In every other case the price falls
			// back to the pseudoprice with a dollar sign.
			if (this._nativeInAppSystem.areNativeInAppsLoaded && this._nativeInAppSystem.nativeInApps.ContainsKey(this._inappModel.sku)) {
				NativeInApp nativeInApp = this._nativeInAppSystem.nativeInApps[this._inappModel.sku];
				if (nativeInApp.priceValue == 0f) {
					price = Language.Get("UI_SHOP_FREE", "UI");
				} else if (string.IsNullOrEmpty(nativeInApp.currencySymbol)) {
					price = nativeInApp.price;
				} else {
					price = nativeInApp.currencySymbol + " " + nativeInApp.priceValue.ToString();
				}
			} else {
				price = "$ " + this._inappModel.pseudoprice.ToDotSeparated();
			}
			this.buyLicenseButton.label.text = price;
		}


		private void RefreshButton() {
			GameModel gameModel = this._gameController.model;
			if(gameModel == null) {
				return;
			}

			// These two states are left only when something resets the state to NONE.
			if(this._buttonState == eButtonState.COMPLETED || this._buttonState == eButtonState.REQUIRES_PRO_LICENSE) {
				return;
			}

			if(gameModel.currentMoney < this._buildSiloPrice) {
				// Objects are toggled only when the state changes, so the per-frame call does no
				// work while the state holds.
				if(this._buttonState != eButtonState.DISABLED) { 
					this._buttonState = eButtonState.DISABLED;
					this.disabledBuildSiloButton.gameObject.SetActive(true);
					this.buildSiloButton.gameObject.SetActive(false);
				}
			} else {
				if(this._buttonState != eButtonState.ENABLED) { 
					this._buttonState = eButtonState.ENABLED;
					this.disabledBuildSiloButton.gameObject.SetActive(false);
					this.buildSiloButton.gameObject.SetActive(true);
				}
			}
		}
	}
}
