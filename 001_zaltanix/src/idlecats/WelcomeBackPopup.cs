/*
 * Popup shown when the player returns, reporting the money earned while away. Callers set the old
 * money, elapsed time and earnings before it opens. On opening, it shows the old balance in the
 * locked main menu, preloads a video and fills the silo icons to show how much storage time was
 * used. Watching the video adds the earnings one more time and shows the doubled figure.
 * Continuing sends flying gold from the popup before hiding it.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using zaltanix.coreserver.controllers;
using zaltanix.ui;
using zaltanix.video;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats {
	public class WelcomeBackPopup : IdleCatsBasicPopup {

		//inspector public variables ---------------------------------------------------------------
		public TextMeshProUGUI moneyEarnedLabel;
		public BasicButton multiplyButton;
		public TextMeshProUGUI multipliedTitle;
		public Image[] siloCapacityIcons;
		public GameObject multiplierWidget;


		/// <summary>
		/// These values are read in OnInAnimationStart, so the setters must be called before the
		/// popup opens.
		/// </summary>
		public void SetOldMoney(double newOldMoney) {
			this._oldMoney = newOldMoney;
		}

		public void SetTimeLapsed(int newTimeLapsed) {
			this._timeLapsed = newTimeLapsed;
		}

		public void SetMoneyEarned(double newMoneyEarned) {
			this._moneyEarned = newMoneyEarned;
		}


		//protected variables ----------------------------------------------------------------------
		[Inject]
		private GameController _gameController;

		[Inject]
		private ColorLibrary _colorLibrary;

		[Inject]
		private IAssetProvider _assetProvider;

		[Inject]
		private VideoAdSystem _videoSystem;

		[Inject]
		private MenuProvider _menuProvider;

		[Inject]
		private ServerTimeController _serverTimeController;

		//private internal variables ---------------------------------------------------------------
		private double _moneyEarned;
		private bool _multiplierBought;
		private double _oldMoney;
		private int _timeLapsed;
		/// <summary>
		/// Server time when the video was requested, compared against in OnVideoShown.
		/// </summary>
		private int _videoStartTimestamp;
		private static Color _siloCapacityEmptyColor;
		private static Sprite _siloCapacityFullSprite;
		private static Sprite _siloCapacityEmptySprite;
		private static bool _isStaticInitialized = false;


		//implemented methods ----------------------------------------------------------------------
		public void OnInAnimationStart() {
			if (!_isStaticInitialized) {
				_siloCapacityEmptyColor = _colorLibrary.GetAssociatedColor("siloCapacityEmpty");
				_siloCapacityFullSprite = _assetProvider.ProvideResourceByName<Sprite>("icon_deposit_full");
				_siloCapacityEmptySprite = _assetProvider.ProvideResourceByName<Sprite>("icon_deposit_empty");
				_isStaticInitialized = true;
			}

			MainMenu mainMenu = this._menuProvider.GetMenuNow<MainMenu>("MainMenu");
			mainMenu.SetMoney(this._oldMoney);
			mainMenu.LockMoney();

			this._multiplierBought = false;

			this._videoSystem.PreloadVideo(null);

			float siloDuration = this._gameController.GetSiloDuration();
			int siloCount = this._gameController.model.silos.silos;
			// Elapsed time is measured in silo durations, and full icons count down from the end.
			// For example, with 5 icons, 3 silos and 1.5 durations elapsed, the capped count is
			// clamp(5-1-1, 0, 2) = 2, so icons 0 and 1 are full.
			float timeLapFloat = (float)this._timeLapsed / siloDuration;
			int timeLapInt = Mathf.FloorToInt(timeLapFloat);
			int timeLapCappedInt = Mathf.Clamp(this.siloCapacityIcons.Length - 1 - timeLapInt, 0, siloCount - 1);
			float lastIconFilling = 0f;
			// The partial icon gets the remaining share of its silo, 0.5 in the example. Once
			// elapsed time reaches siloCount - 1 durations, no partial icon is drawn.
			if (timeLapFloat < siloCount - 1) {
				lastIconFilling = 1f - (timeLapFloat - Mathf.Floor(timeLapFloat));
			}

			for (int i = 0; i < timeLapCappedInt; i++) {
				Image icon = this.siloCapacityIcons[i];
				icon.fillAmount = 1f;
			}

			int nextIndex = timeLapCappedInt;
			if (lastIconFilling > 0f) {
				nextIndex++;
				Image icon = this.siloCapacityIcons[timeLapCappedInt];
				icon.fillAmount = lastIconFilling;
			}

			// Every icon after the full and partial ones is shown empty, icons 3 and 4 in the
			// example.
			for (int i = nextIndex; i < this.siloCapacityIcons.Length; i++) {
				Image icon = this.siloCapacityIcons[i];
				icon.fillAmount = 0f;
			}

			this.RefreshWelcomeBackMultiplier();
		}

		private void RefreshWelcomeBackMultiplier() {
			GameModel gameModel = this._gameController.model;
			// After the video, the text shows twice the earnings and the multiply button is
			// replaced by the multiplied title.
			if (this._multiplierBought) {
				string unit;
				string valueShortened = (this._moneyEarned * 2).ToLongUnit(out unit);
				this.multiplyButton.gameObject.SetActive(false);
				this.multipliedTitle.gameObject.SetActive(true);
				this.multiplierWidget.SetActive(true);
				this.moneyEarnedLabel.text = string.Format(Language.Get("UI_WELCOME_BACK_POPUP_MONEY_EARNED_MULTIPLIED", "UI"), valueShortened, unit);
			} else {
				string unit;
				string valueShortened = this._moneyEarned.ToLongUnit(out unit);
				this.multiplyButton.gameObject.SetActive(true);
				this.multipliedTitle.gameObject.SetActive(false);
				this.multiplierWidget.SetActive(false);
				this.moneyEarnedLabel.text = string.Format(Language.Get("UI_WELCOME_BACK_POPUP_MONEY_EARNED", "UI"), valueShortened, unit);
			}
		}

		public void OnMultiplyButtonClick() {
			this._videoStartTimestamp = this._serverTimeController.GetServerTimestamp();
			this._videoSystem.ShowVideo("welcome_back", OnVideoShown);
		}

		public void OnContinueButtonClick() {
			// Ignored while the popup is hidden, so a repeated click or back press does not spawn
			// another gold effect.
			if (!this.isVisible) {
				return;
			}

			this.ShowFlyingResources();
			this.Hide();
		}

		public override void OnPopupBackgroundClick() {
			//do nothing here on purpose
		}

		public override void OnNativeBackButtonClick() {
			this.OnContinueButtonClick();
		}

		//private/internal methods -----------------------------------------------------------------
		private void MultiplyEarnings() {
			// Only the first call counts. It adds the earnings one more time, which matches the
			// doubled amount shown.
			if (this._multiplierBought) {
				return;
			}

			this._multiplierBought = true;

			this._gameController.model.AddMoney(this._moneyEarned);

			this.RefreshWelcomeBackMultiplier();
		}

		private void OnVideoShown(bool success) {
			// A failed video that ends within 15 server timestamp units of the request closes the
			// popup without the bonus. A success, or a failure reported later than that, grants
			// the bonus.
			if (!success && this._videoStartTimestamp + 15 > this._serverTimeController.GetServerTimestamp()) {
				this.ShowFlyingResources();
				this.Hide();
				return;
			}

			this.MultiplyEarnings();
		}

		private void ShowFlyingResources() {
			MainMenu mainMenu = this._menuProvider.GetMenuNow<MainMenu>("MainMenu");
			mainMenu.LockMoney();

			FlyingResourceWidget flyingResourceWidget = WidgetPool.instance.getObject("FlyingGoldWidget", true).GetComponent<FlyingResourceWidget>();
			flyingResourceWidget.Init(this.transform.position);
		}
	}
}
