/*
 * The main in-game menu of an idle farming game. It shows money, gems and earnings, the per-farm
 * plant bars, tap bonuses and warnings, sale buttons, active boosters, the video power-up timer
 * and the quest button, and it opens the popups those controls lead to. OnInAnimationStart sets up
 * callbacks, hides transient widgets and does a first refresh, and OnOutAnimationStart tears that
 * state down. Update repaints every per-farm row, timer and booster from the game model. Several
 * widget arrays are indexed in parallel by farm index or booster id, so their sizes and order in
 * the scene must match those counts.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using zaltanix.input;
using zaltanix.ui;
using DG.Tweening;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using ExtensionMethods = Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace zaltanix.idlecats
{
	public class MainMenu : IdleCatsBasicMenu
	{
		public PlantBarWidget[] plantBarWidgets;
		public RectTransform fruitsFrameTransform;

		public TextMeshProUGUI moneyLabel;
		public TextMeshProUGUI moneyUnitLabel;
		public TextMeshProUGUI gemsLabel;
		public TextMeshProUGUI moneyEarningsLabel;
		public TextMeshProUGUI moneyEarningsUnitLabel;

		public TapBonusWidget[] tapBonusWidgets;
		public VerticalLayoutGroup tapBonusesLayout;
		public BirdGiftWidget birdGiftWidget;
		public BoosterBonusWidget[] boosterBonusWidgets;

		public FullWarningWidget[] fullWarningWidgets;
		public VerticalLayoutGroup fullWarningsLayout;

		public GameObject videoPowerUpLabel;
		public GameObject timeLeftContainer;
		public TextMeshProUGUI timeLeftLabel;

		public SaleButtonWidget[] saleButtonWidgets;
		public BasicButton shopButton;
		public GameObject bottomUIWidget;
		public GameObject topButtonsWidget;
		public BasicButton prestigeButton;

		public Animator videoButtonAnimator;
		public BasicButton questButton;
		public ParticleSystem plantsSelectorFx;

		public QuestInfoWidget questInfoWidget;

		public BasicButton googlePlayButton;

		public GameObject boosterInventoryNotificationIcon;
		public BasicButton boosterInventoryButton;

		public ParticleSystem videoRewardParticles;

		/// <summary>
		/// One frame height per number of farms, from one farm up to four. RefreshPlantBarWidgets
		/// picks the entry at count minus one, so the farm count must be between 1 and 4.
		/// </summary>
		private float[] fruitsFrameHeights = {90f, 165f, 232f, 300f};

		[Inject] private GameController _gameController;
		[Inject] private FarmSystem _farmSystem;
		[Inject] private MapSystem _mapSystem;
		[Inject] private UserController _userController;
		[Inject] private ServerTimeController _serverTimeController;
		[Inject] private FilteredInputModule _inputModule;

		[Inject(Id = "localplayer")] private GameDynamicModel _gameDynamicModel;
		[Inject(Id = "localplayer")] private UserModel _userModel;
		[Inject] private IAssetProvider _assetProvider;
		[Inject] private ColorLibrary _colorLibrary;

		[Inject] private Zaltanix.Core.Game.Authentication.IAuthenticationSystem _authenticateSystem;

		[Inject] private Zaltanix.Frameworks.Quests.Warehouses.QuestsGroupsWarehouse _questsGroupsWarehouse;
		[Inject] private GameStaticModel _gameStaticModel;

		/// <summary>
		/// Resolved in OnInAnimationStart and cleared in OnOutAnimationStart, so
		/// RefreshChallengeButton relies on the menu having been shown.
		/// </summary>
		private QuestGroup _challengesGroup;

		/// <summary>
		/// While a flag is set, the gem subscription and Update leave that label alone. Unlocking
		/// rewrites the label from the current value, and OnOutAnimationStart clears both flags.
		/// </summary>
		private bool _lockGems;
		private bool _lockMoney;

		/// <summary>
		/// Records which icon the quest button last showed, so the info text or notification
		/// appears only when the state flips and not on every refresh.
		/// </summary>
		private eQuestMode _questMode;

		public enum eQuestMode
		{
			NONE, COMPLETED, IN_PROGRESS
		}

		public void EnableUI()
		{
			shopButton.gameObject.SetActive(true);
			bottomUIWidget.SetActive(true);
			topButtonsWidget.SetActive(true);
			// Re-evaluates the sale buttons because the UI may have been hidden while the sale
			// windows changed.
			CheckSale();
		}

		public void DisableTopUI()
		{
			shopButton.gameObject.SetActive(false);
			topButtonsWidget.SetActive(false);
		}

		public void DisableBottomUI()
		{
			bottomUIWidget.SetActive(false);
		}

		public void LockGems()
		{
			_lockGems = true;
		}

		public void UnlockGems()
		{
			_lockGems = false;
			gemsLabel.text = _userController.GetResourceAmount("gems").ToDotSeparated();
		}

		public void LockMoney()
		{
			_lockMoney = true;
		}

		public void UnlockMoney()
		{
			_lockMoney = false;
			RefreshMoney();
		}

		/// <summary>
		/// These colors are static, so they are loaded from the color library only once and shared
		/// by every instance. RefreshSocialStatus and Update read them, so OnInAnimationStart must
		/// run before either.
		/// </summary>
		private static bool _isStaticInitialized;

	    private static Color _googlePlayButtonConnectedColor;
	    private static Color _googlePlayButtonDisconnectedColor;

	    private static Color _tapBonusWidgetColorGreen;
	    private static Color _tapBonusWidgetColorPurple;

		public void OnInAnimationStart()
		{
			if ( !_isStaticInitialized )
			{
				_isStaticInitialized = true;
				_googlePlayButtonConnectedColor = _colorLibrary.GetAssociatedColor("googlePlayButtonConnected");
				_googlePlayButtonDisconnectedColor = _colorLibrary.GetAssociatedColor("googlePlayButtonDisconnected");
				_tapBonusWidgetColorGreen = _colorLibrary.GetAssociatedColor("tapBonusWidgetColorGreen");
				_tapBonusWidgetColorPurple = _colorLibrary.GetAssociatedColor("tapBonusWidgetColorPurple");
			}

			_challengesGroup = _questsGroupsWarehouse.Find("CHALLENGES");

			// Keeps the gem label in sync with the resource, except while LockGems is in effect.
			_userController.SubscribeLocal("gems", (int gems) =>
				{
					if ( !_lockGems )
					{
						gemsLabel.text = gems.ToDotSeparated();
					}
				}
			);
			GetFocus();

			RefreshPlantBarWidgets();

			for ( int i = 0; i < tapBonusWidgets.Length; ++i )
			{
				TapBonusWidget tapBonusWidget = tapBonusWidgets[i];
				tapBonusWidget.ForceHide();
			}

			birdGiftWidget.Hide();

			// Even slots are crop warnings and odd slots are vehicle warnings, two per farm.
			// Update relies on the same layout when it reads indexes i*2 and i*2+1.
			for ( int i = 0; i < fullWarningWidgets.Length; ++i )
			{
				FullWarningWidget fullWarningWidget = fullWarningWidgets[i];
				if ( i % 2 == 0 )
				{
					fullWarningWidget.SetClickCallback(OnCropFullWarningWidgetClick);
				}
				else
				{
					fullWarningWidget.SetClickCallback(OnVehicleFullWarningWidgetClick	);
				}
				fullWarningWidget.ForceHide();
			}
			CheckSale();

			for ( int i = 0; i < boosterBonusWidgets.Length; ++i )
			{
				BoosterBonusWidget boosterBonusWidget = boosterBonusWidgets[i];
				boosterBonusWidget.ForceHide();
			}

			RefreshNewQuestButton();
			RefreshBoosterInventoryNotificationIcon();
			googlePlayButton.gameObject.SetActive(true);
			RefreshSocialStatus();
			// Runs one refresh straight away so labels and widgets hold real values as the menu
			// animates in.
			Update();
		}

		public void OnOutAnimationStart()
		{
			_challengesGroup = null;
			_lockMoney = false;
			_lockGems = false;
			plantsSelectorFx.Stop();
			LoseFocus();
		}

		/// <summary>
		/// Fills the sale buttons in order with the sales whose window holds the server time, with
		/// the start inclusive and the end exclusive. Then it hides every button left over. For
		/// example, with three buttons and one active sale, button 0 is shown and buttons 1 and 2
		/// are hidden. During the tutorial, the tutorial's session or offline play, all buttons are
		/// hidden. The number of active sales must not exceed the number of buttons.
		/// </summary>
		public void CheckSale()
		{
			int childrenIndex = 0;
			if ( !_userModel.isTutorialRunning && !_userModel.wasMainTutorialShownThisSession && !_userModel.isOffline )
			{
				int timestamp = _serverTimeController.GetServerTimestamp();
				foreach (string saleId in _gameDynamicModel.Sales)
				{
					SaleDynamicModel saleDynamicModel = _gameDynamicModel.GetSale(saleId);
					SaleInfoStaticModel saleInfoStaticModel = _gameStaticModel.GetSaleInfo(saleDynamicModel.id);
					if ( saleInfoStaticModel != null && 
						timestamp >= saleDynamicModel.start_time && timestamp < saleDynamicModel.end_time )
					{
						SaleButtonWidget saleButtonWidget = saleButtonWidgets[childrenIndex];
						saleButtonWidget.SetSaleDynamicModel(saleDynamicModel);
						saleButtonWidget.Show();
						++childrenIndex;
					}
				}
			}

			for ( int i = childrenIndex; i < saleButtonWidgets.Length; ++i )
			{
				SaleButtonWidget saleButtonWidget = saleButtonWidgets[i];
				saleButtonWidget.Hide();
			}
		}

		public override void GetFocus()
		{
			// Camera pan and zoom are toggled only when no clickable object holds input and a map
			// controller exists.
			if ( _inputModule.clickableObject == null && _gameController.mapController != null )
			{
				var focus = _gameController.mapController.cameraMovementController;
				focus.OnEnable();
				focus.cameraZoom.EnableZoom();
			}
		}

		public override void LoseFocus()
		{
			if ( _inputModule.clickableObject == null && _gameController.mapController != null )
			{
				var focus = _gameController.mapController.cameraMovementController;
				focus.OnDisable();
				focus.cameraZoom.DisableZoom();
			}
		}

		public void RefreshPlantBarWidgets()
		{
			for ( int i = 0; i < plantBarWidgets.Length; ++i )
			{
				PlantBarWidget plantBarWidget = plantBarWidgets[i];
				RadioButton button = plantBarWidget.button;
				// Each button stores its farm index so OnPlantButtonClick can look up the matching
				// farm model.
				button.SetIndex(i);
				button.SetRadioButtonCallback(OnPlantButtonClick);
				FarmModel farmModel = _farmSystem.GetModel(i);
				if ( farmModel != null )
				{
					plantBarWidget.SetFarmModel(farmModel);
					plantBarWidget.Show();
				}
				else
				{
					plantBarWidget.Hide();
				}
			}

			// Uses the manager's model count rather than the number of shown bars. For example,
			// three farms give a height of 232.
			int total = _farmSystem.modelManager.models.Count;
			float fruitsFrameHeight = fruitsFrameHeights[total-1];
			fruitsFrameTransform.sizeDelta = new Vector2(
				fruitsFrameTransform.sizeDelta.x,
				fruitsFrameHeight
			);
		}

		public void SetMoney(double money)
		{
			string unit;
			// ToLongUnit returns the number text and passes its unit out separately, and each goes
			// to its own label.
			moneyLabel.text = money.ToLongUnit(out unit);
			moneyUnitLabel.text = unit;
		}

		public void RefreshNewQuestButton()
		{
			// Resetting to NONE makes the next refresh count as a change, so the quest info shows
			// again even if the state is the same.
			_questMode = eQuestMode.NONE;
			RefreshQuestButton();
		}

		/// <summary>
		/// With an active local quest, it compares the progress against the first local goal value.
		/// For example, a goal of 50 and progress of 50 counts as completed. With no quest, the
		/// button stands for challenges instead.
		/// </summary>
		public void RefreshQuestButton()
		{
			GameModel gameModel = _gameController.model;

			LocalQuestModel localQuestModel = gameModel.currentLocalQuest;
			Zaltanix.Core.Game.Base.Model.Quests.Quest quest = gameModel.currentQuest;

			if ( localQuestModel == null || quest == null )
			{
				RefreshChallengeButton();
				return;
			}

			// Only the first goal value is checked.
			double expectedValue = quest.Template.local_goal_values[0];

			if ( localQuestModel.progressValue >= expectedValue )
			{
				bool hasChanged = ShowQuestButtonAsCompleted();
				if ( hasChanged && !_userModel.isTutorialRunning )
				{
					questInfoWidget.ShowInfo(Language.Get("UI_MAIN_MENU_QUEST_DIALOG_COMPLETED", "UI"));
				}
			}
			else
			{
				bool hasChanged = ShowQuestButtonAsInProgress();
				if ( hasChanged && !_userModel.isTutorialRunning )
				{
					questInfoWidget.ShowInfo(Language.Get("UI_MAIN_MENU_QUEST_DIALOG_IN_PROGRESS", "UI"));
				}
			}
		}

		private bool ShowQuestButtonAsCompleted()
		{
			if ( _questMode != eQuestMode.COMPLETED )
			{
				_questMode = eQuestMode.COMPLETED;
				questButton.icon.sprite = _assetProvider.ProvideResourceByName<Sprite>("icon_completed_mission");
				return true;
			}
			return false;
		}

		private bool ShowQuestButtonAsInProgress()
		{
			if ( _questMode != eQuestMode.IN_PROGRESS )
			{
				_questMode = eQuestMode.IN_PROGRESS;
				questButton.icon.sprite = _assetProvider.ProvideResourceByName<Sprite>("icon_new_mission");
				return true;
			}
			return false;
		}

		private void RefreshChallengeButton()
		{
			// If any local challenges exist, the button shows as completed and the notification
			// uses the tier of the first entry the enumeration yields. Otherwise the button shows
			// as in progress, and the availability notice appears only when the challenge group
			// has quests.
			var currentLocalChallenges = _gameController.model.currentLocalChallenges;
			if (currentLocalChallenges.Count > 0)
			{
				bool hasChanged = ShowQuestButtonAsCompleted();
				if (hasChanged && !_userModel.isTutorialRunning)
				{
					var notification = _menuProvider.GetMenuNow<ChallengeNotificationMenu>("ChallengeNotificationMenu");
					int tier = 1;
					foreach (var pair in currentLocalChallenges)
					{
						tier = pair.Value.tier;
						break;
					}
					notification.ShowAsCompleted(tier);
				}
			}
			else
			{
				bool hasChanged = ShowQuestButtonAsInProgress();
				if (hasChanged && !_userModel.isTutorialRunning)
				{
					if( _challengesGroup.Data.quests.Length > 0)
					{
						var notification = _menuProvider.GetMenuNow<ChallengeNotificationMenu>("ChallengeNotificationMenu");
						notification.ShowAsAvailable();
					}
				}
			}
		}

		private void RefreshMoney()
		{
			GameModel gameModel = _gameController.model;
			SetMoney(gameModel.currentMoney);
		}

		/// <summary>
		/// Repaints every per-farm row, the video timer, the video reward particles and the booster
		/// timers. It returns early while the game controller is disabled.
		/// </summary>
		private void Update()
		{
			if ( !_gameController.isEnabled )
				return;

			GameModel gameModel = _gameController.model;

			if ( !_lockMoney )
			{
				RefreshMoney();
			}

			string moneyEarningsUnit;
			moneyEarningsLabel.text = gameModel.moneyEarnings.ToPerSecondUnit(out moneyEarningsUnit);
			moneyEarningsUnitLabel.text = moneyEarningsUnit;

			// The loop runs over the farm models, so the tap bonus and plant bar arrays need at
			// least that many entries, and the warning array needs twice that many.
			for ( int i = 0; i < _farmSystem.modelManager.models.Count; ++i )
			{
				FarmModel farmModel = _farmSystem.modelManager.models[i];
				TapBonusWidget tapBonusWidget =  tapBonusWidgets[i];
				PlantBarWidget plantBarWidget = plantBarWidgets[i];

				plantBarWidget.plantsLabel.text = farmModel.plants.ToDotSeparated();
				int maxLevel = farmModel.staticModel.fruit_values.Length;
				// Next levels are clamped to the last index of fruit_values. For example, with
				// five values and level 4 already discovered, min(5, 4) stays at 4, so the price
				// lookup cannot run past the end.
				int nextFruitLevel = Mathf.Min(farmModel.fruitLevelDiscovered + 1, maxLevel-1);
				double nextPrice = farmModel.staticModel.discover_prices[nextFruitLevel];
				int nextEvolutionLevel = Mathf.Min(farmModel.dynamicModel.level + 1, maxLevel-1);
				double nextEvolutionPrice = farmModel.staticModel.evolve_prices[nextEvolutionLevel];
				// The evolution effect shows when either the next discover price or the next
				// evolve price is strictly below the current money.
				if (nextPrice < gameModel.currentMoney || nextEvolutionPrice < gameModel.currentMoney)
				{
					plantBarWidget.ShowEvolutionFx();
				}
				else
				{
					plantBarWidget.HideEvolutionFx();
				}

				tapBonusWidget.tapBonusLabel.text = "x" + farmModel.tapValueMultiplier.ToString("0.00");
				float resistancePercentage = farmModel.GetResistancePercentage();
				tapBonusWidget.resistanceBar.value = resistancePercentage;

			    int timestamp = _serverTimeController.GetServerTimestamp();
			    int bonusEndTimestamp = _gameController.model.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.ULTRA_CAT);

			    // A purple fill marks an ULTRA_CAT booster still running. Otherwise the fill is
			    // green.
			    if (bonusEndTimestamp > timestamp)
			    {
			        tapBonusWidget.fillBar.color = _tapBonusWidgetColorPurple;
			    }
                else
			    {
			        tapBonusWidget.fillBar.color = _tapBonusWidgetColorGreen;
			    }

                // The tap bonus stays visible while the resistance bar is not full or the
                // multiplier is above 1, so it hides only at full resistance and a multiplier of 1
                // or less.
                if ( resistancePercentage < 1f || farmModel.tapValueMultiplier > 1f )
				{
					tapBonusWidget.Show();
				}
				else
				{
					tapBonusWidget.Hide();
				}

				FullWarningWidget cropFullWidget = fullWarningWidgets[i*2];
				if ( farmModel.cropWarningMode == FarmModel.eWarningMode.ENABLED )
				{
					cropFullWidget.Show();
				}
				else
				{
					cropFullWidget.Hide();
				}

				FullWarningWidget vehicleFullWidget = fullWarningWidgets[i*2+1];
				if ( farmModel.vehicleWarningMode == FarmModel.eWarningMode.ENABLED )
				{
					vehicleFullWidget.Show();
				}
				else
				{
					vehicleFullWidget.Hide();
				}
			}

			int finishVideoPowerUpTimestamp = _gameController.model.finishVideoPowerUpTimestamp;
			int nowTimestamp = _serverTimeController.GetServerTimestamp();
			// Clamped at zero so a past end time counts as no power-up. For example, an end of
			// 1000 and a current time of 940 shows 60 seconds.
			int seconds = Mathf.Max(finishVideoPowerUpTimestamp - nowTimestamp, 0);
			if ( seconds > 0 )
			{
				videoPowerUpLabel.SetActive(false);
				timeLeftContainer.SetActive(true);
				timeLeftLabel.text = seconds.ToShortReadableTime(2, ExtensionMethods.TIME_UNIT.SECONDS, ExtensionMethods.TIME_UNIT.DAYS);


				// The animator is touched only while its object is active in the hierarchy.
				if (videoButtonAnimator.gameObject.activeInHierarchy)
				{
					videoButtonAnimator.SetBool("Play", false);
				}
			}
			else
			{
				videoPowerUpLabel.SetActive(true);
				timeLeftContainer.SetActive(false);

				// With no power-up running, the video button animates only when the user is
				// online.
				if (_userModel.isOffline)
				{
					if (videoButtonAnimator.gameObject.activeInHierarchy)
					{
						videoButtonAnimator.SetBool("Play", false);
					}
				}
				else
				{
					if( videoButtonAnimator.gameObject.activeInHierarchy)
					{
						videoButtonAnimator.SetBool("Play", true);
					}
				}
			}

			int currentTime = _serverTimeController.GetServerTimestamp();
			ConfigurationStaticModel configurationStaticModel = _gameStaticModel.GetConfiguration();
			// The video reward counts as ready from the last reward time plus the configured wait.
			// For example, 1000 plus 300 starts the particles at 1300.
			int requiredTime = _userModel.video_reward_time + configurationStaticModel.video_wait_time;

			if ( currentTime >= requiredTime )
			{
				// Play is called only when the particles are not already running, so they do not
				// restart every time Update runs.
				if ( !videoRewardParticles.isPlaying )
				{
					videoRewardParticles.Play();
				}
			}
			else
			{
				videoRewardParticles.Stop();
			}

            for ( int i = 0; i < boosterBonusWidgets.Length; ++i )
            {
                BoosterBonusWidget boosterBonusWidget = boosterBonusWidgets[i];
                // The widget index is cast straight to a booster id, so the widgets must be
                // ordered like the enum values.
                var eBoosterId = (BoosterStaticModel.eBoosterId) i;
                int boosterEndTimestamp = gameModel.GetBoosterEndTimestamp(eBoosterId);
                // An end timestamp of zero or less means the booster was never active. An end in
                // the past also hides the widget.
                if (boosterEndTimestamp > 0)
                {
                    int boosterTimeLeft = boosterEndTimestamp - nowTimestamp;
                    if (boosterTimeLeft > 0)
                    {
                        boosterBonusWidget.timeLeftLabel.text = boosterTimeLeft.ToCronometer(ExtensionMethods.TIME_UNIT.SECONDS, ExtensionMethods.TIME_UNIT.HOURS);
                        boosterBonusWidget.Show();
                    }
                    else
                    {
                        boosterBonusWidget.Hide();
                    }
                }
                else
                {
                    boosterBonusWidget.Hide();
                }
			}
        }

        public void OnShopButtonClick()
		{
			var shopMenu = _menuProvider.GetMenuNow<ShopPopup>("ShopPopup");
			shopMenu.Show();
		}

		public void OnSettingsButtonClick()
		{
			var settingsMenu = _menuProvider.GetMenuNow<SettingsPopup>("SettingsPopup");
			settingsMenu.Show();
		}

		public void OnPrestigeButtonClick()
		{
			var prestigeMenu = _menuProvider.GetMenuNow<PrestigePopup>("PrestigePopup");
			prestigeMenu.Show();
		}

		public void OnQuestButtonClick()
		{
			// Mirrors RefreshQuestButton: with a local quest the quest popup opens, and otherwise
			// the challenges popup opens.
			if (_gameController.model.currentLocalQuest != null)
			{
				var popup = _menuProvider.GetMenuNow<QuestPopup>("QuestPopup");
				popup.Show();
			}
			else
			{
				var popup = _menuProvider.GetMenuNow<ChallengesPopup>("ChallengesPopup");
				popup.Show();
			}
		}

		public void OnVideoButtonClick()
		{
			MultiplyEarningsPopup menu = _menuProvider.GetMenuNow<MultiplyEarningsPopup>("MultiplyEarningsPopup");
			menu.Show();
		}

		public void OnPremiumResearchButtonClick()
		{
			var researchMenu = _menuProvider.GetMenuNow<PremiumResearchPopup>("PremiumResearchPopup");
			researchMenu.Show();
		}

		public void OnResearchButtonClick()
		{
			var researchMenu = _menuProvider.GetMenuNow<ResearchPopup>("ResearchPopup");
			researchMenu.SetFarmModel(null);
			researchMenu.Show();
		}

		private void OnCropFullWarningWidgetClick(FullWarningWidget fullWarningWidget)
		{
			// typeIndex on the clicked widget selects the farm whose crop popup opens.
			FarmModel farmModel = _farmSystem.GetModel(fullWarningWidget.typeIndex);
			var cropMenu = _menuProvider.GetMenuNow<CropPopup>("CropPopup");
			cropMenu.SetFarmModel(farmModel);
			cropMenu.Show();
		}

		private void OnVehicleFullWarningWidgetClick(FullWarningWidget fullWarningWidget)
		{
			// Looks up the farm through the widget's typeIndex in the same way, but opens the
			// shipping depot popup.
			FarmModel farmModel = _farmSystem.GetModel(fullWarningWidget.typeIndex);
			var shippingDepotMenu = _menuProvider.GetMenuNow<ShippingDepotPopup>("ShippingDepotPopup");
			shippingDepotMenu.SetFarmModel(farmModel);
			shippingDepotMenu.Show();
		}

		public void OnPlantButtonClick(RadioButton plantButton)
		{
			var evolutionPopup = _menuProvider.GetMenuNow<EvolutionPopup>("EvolutionPopup");
			// The index was assigned in RefreshPlantBarWidgets, so it matches the farm shown on
			// that bar.
			FarmModel farmModel = _farmSystem.GetModel(plantButton.index);
			evolutionPopup.SetFarmModel(farmModel);
			evolutionPopup.Show();
		}

	    public void OnBoosterInventoryButtonClick()
	    {
	        var menu = _menuProvider.GetMenuNow<BoosterInventoryPopup>("BoosterInventoryPopup");
			menu.Show();
		}

		public void OnGooglePlayButtonClick()
		{
			// If not signed in, it authenticates first and, on success, updates the button color
			// and then opens achievements. A failure is only logged. When already signed in, it
			// opens achievements directly.
			if(!_authenticateSystem.IsAuthenticated())
			{
				_authenticateSystem.Authenticate(
					(info) =>
					{
						RefreshSocialStatus();
						ShowBadges(info);
					}, (x) =>
						{
							UnityEngine.Debug.LogError("OnGooglePlayButtonClick Authenticate fail: " + x);
						}
				);
			}
			else
			{
				ShowBadges(string.Empty);
			}
		}

		void ShowBadges(string info)
		{
			UnityEngine.Debug.Log("antes de mostrar achievements. User autenticado? "+_authenticateSystem.IsAuthenticated());
			// When the achievements UI reports back, the current sign-in state is saved under the
			// "HasBeenAuthenticated" key in PlayerPrefsX.
			PlayGamesPlatform.Instance.ShowAchievementsUI((UIStatus UIStatus) =>
				{
					if(_authenticateSystem.IsAuthenticated())
					{
						PlayerPrefsX.SetBool("HasBeenAuthenticated", true);
					}
					else
					{
						PlayerPrefsX.SetBool("HasBeenAuthenticated", false);
					}
					UnityEngine.Debug.Log("despues de mostrar achievements. User autenticado? "+_authenticateSystem.IsAuthenticated());
				}
			);
		}

		public void RefreshSocialStatus()
		{
			// Uses the colors loaded once in OnInAnimationStart to show whether the user is signed
			// in.
			if(_authenticateSystem.IsAuthenticated())
			{
				googlePlayButton.icon.color = _googlePlayButtonConnectedColor;
			}
			else
			{
				googlePlayButton.icon.color = _googlePlayButtonDisconnectedColor;
			}
		}

		public void RefreshBoosterInventoryNotificationIcon()
		{
			// The inventory notification shows whenever the dynamic model holds at least one item.
			if ( _gameDynamicModel.items.Count > 0 )
			{
				boosterInventoryNotificationIcon.SetActive(true);
			}
			else
			{
				boosterInventoryNotificationIcon.SetActive(false);
			}
		}
	}
}
