/*
 * Runs the per-farm economy: it derives each FarmModel's stats from crop, vehicle and research
 * levels, advances plants and money every frame, and prices offline or silo intervals in closed
 * form. It also handles taps, research purchases, farm resets and tutorial or review prompts.
 * Enable must run before UpdateSystem or AddTestPlants, because it caches the game config, the
 * main menu and the three bolt booster models those paths read; Disable clears them again.
 * RefreshFarm and RefreshResearch fill derived fields such as maxPlants, fruitValue,
 * vehicleCapacity and the research multipliers, which UpdateFarm and InternalCalculateMoneyEarned
 * then read. UpdateSystem zeroes the game-wide earnings totals each frame, and each UpdateFarm
 * call adds its farm's share to them.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using zaltanix.ui;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using TMPro;
using Zaltanix.Core.Game.Base.Model.Quests;

namespace zaltanix.idlecats
{
	/// <summary>
	/// Farm data lives in the FarmModel instances held by modelManager. Game-wide money, boosters
	/// and bonuses are read from and written to _gameController.model, so both must stay in step.
	/// </summary>
	public class FarmSystem
	{
        /// <summary>
        /// Holds every farm that UpdateSystem, both CalculateMoneyEarned overloads and
        /// GetMoneyEarningsWithMinimum loop over. AddModel refreshes a farm before it goes in here,
        /// so its derived fields are already set when a loop first sees it.
        /// </summary>
        public ModelManager<FarmModel> modelManager { get; private set; }

        [Inject] protected GameController _gameController;
        [Inject] protected GameStaticModel _gameStaticModel;
        [Inject] protected ServerTimeController _serverTimeController;
		[Inject] protected MenuController _menuController;
        [Inject(Id = "localplayer")] protected UserModel _userModel;
        [Inject] protected CharacterSystem _characterSystem;
        [Inject] protected MenuProvider _menuProvider;
        [Inject] protected UserController _userController;
        [Inject] protected BadgesDispatcher _badgesDispatcher;

        public const string MANAGER_RESEARCH_ID = "UNLOCK_MANAGER";
        /// <summary>
        /// Plant-count thresholds in ascending order. Index i unlocks FARM_PLANTS_(i+1), so
        /// AddTestPlants can walk them from the top and stop at the first threshold that was
        /// already met before.
        /// </summary>
        public static double[] achievement_farm_plants = {30, 50000, 250000, 1000000, 50000000, 150000000, 300000000};
        /// <summary>
        /// Cash thresholds in ascending order. Index i unlocks CASH_MONEY_(i+1); UpdateSystem
        /// checks them once per frame against the money held at the start of that frame.
        /// </summary>
        public static double[] achievement_cash_money = { 1000000, 1000000000, 1000000000000, 1000000000000000, 1000000000000000000000d, 1000000000000000000000000000000000d };

        private const string appStoreId = "1401219925";
        /// <summary>
        /// PlayerPrefs key that backs appReviewShown. While the stored flag stays set,
        /// UpdateTutorialStatus never opens the review popup again.
        /// </summary>
        private const string KEY_APP_REVIEW_SHOWN = "AppReviewShown";
        /// <summary>
        /// Offset between a crop's planting mode and the plantTransforms slots. Raising a crop from
        /// mode c to mode p fills slots c+2 through p+1, so the mode -2 stored by ResetFarm means
        /// no slot is filled yet and the next rise starts at slot 0.
        /// </summary>
        public const int CROP_PLANT_MODE_DELTA = 2;

        private GameConfigStaticModel _gameConfig;
        
		private MainMenu _mainMenu;
		private BoosterStaticModel _bolt2StaticModel;
		private BoosterStaticModel _bolt4StaticModel;
		private BoosterStaticModel _bolt50StaticModel;
		/// <summary>
		/// Passed to UnlockFarmTierAchievement on every successful research upgrade. It lives as
		/// long as this system, so any entries that call keeps in it carry over between purchases.
		/// </summary>
		private Dictionary<int, bool> _areResearchTiersCompleted = new Dictionary<int, bool>();
        /// <summary>
        /// Mirrors the local user's ancient_seeds value, pushed by the subscription made in Enable.
        /// GetInfinitySeedsBonus scales by it, and it stays 0 until a value is pushed.
        /// </summary>
        private int _ancientSeeds = 0;
        private System.IDisposable _subscription;

        public bool appReviewShown
        {
            // Stored in PlayerPrefs, so the flag survives restarts. UpdateTutorialStatus sets it
            // to true before it shows ReviewPopup.
            get { return PlayerPrefsX.GetBool(KEY_APP_REVIEW_SHOWN); }
            set { PlayerPrefsX.SetBool(KEY_APP_REVIEW_SHOWN, value); }
        }

        public FarmSystem()
        {
            // Created in the constructor so AddModel and GetModel work before Enable. Zenject
            // fills the injected fields only after construction, so they cannot be used here.
            modelManager = new ModelManager<FarmModel>();
        }

        /// <summary>
        /// Caches the static data that per-frame code reads without null checks.
        /// GetTemporaryValueBonus dereferences the three bolt models and AddTestPlants uses
        /// _mainMenu, so both need Enable to have run first.
        /// </summary>
        public void Enable()
        {
            _gameConfig = _gameStaticModel.GetGameConfig();
            _mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
            _bolt2StaticModel = _gameStaticModel.GetBooster(BoosterStaticModel.eBoosterId.BOLT_2.ToString());
            _bolt4StaticModel = _gameStaticModel.GetBooster(BoosterStaticModel.eBoosterId.BOLT_4.ToString());
            _bolt50StaticModel = _gameStaticModel.GetBooster(BoosterStaticModel.eBoosterId.BOLT_50.ToString());

            // Drops a subscription left from an earlier Enable call, so repeated calls keep only
            // one ancient_seeds listener.
            if (_subscription != null)
            {
                _userController.UnSubscribeLocal(_subscription);
            }

            _subscription = _userController.SubscribeLocal(
                "ancient_seeds",
                (int seeds) => { _ancientSeeds = seeds; });
        }

        /// <summary>
        /// Releases the cached menu and booster models and the ancient_seeds listener. After this,
        /// UpdateSystem, AddTestPlants and the money calculations must not run until Enable is
        /// called again.
        /// </summary>
        public void Disable()
        {
            _mainMenu = null;
            _bolt2StaticModel = null;
            _bolt4StaticModel = null;
            _bolt50StaticModel = null;
            if (_subscription != null)
            {
                _userController.UnSubscribeLocal(_subscription);
                _subscription = null;
            }
        }

        /// <summary>
        /// The farm is refreshed before it is added, so maxPlants, fruitValue, vehicleCapacity and
        /// the research multipliers are valid by the first UpdateSystem pass.
        /// </summary>
        public void AddModel(FarmModel model)
        {
            RefreshFarm(model);
            modelManager.AddModel(model);
        }

        public FarmModel GetModel(int id)
        {
            return modelManager.GetModel(id);
        }

        public void RemoveModel(int id)
        {
            modelManager.RemoveModel(id);
        }

        /// <summary>
        /// Base stats are computed first, and the research pass then recomputes several of them.
        /// Those cases are RefreshMaxPlants, RefreshResistanceRegeneration, RefreshMaxResistance,
        /// RefreshVehicleCapacity and RefreshFruitValue, each run again with its freshly set
        /// multiplier. The order therefore matters only for stats that no research case refreshes
        /// again.
        /// </summary>
        public void RefreshFarm(FarmModel farmModel)
		{
            RefreshMaxPlants(farmModel);
            RefreshMaxResistance(farmModel);
            RefreshResistanceRegeneration(farmModel);
            RefreshFruitValue(farmModel);
            RefreshVehicleCapacity(farmModel);

            // Casts each int from 0 to 25 to a research type and refreshes it. This rebuilds every
            // multiplier from the current research levels instead of keeping earlier values.
            for (int researchTypeInt = 0; researchTypeInt < 26; researchTypeInt++)
			{
				ResearchStaticModel.eResearchType researchType = (ResearchStaticModel.eResearchType) researchTypeInt;
				RefreshResearch(farmModel, researchType);
			}

			// Recounted from scratch because ResetFarm zeroes levels directly. UpgradeResearch, by
			// contrast, increments this count itself.
			farmModel.researchLevelsCount = 0;
			for (int i = 0; i < farmModel.researches.Count; i++)
			{
				ResearchModel researchModel = farmModel.researches[i];
				farmModel.researchLevelsCount += researchModel.level;
			}
		}

		/// <summary>
		/// Returns the farm to a fresh state and zeroes the game's money. It also removes every
		/// character tied to the farm, then recomputes all derived stats from the zeroed levels.
		/// </summary>
		public void ResetFarm(FarmModel farmModel)
		{
			for (int i = 0; i < farmModel.researches.Count; i++)
			{
				ResearchModel researchModel = farmModel.researches[i];
				researchModel.level = 0;
			}

			FarmDynamicModel dynamicModel = farmModel.dynamicModel;

			dynamicModel.cropLevels.Clear();
			// Leaves exactly one crop at level 0. RefreshMaxPlants and AddMissingFarmers then
			// count only this crop.
			dynamicModel.cropLevels.Add(0);
			
			farmModel.cropPlantModes.Clear();
			// Stores -2 as this crop's planting mode. With CROP_PLANT_MODE_DELTA of 2, the next
			// rise in UpdateFarm starts filling plantTransforms at slot 0.
			farmModel.cropPlantModes.Add(2 - 4);

			dynamicModel.vehicleLevels.Clear();
			dynamicModel.vehicleLevels.Add(0);
            
            dynamicModel.fruitsProduced = 0;
            dynamicModel.plants = 0;
			farmModel.tapValueMultiplier = 1;
            
			// Zeroes the game-wide money fields along with the farm's own state.
			GameModel _gameModel = _gameController.model;
			_gameModel.currentMoney = 0;
            _gameModel.moneyEarnings = 0;
            _gameModel.baseMoneyEarnings = 0;
            
            _characterSystem.ResetGameFarmModel(farmModel);
			
			for (int i = 0; i < farmModel.farmers.Count; i++)
			{
				CharacterController farmer = farmModel.farmers[i];
				_characterSystem.RemoveCharacter(farmer);
			}
			// Each list is cleared only after every character in it has gone through
			// RemoveCharacter.
			farmModel.farmers.Clear();
			
			for (int i = 0; i < farmModel.managers.Count; i++)
			{
				CharacterController manager = farmModel.managers[i];
				_characterSystem.RemoveCharacter(manager);
			}
			farmModel.managers.Clear();

			if (farmModel.mayor != null)
			{
				_characterSystem.RemoveCharacter(farmModel.mayor);
				farmModel.mayor = null;
			}
			
			if (farmModel.mechanic != null)
			{
				_characterSystem.RemoveCharacter(farmModel.mechanic);
				farmModel.mechanic = null;
			}
			
			if (farmModel.scientist != null)
			{
				_characterSystem.RemoveCharacter(farmModel.scientist);
				farmModel.scientist = null;
			}
            
            farmModel.cropWarningMode = FarmModel.eWarningMode.NONE;
			farmModel.vehicleWarningMode = FarmModel.eWarningMode.NONE;

            // Recomputes stats from the zeroed research, crop and vehicle levels, so maxResistance
            // is current before the next line copies it.
            RefreshFarm(farmModel);

            // Starts the reset farm with full resistance at the freshly computed maximum.
            farmModel.resistance = farmModel.maxResistance;
		}

		/// <summary>
		/// A normal tap adds exactly one plant through the shared tap path.
		/// </summary>
		public bool AddPlants(FarmModel farmModel)
		{
			return AddTestPlants(farmModel, 1);
		}

		/// <summary>
		/// Handles a tap that adds numPlants. It returns false with nothing changed when the farm
		/// is full. When resistance is below 1 and no ULTRA_CAT booster is running, it also returns
		/// false, but only after resetting the regen wait.
		/// </summary>
		public bool AddTestPlants(FarmModel farmModel, double numPlants)
		{
            if (farmModel.plants >= farmModel.maxPlants)
            {
                // No more space
                return false;
            }
            
			// Set before the resistance check, so even a refused tap restarts the wait. UpdateFarm
			// regenerates resistance only once lastClickTimeLeft reaches 0, so tapping while
			// exhausted keeps postponing regeneration.
			farmModel.lastClickTimeLeft = farmModel.staticModel.resistance_regen_wait;
            
            int currentTimestamp = _serverTimeController.GetServerTimestamp();
            int ultraCatEndTimestamp = _gameController.model.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.ULTRA_CAT);
            
            if (farmModel.resistance < 1 && ultraCatEndTimestamp < currentTimestamp)
            {
                // User needs to wait before adding plants again
                return false;
			}

			// The count is read before plants change. AddMissingFarmers can then spawn characters
			// for any rise in GetNumFarmers that this tap causes.
			int numFarmers = farmModel.GetNumFarmers();
            
            double previousPlants = farmModel.plants;
            
            // Capped at maxPlants. For example, 98 plants plus 5 with a cap of 100 gives 100.
            farmModel.plants = System.Math.Min(farmModel.plants + numPlants, farmModel.maxPlants);

			// While ULTRA_CAT is active, taps cost no resistance.
			if (ultraCatEndTimestamp < currentTimestamp)
			{
				farmModel.resistance -= 1;
			}

            // Let m be maxTapValueMult + 1. Each tap lifts the multiplier to at least m, adds
            // tap_bonus_per_tap * m, and caps it at (tap_bonus + maxTapValueMultiplierIncrease) *
            // m. For example, with m 1, tap_bonus 5, per-tap bonus 0.5 and a current value of 1,
            // the result is min(1 + 0.5, 5) = 1.5.
            float maxTapValue = (farmModel.staticModel.tap_bonus + farmModel.maxTapValueMultiplierIncrease) * (farmModel.maxTapValueMult + 1);
            farmModel.tapValueMultiplier = Mathf.Min(Mathf.Max(farmModel.tapValueMultiplier, (farmModel.maxTapValueMult + 1)) + farmModel.staticModel.tap_bonus_per_tap * (farmModel.maxTapValueMult + 1), maxTapValue);

            AddMissingFarmers(farmModel, numFarmers);

			// The widget is picked by the farm's type_index in the MainMenu cached by Enable.
			PlantBarWidget plantBarWidget = _mainMenu.plantBarWidgets[farmModel.staticModel.type_index];
			plantBarWidget.addPlantsFx.Play();
			
            _gameController.SetQuestProgress(LocalQuestModel.eType.FARM_PLANTS, farmModel.plants);
            // Walks thresholds from the highest down. It unlocks every threshold crossed by this
            // tap and breaks at the first one already met before it. For example, going from 40 to
            // 60000 plants unlocks FARM_PLANTS_2, then breaks at 30 because 40 was already at
            // least 30.
            for (int i = achievement_farm_plants.Length - 1; i >= 0; i--)
            {
                double requiredPlants = achievement_farm_plants[i];

                if (farmModel.plants >= requiredPlants)
                {
                    if (previousPlants < requiredPlants)
                    {
                        _badgesDispatcher.UnlockAchievement("FARM_PLANTS_" + (i + 1));
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return true;
		}

		public double GetPrestigeEarned()
		{
            GameModel gameModel = _gameController.model;
            // Computes floor((infinitySeedEarnedMultiplier + 1) * (totalMoneyEarned /
            // prestige_earned_divider) ^ prestige_earned_exponent). For example, a divider of 1e6,
            // an exponent of 0.5, total earnings of 4e12 and a multiplier of 0 give floor(2000) =
            // 2000.
            double infinityEarned = System.Math.Floor((gameModel.infinitySeedEarnedMultiplier + 1) * System.Math.Pow(gameModel.totalMoneyEarned / _gameConfig.prestige_earned_divider, _gameConfig.prestige_earned_exponent));
            return infinityEarned;
		}

		/// <summary>
		/// Spawns one farmer per crop for each farmer index from previousNumFarmers up to the
		/// current GetNumFarmers. When the count has not grown, nothing is created.
		/// </summary>
		private void AddMissingFarmers(FarmModel farmModel, int previousNumFarmers)
		{
			int numFarmers = farmModel.GetNumFarmers();
			
			for (int i = previousNumFarmers; i < numFarmers; i++)
			{
				for (int cropIndex = 0; cropIndex < farmModel.dynamicModel.cropLevels.Count; cropIndex++)
				{
					int cropLevel = farmModel.dynamicModel.cropLevels[cropIndex];

					// Crops with a negative level are skipped, here and in RefreshMaxPlants and
					// UpgradeResearch.
					if (cropLevel >= 0)
					{
                        _characterSystem.CreateFarmer(farmModel, cropIndex, i);
                    }
				}
			}
		}

		/// <summary>
		/// Buys levelsEarned levels of a research for this farm, paying in game money. On success
		/// it refreshes only that research type, may spawn managers, and advances quests and
		/// achievements. It returns false with nothing changed if the cap or the price check fails.
		/// </summary>
		public bool UpgradeResearch(FarmModel farmModel, ResearchModel researchModel, int levelsEarned = 1)
		{
			// The purchase must not pass max_level. For example, at level 9 of a maximum of 10,
			// one level is accepted but two are refused.
			if (researchModel.level + levelsEarned > researchModel.staticModel.max_level)
			{
				// The research is already unlocked
				return false;
			}

			// Research prices are kept per farm type, so the same research can cost differently on
			// each farm.
			double[] prices = researchModel.staticModel.prices[farmModel.staticModel.type_index];
			
            double researchPrice = 0;

            // Sums the price of each level bought in turn. For example, buying 3 levels from level
            // 4 adds the prices for levels 4, 5 and 6.
            for (int i = 0; i < levelsEarned; i++)
            {
                researchPrice += ResearchModel.GetPrice(prices, researchModel.level + i);
            }

            // researchCostMultiplier acts as a discount fraction. A total of 1000 with a
            // multiplier of 0.2 becomes 1000 - 200 = 800.
            researchPrice -= researchPrice * farmModel.researchCostMultiplier;
			
			if (_gameController.model.currentMoney < researchPrice)
			{
				// Not enough money to purchase this research
				return false;
			}

			GameModel gameModel = _gameController.model;
			
			if (gameModel == null)
			{
				return false;
			}

			// The level count is kept in step here rather than recounted, unlike RefreshFarm.
			gameModel.currentMoney -= researchPrice;
			researchModel.level += levelsEarned;
			farmModel.researchLevelsCount += levelsEarned;

            // Only the bought research type is recomputed. Other multipliers keep the values from
            // their last refresh.
            RefreshResearch(farmModel, researchModel.type);

			// Buying the manager-unlock research creates one manager on each crop whose level is
			// not negative.
			if (researchModel.templateId == MANAGER_RESEARCH_ID)
			{
				for (int cropIndex = 0; cropIndex < farmModel.dynamicModel.cropLevels.Count; cropIndex++)
				{
					int cropLevel = farmModel.dynamicModel.cropLevels[cropIndex];

					if (cropLevel >= 0)
					{
						_characterSystem.CreateManager(farmModel, cropIndex);
					}
				}
			}

			_gameController.IncreaseQuestProgress(LocalQuestModel.eType.RESEARCH_AMOUNT, levelsEarned);
			_badgesDispatcher.IncrementAchievement("RESEARCH_AMOUNT", levelsEarned, 30);

            LocalQuestModel currentLocalQuest = gameModel.currentLocalQuest;

            // For a FARM_TIER local quest, the first goal value of the current quest is read as
            // the target tier. Progress is refreshed only when the bought research belongs to that
            // tier.
            if (currentLocalQuest != null && currentLocalQuest.type == LocalQuestModel.eType.FARM_TIER)
            {
				Quest challenge = gameModel.currentQuest;

                if (challenge != null)
                {
					double tier = challenge.Template.local_goal_values[0];
					int tierInt = (int)tier;

                    if (tierInt == researchModel.tier)
                    {
						_gameController.RefreshQuestProgress();
                    }
                }
            }

            _gameController.UnlockFarmTierAchievement(farmModel, _areResearchTiersCompleted);

            return true;
		}
        
        /// <summary>
        /// Per-frame tick. It advances every farm, then publishes the money quest values and cash
        /// achievements, checks the local challenge, and updates tutorials. It returns early while
        /// there is no game model.
        /// </summary>
        public void UpdateSystem(float deltaTime)
		{
            int serverTimestamp = _serverTimeController.GetServerTimestamp();

			GameModel gameModel = _gameController.model;
			if (gameModel == null)
			{
				return;
			}
            
			double previousMoney = gameModel.currentMoney;

            // Both totals are rebuilt from zero each frame, because every UpdateFarm call adds its
            // farm's per-second earnings to them.
            gameModel.moneyEarnings = 0;
            gameModel.baseMoneyEarnings = 0;
			for (int i = 0; i < modelManager.models.Count; i++)
			{
				FarmModel farmModel = modelManager.models[i];
                UpdateFarm(farmModel, deltaTime, serverTimestamp);
            }

            _gameController.SetQuestProgress(LocalQuestModel.eType.MONEY_SECOND, gameModel.baseMoneyEarnings);
            _gameController.SetQuestProgress(LocalQuestModel.eType.LIFETIME_MONEY, gameModel.totalMoneyEarned);
            _gameController.SetQuestProgress(LocalQuestModel.eType.CASH_MONEY, gameModel.currentMoney);

            double cashMoney = gameModel.currentMoney;
            // Same top-down walk as the plant achievements, comparing cash now against cash before
            // this frame's farm updates.
            for (int i = achievement_cash_money.Length - 1; i >= 0; i--)
            {
                double requiredMoney = achievement_cash_money[i];

                if (cashMoney >= requiredMoney)
                {
                    if (previousMoney < requiredMoney)
                    {
                        _badgesDispatcher.UnlockAchievement("CASH_MONEY_" + (i + 1));
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // A challenge whose progressValue is 0 counts as complete once every static farm
            // exists in modelManager and each farm meets its plant goal.
            if (gameModel.currentLocalChallenge != null && gameModel.currentLocalChallenge.progressValue == 0)
            {
                bool completed = true;
                if (modelManager.models.Count < _gameStaticModel.farms.Count)
                {
                    completed = false;
                }
                else
                {
                    Quest challenge = gameModel.currentChallenge;
                    for (int farmIndex = 0; farmIndex < modelManager.models.Count; farmIndex++)
                    {
                        FarmModel farmModel = modelManager.models[farmIndex];
                        // Plant goals sit at the odd slots of local_goal_values: index 1 for farm
                        // 0, index 3 for farm 1, and so on.
                        double requiredPlants = challenge.Template.local_goal_values[farmIndex * 2 + 1];
                        if (farmModel.plants < requiredPlants)
                        {
                            completed = false;
                            break;
                        }
                    }
                }

                if (completed)
                {
                    // Marks the challenge done and stores it under its group_id before
                    // SetNewChallenge replaces the current challenge.
                    gameModel.currentLocalChallenge.progressValue = 1;
                    gameModel.currentLocalChallenges[gameModel.currentChallenge.Template.group_id] = gameModel.currentLocalChallenge;
                    _gameController.SetNewChallenge();
					_mainMenu.RefreshNewQuestButton();
                }
            }

            UpdateTutorialStatus();
        }

        /// <summary>
        /// When no tutorial is running and no popup is open, it enables at most one tutorial, in
        /// this priority: discover, then evolve, then prestige, then end-prestige. Otherwise it may
        /// open the review popup once, when money has reached app_review_total_money and no
        /// tutorial is enabled.
        /// </summary>
        public void UpdateTutorialStatus()
        {
            GameModel gameModel = _gameController.model;

            bool tutorialRunning = _userModel.isTutorialRunning;
            bool anyPopupOpened = _menuController.PeekTopPopup() != null;
            bool canShowTutorialGiveaway = !tutorialRunning && !anyPopupOpened;

            bool canOpenApplicationReview = gameModel.currentMoney >= _gameConfig.app_review_total_money;

            if (canShowTutorialGiveaway)
            {
                // Reads the first farm in modelManager, so at least one farm must have been added
                // before this runs.
                FarmModel farmModel = modelManager.models[0];
                bool isFirstFruitLevel = farmModel.dynamicModel.level == 0;
                bool canDiscoverFruitLevel = farmModel.fruitLevelDiscovered < 1;
                // Checks money against the price of fruit level 1, the first level above the
                // starting one.
                bool hasMoneyToDiscoverFruitLevel = gameModel.currentMoney >= farmModel.staticModel.discover_prices[1];
                bool canDiscoverFruitLevelTutorial = _gameController.discoverTutorial.CanBeEnabled();
                bool showDiscoverFruitLevelTutorial = canDiscoverFruitLevelTutorial && isFirstFruitLevel && canDiscoverFruitLevel && hasMoneyToDiscoverFruitLevel;

                bool canBeEvolvedFruitLevel = _gameController.evolveTutorial.CanBeEnabled();
                bool hasMoneyToEvolveFruitLevel = gameModel.currentMoney >= farmModel.staticModel.evolve_prices[1];
                bool showEvolveFruitLevelTutorial = canBeEvolvedFruitLevel && hasMoneyToEvolveFruitLevel;

                bool showPrestigeTutorial = _gameController.prestigeTutorial.CanBeEnabled();
                
                if (showDiscoverFruitLevelTutorial)
                {
                    _gameController.discoverTutorial.Enable();
                }
                else if (showEvolveFruitLevelTutorial)
                {
                    _gameController.evolveTutorial.Enable();
                }
                else if (showPrestigeTutorial)
                {
                    double infinityEarned = GetPrestigeEarned();
                    // The prestige tutorial also needs enough seeds to be earned now, or seeds
                    // already held.
                    if (infinityEarned >= _gameConfig.tutorial_infinity_seeds || gameModel.infinitySeeds > 0)
                    {
                        _gameController.prestigeTutorial.Enable();
                    }
                }
                else if (_gameController.endPrestigeTutorial.CanBeEnabled() && gameModel.infinitySeeds > 0)
                {
                    _gameController.endPrestigeTutorial.Enable();
                }
            }
            else if (!appReviewShown && canOpenApplicationReview && !_gameController.IsSomeTutorialEnabled())
            {
                // The flag is stored before the popup opens, so it is not offered again on later
                // frames.
                appReviewShown = true;
                ReviewPopup openedDialog = _menuProvider.GetMenuNow<ReviewPopup>("ReviewPopup");
                openedDialog.Show();
            }
        }

        /// <summary>
        /// Prices an interval clipped to the total silo duration. For example, start 1000, silo
        /// duration 3600 and end 10000 give earnings for 1000 to 4600. It returns 0 when the
        /// clipped span is empty.
        /// </summary>
        public double CalculateSilosMoneyEarned(int startTimestamp, int endTimestamp)
        {
            int siloDurationSeconds = Mathf.FloorToInt(_gameController.GetTotalSilosDuration());
            int adjustedEndTimestamp = Mathf.Min(startTimestamp + siloDurationSeconds, endTimestamp);
            
            if (startTimestamp >= adjustedEndTimestamp)
            {
                return 0;
            }

            double moneyEarned = CalculateMoneyEarned(startTimestamp, adjustedEndTimestamp);
            return moneyEarned;
        }

        /// <summary>
        /// Sums the closed-form earnings of every farm over the interval. Each farm's plants are
        /// advanced to their state at endTimestamp as a side effect.
        /// </summary>
        public double CalculateMoneyEarned(int startTimestamp, int endTimestamp)
        {
            if (startTimestamp >= endTimestamp)
            {
                return 0;
            }

            double gameEarnings = 0;
            for (int i = 0; i < modelManager.models.Count; i++)
            {
                FarmModel farmModel = modelManager.models[i];
                double farmEarnings = CalculateMoneyEarned(farmModel, startTimestamp, endTimestamp);
                gameEarnings += farmEarnings;
            }
            return gameEarnings;
        }
        
        /// <summary>
        /// Splits the interval wherever a BOLT booster or the video power-up ends strictly inside
        /// it. Each piece is priced with the bonus active during that piece, and plants carry over
        /// from one piece to the next.
        /// </summary>
        private double CalculateMoneyEarned(FarmModel farmModel, int startTimestamp, int endTimestamp)
        {
            if (startTimestamp >= endTimestamp)
            {
                return 0;
            }

            List<int> boosterTimestamps = new List<int>();

            GameModel gameModel = _gameController.model;
            int bolt2Timestamp = gameModel.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.BOLT_2);
            if (bolt2Timestamp > startTimestamp && bolt2Timestamp < endTimestamp)
            {
                boosterTimestamps.Add(bolt2Timestamp);
            }
            int bolt4Timestamp = gameModel.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.BOLT_4);
            if (bolt4Timestamp > startTimestamp && bolt4Timestamp < endTimestamp)
            {
                boosterTimestamps.Add(bolt4Timestamp);
            }
            int bolt50Timestamp = gameModel.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.BOLT_50);
            if (bolt50Timestamp > startTimestamp && bolt50Timestamp < endTimestamp)
            {
                boosterTimestamps.Add(bolt50Timestamp);
            }
            if (gameModel.finishVideoPowerUpTimestamp > startTimestamp && gameModel.finishVideoPowerUpTimestamp < endTimestamp)
            {
                boosterTimestamps.Add(gameModel.finishVideoPowerUpTimestamp);
            }
            // endTimestamp is always added, so when start is before end there is at least one
            // segment and farmFinalPlants gets set.
            boosterTimestamps.Add(endTimestamp);
            boosterTimestamps.Sort();

            int previousBoosterTimestamp = startTimestamp;

            double farmEarnings = 0;
            double farmFinalPlants = 0;
            for (int i = 0; i < boosterTimestamps.Count; i++)
            {
                int boosterTimestamp = boosterTimestamps[i];
                // Skips duplicate timestamps, such as two boosters ending in the same second, so
                // no zero-length segment is priced.
                if (boosterTimestamp > previousBoosterTimestamp)
                {
                    // Samples the bonus at the segment's last second. A booster ending exactly at
                    // boosterTimestamp is then still counted for the segment it closes.
                    float valueBonus = GetTemporaryValueBonus(gameModel, boosterTimestamp - 1);

                    double earnings = InternalCalculateMoneyEarned(farmModel, previousBoosterTimestamp, boosterTimestamp, out farmFinalPlants) * valueBonus;
                    // Writes plants back so the next segment starts from where this one ended.
                    farmModel.plants = farmFinalPlants;
                    
                    farmEarnings += earnings;
                    previousBoosterTimestamp = boosterTimestamp;
                }
            }

            farmModel.dynamicModel.plants = farmFinalPlants;
            return farmEarnings;
        }

        /// <summary>
        /// Computes infinitySeedBonus * (1 + ancient seeds * ancient_seed_bonus). For example, a
        /// bonus of 0.02 with 5 ancient seeds at 0.1 each gives 0.02 * 1.5 = 0.03. Callers then
        /// multiply money by 1 + infinitySeeds * this value.
        /// </summary>
        public float GetInfinitySeedsBonus()
        {
            GameModel gameModel = _gameController.model;
            float infinitySeedsBonus = gameModel.infinitySeedBonus * (1 + _ancientSeeds * _gameConfig.ancient_seed_bonus);
            return infinitySeedsBonus;
        }

        /// <summary>
        /// Closed-form earnings for one constant-bonus span. Plants grow linearly up to a cap, then
        /// stay flat. Money comes from the plant-seconds accumulated, limited by what the vehicles
        /// can carry.
        /// </summary>
        private double InternalCalculateMoneyEarned(FarmModel farmModel, int startTimestamp, int endTimestamp, out double finalPlants)
		{
            if (startTimestamp >= endTimestamp)
            {
                finalPlants = System.Math.Floor(farmModel.plants);
                return 0;
            }

            double secondsDiff = endTimestamp - startTimestamp;
            double initialPlants = System.Math.Floor(farmModel.plants);
            float multiplier = farmModel.GetTotalFruitsMultiplier();
            // Offline growth uses the not-playing multiplier on top of the normal per-second rate.
            double plantIncrease = farmModel.GetPlantsIncreasePerSec() * (1 + farmModel.plantsIncreasePerMinMultiplierNotPlaying);
            double invPlantIncrease = 1 / plantIncrease;
            double secDiffFloor = System.Math.Floor(secondsDiff);
            double plantIncreaseCount = System.Math.Floor(secDiffFloor * plantIncrease);
            double finalPlantsCapped = System.Math.Min(initialPlants + plantIncreaseCount, farmModel.maxPlants);
            // Growth that matters for money also stops at the plant count whose fruits fill the
            // vehicles, ceil(vehicleCapacity / multiplier).
            double finalPlantsBeforeVehicleCapacity = System.Math.Min(finalPlantsCapped, System.Math.Ceiling(farmModel.vehicleCapacity / multiplier));

            double timePartial = 0;
            double plantsPartial = finalPlantsBeforeVehicleCapacity - initialPlants;
            if (plantsPartial > 0)
            {
                // Sums the plant-seconds while growing as an arithmetic series. For example, 10
                // plants growing at 1 per second to 30 gives (10 + 30 - 1) * 20 / 2 = 390. The 20
                // seconds of growth are then removed from the remaining span.
                timePartial = (initialPlants + finalPlantsBeforeVehicleCapacity - 1) * plantsPartial / 2;
                timePartial *= invPlantIncrease;
                double secondsPartial = plantsPartial * invPlantIncrease;
                secondsDiff -= secondsPartial;
            }
            if (secondsDiff > 0)
            {
                // Whatever time remains is spent at the capped plant count.
                timePartial += finalPlantsBeforeVehicleCapacity * secondsDiff;
            }
            GameModel gameModel = _gameController.model;
            // Fruit is produced per minute per plant, so plant-seconds are divided by 60. In the
            // example above, 390 * 1 / 60 = 6.5 fruits.
            double fruitIncreasePerSecond = timePartial * multiplier / 60f;
            double fruitMoneyPerSecond = fruitIncreasePerSecond * farmModel.fruitValue;
            fruitMoneyPerSecond += fruitMoneyPerSecond * gameModel.infinitySeeds * GetInfinitySeedsBonus();
            // The reported plants use only the maxPlants cap, not the vehicle cap, so plants keep
            // growing past the point where vehicles are full.
            finalPlants = finalPlantsCapped;
            return fruitMoneyPerSecond;
		}

		/// <summary>
		/// Advances one farm by deltaTime. It pays money from the plants present at the start of
		/// the frame, grows plants, regenerates resistance, decays the tap bonus, spawns farmers,
		/// updates plant visuals and toggles the full-crop and full-vehicle warnings.
		/// </summary>
		private void UpdateFarm(FarmModel farmModel, float deltaTime, int serverTimestamp)
		{
			GameModel gameModel = _gameController.model;

            double initialPlants = System.Math.Floor(farmModel.plants);
            // Fruits per minute are computed as plants * (1 + fruitsMultiplier) *
            // fruits_per_plant, using whole plants only.
            double fruits = (initialPlants + initialPlants * farmModel.fruitsMultiplier) * farmModel.staticModel.fruits_per_plant;
            farmModel.dynamicModel.fruitsProduced = fruits;
            
            // Only as many fruits as the vehicles hold are sold. The uncapped value is still kept
            // in fruitsProduced and used for the vehicle warning.
            double fruitsCount = System.Math.Min(fruits, farmModel.vehicleCapacity);
            double fruitsSecond = fruitsCount / 60f;
            double fruitMoney = fruitsSecond * farmModel.fruitValue;
            fruitMoney += fruitMoney * gameModel.infinitySeeds * GetInfinitySeedsBonus();

            // Base earnings include the seed bonus but exclude boosters and the tap multiplier.
            // UpdateSystem reports this base value to the MONEY_SECOND quest.
            gameModel.baseMoneyEarnings += fruitMoney;

            float valueBonus = GetTemporaryValueBonus(gameModel, serverTimestamp);

            fruitMoney *= Mathf.Max(valueBonus, 1);
            fruitMoney *= farmModel.tapValueMultiplier;
            gameModel.moneyEarnings += fruitMoney;
            double earnings = fruitMoney * deltaTime;
            gameModel.AddMoney(earnings);
            
            int numFarmers = farmModel.GetNumFarmers();
			double plantsIncrease = farmModel.GetPlantsIncreasePerSec();

            double previousPlants = farmModel.plants;
            
			// Plants grow continuously and are capped at maxPlants. The quest is updated only when
			// the value actually changed.
			farmModel.plants = System.Math.Min(farmModel.plants + plantsIncrease * deltaTime, farmModel.maxPlants);

            if (farmModel.plants != previousPlants)
            {
                _gameController.SetQuestProgress(LocalQuestModel.eType.FARM_PLANTS, farmModel.plants);
            }

            // Counts down the wait that AddTestPlants sets. Resistance regenerates only after the
            // wait reaches 0, and never past maxResistance.
            farmModel.lastClickTimeLeft = System.Math.Max(farmModel.lastClickTimeLeft - deltaTime, 0);
            if (farmModel.lastClickTimeLeft <= 0)
            {
                farmModel.resistance = System.Math.Min(farmModel.resistance + farmModel.resistanceRegen * deltaTime, farmModel.maxResistance);
            }

            // With m = maxTapValueMult + 1, the multiplier decays by tap_bonus_decay * m per
            // second and never drops below 1.
            farmModel.tapValueMultiplier = System.Math.Max(farmModel.tapValueMultiplier - farmModel.staticModel.tap_bonus_decay * (farmModel.maxTapValueMult + 1) * deltaTime, 1);

            // Once the multiplier falls below m it snaps to 1 instead of decaying further.
            if (farmModel.tapValueMultiplier < farmModel.maxTapValueMult + 1)
            {
                farmModel.tapValueMultiplier = 1;
            }
            
			AddMissingFarmers(farmModel, numFarmers);

            // Fill level in tenths. For example, 45 of 100 plants gives mode 4, and a full farm
            // gives mode 10.
            int plantingMode = (int)System.Math.Floor(farmModel.plants / farmModel.maxPlants * 10);

            for (int cropIndex = 0; cropIndex < farmModel.dynamicModel.cropLevels.Count; cropIndex++)
            {
                int cropPlantingMode = farmModel.cropPlantModes[cropIndex];

                if (plantingMode > cropPlantingMode)
                {
                    MapController map = _gameController.mapController;
                    MapFarmModel mapFarmModel = map.farms[farmModel.staticModel.type_index];
                    MapCropModel mapCropModel = mapFarmModel.crops[cropIndex];
                    
                    // Rising from crop mode 2 to mode 4 fills slots 4 and 5, taking one plant
                    // object from the pool for each step.
                    for (int visibilityModeIndex = cropPlantingMode + CROP_PLANT_MODE_DELTA; visibilityModeIndex <= plantingMode - 1 + CROP_PLANT_MODE_DELTA; visibilityModeIndex++)
                    {
                        Transform parentTransform = mapCropModel.plantTransforms[visibilityModeIndex];
                        Transform plantTransform = GameObjectPool.instance.getObject(farmModel.staticModel.plant_view, true).transform;
                        plantTransform.SetParent(parentTransform);
                        plantTransform.localPosition = Vector3.zero;
                        plantTransform.localRotation = Quaternion.identity;
                        plantTransform.localScale = Vector3.one;
                    }

                    farmModel.cropPlantModes[cropIndex] = plantingMode;
                }
                else if (plantingMode < cropPlantingMode)
                {
                    MapController map = _gameController.mapController;
                    MapFarmModel mapFarmModel = map.farms[farmModel.staticModel.type_index];
                    MapCropModel mapCropModel = mapFarmModel.crops[cropIndex];
                    
                    for (int visibilityModeIndex = plantingMode + CROP_PLANT_MODE_DELTA; visibilityModeIndex <= cropPlantingMode - 1 + CROP_PLANT_MODE_DELTA; visibilityModeIndex++)
                    {
                        Transform parentTransform = mapCropModel.plantTransforms[visibilityModeIndex];
                        // Falling returns the first child of each slot back to the pool, mirroring
                        // the slots filled on the way up.
                        GameObjectPool.instance.unloadObject(parentTransform.GetChild(0).gameObject, true);
                    }

                    farmModel.cropPlantModes[cropIndex] = plantingMode;
                }
            }

            // Warnings change their transform only when the mode flips. The NONE state left by
            // ResetFarm makes the first frame always set one state.
            if (farmModel.plants >= farmModel.maxPlants)
            {
                if (farmModel.cropWarningMode != FarmModel.eWarningMode.ENABLED)
                {
                    farmModel.cropWarningMode = FarmModel.eWarningMode.ENABLED;
                    MapController map = _gameController.mapController;
                    MapFarmModel mapFarmModel = map.farms[farmModel.staticModel.type_index];
					mapFarmModel.fullCropWarningTransform.gameObject.SetActive(true);
				}
            }
            else if (farmModel.cropWarningMode != FarmModel.eWarningMode.DISABLED)
            {
                farmModel.cropWarningMode = FarmModel.eWarningMode.DISABLED;
                MapController map = _gameController.mapController;
                MapFarmModel mapFarmModel = map.farms[farmModel.staticModel.type_index];
				mapFarmModel.fullCropWarningTransform.gameObject.SetActive(false);
			}

            // Compares the uncapped fruit count to capacity, so the warning shows once production
            // reaches what the vehicles hold.
            if (fruits >= farmModel.vehicleCapacity)
            {
                if (farmModel.vehicleWarningMode != FarmModel.eWarningMode.ENABLED)
                {
                    farmModel.vehicleWarningMode = FarmModel.eWarningMode.ENABLED;
                    MapController map = _gameController.mapController;
                    MapFarmModel mapFarmModel = map.farms[farmModel.staticModel.type_index];
					mapFarmModel.fullVehicleWarningTransform.gameObject.SetActive(true);
				}
            }
            else if (farmModel.vehicleWarningMode != FarmModel.eWarningMode.DISABLED)
            {
                farmModel.vehicleWarningMode = FarmModel.eWarningMode.DISABLED;
                MapController map = _gameController.mapController;
                MapFarmModel mapFarmModel = map.farms[farmModel.staticModel.type_index];
				mapFarmModel.fullVehicleWarningTransform.gameObject.SetActive(false);
			}
        }

        /// <summary>
        /// Sums the capacity of every crop whose level is not negative, then scales the total by (1
        /// + maxPlantsMultiplier). For example, crops of 100 and 200 with a multiplier of 0.5 give
        /// 450.
        /// </summary>
        public void RefreshMaxPlants(FarmModel farmModel)
        {
            farmModel.maxPlants = 0;

            for (int i = 0; i < farmModel.dynamicModel.cropLevels.Count; i++)
            {
                int cropLevel = farmModel.dynamicModel.cropLevels[i];

                if (cropLevel >= 0)
                {
                    double maxPlantsForLevel = farmModel.GetMaxPlants(cropLevel);

                    farmModel.maxPlants += maxPlantsForLevel;
                }
            }

            farmModel.maxPlants += farmModel.maxPlants * farmModel.maxPlantsMultiplier;
        }

        /// <summary>
        /// Flooring means fractional increases only take effect once they add up to a whole point.
        /// </summary>
        private void RefreshMaxResistance(FarmModel farmModel)
        {
            farmModel.maxResistance = Mathf.FloorToInt(farmModel.staticModel.max_farmer_resistance + farmModel.maxResistanceIncrease);
        }

        /// <summary>
        /// Base regeneration spreads the whole resistance bar over the regen time, so 10 points
        /// over 20 seconds gives 0.5 per second, then scales it by (1 + resistanceRegenMultiplier).
        /// </summary>
        private void RefreshResistanceRegeneration(FarmModel farmModel)
        {
            farmModel.resistanceRegen = farmModel.staticModel.max_farmer_resistance / farmModel.staticModel.farmer_resistance_regen_time;
            farmModel.resistanceRegen += farmModel.resistanceRegen * farmModel.resistanceRegenMultiplier;
        }

        /// <summary>
        /// Fruit value follows the farm's fruit level, scaled by (1 + fruitValueMultiplier).
        /// </summary>
        private void RefreshFruitValue(FarmModel farmModel)
		{
            farmModel.fruitValue = farmModel.GetFruitValueMultiplier(farmModel.dynamicModel.level) * (1 + farmModel.fruitValueMultiplier);
        }

        /// <summary>
        /// Game-wide seed bonus, made of the configured base plus the research increase.
        /// </summary>
        private void RefreshInfinitySeedBonus()
		{
            GameModel gameModel = _gameController.model;
            gameModel.infinitySeedBonus = _gameConfig.infinity_seed_bonus + gameModel.infinitySeedBonusIncrease;
        }

        /// <summary>
        /// Same pattern as RefreshMaxPlants: it sums vehicles whose level is not negative, then
        /// scales the total by (1 + vehicleCapacityMultiplier).
        /// </summary>
        public void RefreshVehicleCapacity(FarmModel farmModel)
        {
            farmModel.vehicleCapacity = 0;

            for (int i = 0; i < farmModel.dynamicModel.vehicleLevels.Count; i++)
            {
                int vehicleLevel = farmModel.dynamicModel.vehicleLevels[i];

                if (vehicleLevel >= 0)
                {
                    double maxFruitsForLevel = farmModel.GetVehicleMaxFruits(vehicleLevel);

                    farmModel.vehicleCapacity += maxFruitsForLevel;
                }
            }

            farmModel.vehicleCapacity += farmModel.vehicleCapacity * farmModel.vehicleCapacityMultiplier;
        }

        /// <summary>
        /// Rebuilds one research type's multiplier from scratch, using this farm's researches and
        /// the game's premium researches. It stores the total minus 1 in the matching field and
        /// recomputes any stat that depends on it.
        /// </summary>
        public void RefreshResearch(FarmModel farmModel, ResearchStaticModel.eResearchType researchType)
        {
            // The two fruit-value types are combined: refreshing either one folds in both, and the
            // result is written to fruitValueMultiplier.
            bool hasMoneyMultipliersWithoutSeedImpact = researchType == ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT || researchType == ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT_IT;
            double fruitValueMoneyMultipliersWithoutSeedImpact = 1f;
            List<double> totalBonus = new List<double>();
            if (farmModel != null)
            {
                for (int i = 0; i < farmModel.researches.Count; i++)
                {
                    ResearchModel researchModel = farmModel.researches[i];

                    if ((!hasMoneyMultipliersWithoutSeedImpact && researchModel.type == researchType) ||
                        (hasMoneyMultipliersWithoutSeedImpact && (researchModel.type == ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT || researchModel.type == ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT_IT)))
                    {
                        // Pads the per-tier totals with zeros, so tier t always has slot t-1.
                        int tierIndex = researchModel.tier - 1;
                        while (totalBonus.Count <= tierIndex)
                        {
                            totalBonus.Add(0);
                        }

                        // Types ending in _IT compound as bonus_per_level raised to the level,
                        // multiplied in apart from the tier sums.
                        if (researchModel.type == ResearchStaticModel.eResearchType.MAX_TAP_VALUE_MULT_IT ||
                            researchModel.type == ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT_IT)
                        {
                            if (researchModel.level > 0)
                            {
                                double it = System.Math.Pow(researchModel.staticModel.bonus_per_level, researchModel.level);
                                fruitValueMoneyMultipliersWithoutSeedImpact *= it;
                            }
                        }
                        else
                        {
                            // Other types add level * bonus_per_level into their tier's sum.
                            double levelBonus = researchModel.level * researchModel.staticModel.bonus_per_level;

                            totalBonus[tierIndex] += levelBonus;
                        }
                    }
                }
            }

            // Tier 1's sum is added to 1. Later tiers are either added on or compounded. For
            // example, tier sums 0.5 and 0.2 give 1.7 for the additive types below, or 1.5 * 1.2 =
            // 1.8 otherwise.
            double multiplier = 1;
            if (totalBonus.Count > 0)
            {
                multiplier += totalBonus[0];

                // These four types add every tier's sum on top of the total.
                if (researchType == ResearchStaticModel.eResearchType.MAX_TAP_VALUE_INCR ||
                researchType == ResearchStaticModel.eResearchType.MAX_RESISTANCE ||
                researchType == ResearchStaticModel.eResearchType.PLANTS_INCR_PER_MIN ||
                researchType == ResearchStaticModel.eResearchType.MAX_VEHICLES)
                {
                    for (int i = 1; i < totalBonus.Count; i++)
                    {
                        multiplier += totalBonus[i];
                    }
                }
                else
                {
                    for (int i = 1; i < totalBonus.Count; i++)
                    {
                        multiplier += multiplier * totalBonus[i];
                    }
                }
            }

            GameModel gameModel = _gameController.model;

            // Premium researches are applied after the farm tiers, following the same rules: _IT
            // types compound, the four additive types add, and the rest multiply.
            for (int i = 0; i < gameModel.premiumResearches.Count; i++)
            {
                ResearchModel researchModel = gameModel.premiumResearches[i];

                if ((!hasMoneyMultipliersWithoutSeedImpact && researchModel.type == researchType) ||
                        (hasMoneyMultipliersWithoutSeedImpact && (researchModel.type == ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT || researchModel.type == ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT_IT)))
                {
                    if (researchModel.type == ResearchStaticModel.eResearchType.MAX_TAP_VALUE_MULT_IT ||
                        researchModel.type == ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT_IT)
                    {
                        if (researchModel.level > 0)
                        {
                            double it = System.Math.Pow(researchModel.staticModel.bonus_per_level, researchModel.level);
                            fruitValueMoneyMultipliersWithoutSeedImpact *= it;
                        }
                    }
                    else if (researchModel.type == ResearchStaticModel.eResearchType.MAX_TAP_VALUE_INCR ||
                        researchModel.type == ResearchStaticModel.eResearchType.MAX_RESISTANCE ||
                        researchModel.type == ResearchStaticModel.eResearchType.PLANTS_INCR_PER_MIN ||
                        researchModel.type == ResearchStaticModel.eResearchType.MAX_VEHICLES)
                    {
                        double levelBonus = researchModel.level * researchModel.staticModel.bonus_per_level;

                        multiplier += levelBonus;
                    }
                    else
                    {
                        double levelBonus = researchModel.level * researchModel.staticModel.bonus_per_level;

                        multiplier += multiplier * levelBonus;
                    }
                }
            }
            
            // The _IT product is applied last. Subtracting 1 leaves each field holding the extra
            // fraction above the base.
            multiplier *= fruitValueMoneyMultipliersWithoutSeedImpact;
            multiplier -= 1;
            
            switch (researchType)
            {
                case ResearchStaticModel.eResearchType.FRUITS_MULT:
                    farmModel.fruitsMultiplier = (float)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT:
                case ResearchStaticModel.eResearchType.FRUIT_VALUE_MULT_IT:
                    farmModel.fruitValueMultiplier = (float)multiplier;
                    RefreshFruitValue(farmModel);
                    break;
                case ResearchStaticModel.eResearchType.TAP_VALUE_MULT:
                    farmModel.tapValueMultiplierIncrease = (float)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.MAX_TAP_VALUE_INCR:
                    farmModel.maxTapValueMultiplierIncrease = (float)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.MAX_TAP_VALUE_MULT_IT:
                    farmModel.maxTapValueMult = (float)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.MAX_PLANTS_MULT:
                    farmModel.maxPlantsMultiplier = (float)multiplier;
                    RefreshMaxPlants(farmModel);
                    break;
                case ResearchStaticModel.eResearchType.RESISTANCE_REGEN_MULT:
                    farmModel.resistanceRegenMultiplier = (float)multiplier;
                    RefreshResistanceRegeneration(farmModel);
                    break;
                case ResearchStaticModel.eResearchType.MAX_RESISTANCE:
                    farmModel.maxResistanceIncrease = (float)multiplier;
                    RefreshMaxResistance(farmModel);
                    break;
                case ResearchStaticModel.eResearchType.PLANTS_INCR_PER_MIN:
                    farmModel.plantsIncreasePerMin = multiplier;
                    break;
                case ResearchStaticModel.eResearchType.VEHICLE_CAPACITY_MULT:
                    farmModel.vehicleCapacityMultiplier = (float)multiplier;
                    RefreshVehicleCapacity(farmModel);
                    break;
                case ResearchStaticModel.eResearchType.MAX_VEHICLES:
                    // Integer fields truncate, so a total of 3.0 stores 2, and 2.9 stores 1.
                    farmModel.maxVehiclesIncrease = (int)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.HOLD_TAP_PLANTS:
                    gameModel.holdPlants = (int)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.PLANTS_PER_MIN_MULT:
                    farmModel.plantsIncreasePerMinMultiplier = (float)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.VIDEO_POWER_UP_TIME_INCR:
                    gameModel.videoPowerUpTimeIncrease = (int)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.MAX_VIDEO_POWER_UP:
                    gameModel.maxVideoPowerUpTimeIncrease = (int)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.BUILDING_COST_MULT:
                    farmModel.buildingCostMultiplier = (float)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.VEHICLE_COST_MULT:
                    farmModel.vehicleCostMultiplier = (float)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.RESEARCH_COST_MULT:
                    farmModel.researchCostMultiplier = (float)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.SILO_DURATION_INCR:
                    gameModel.siloDurationIncrease = (float)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.PLANTS_PER_MIN_MULT_NOT_PLAYING:
                    farmModel.plantsIncreasePerMinMultiplierNotPlaying = (float)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.INFINITY_SEED_BONUS_INCR:
                    gameModel.infinitySeedBonusIncrease = (float)multiplier;
                    RefreshInfinitySeedBonus();
                    break;
                case ResearchStaticModel.eResearchType.INFINITY_SEED_EARNED_MULT:
                    gameModel.infinitySeedEarnedMultiplier = (float)multiplier;
                    break;
                case ResearchStaticModel.eResearchType.CROW_REWARD_BONUS_MULT:
                    gameModel.crowRewardBonusMultiplier = (float)multiplier;
                    break;
                // This type sets no field here.
                case ResearchStaticModel.eResearchType.PRO_LICENSE:
                    break;
                case ResearchStaticModel.eResearchType.MULTI_FARM_TAP:
                    // This method only ever sets multiFarmTap to true; it is never cleared here.
                    if (multiplier > 0)
                    {
                        gameModel.multiFarmTap = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the larger of the base earnings per second and a floor worth one fruit with the
        /// seed bonus. The loop assigns the floor from each farm in turn, so the floor left after
        /// it comes from the last farm in modelManager.
        /// </summary>
        public double GetMoneyEarningsWithMinimum()
        {
            GameModel gameModel = _gameController.model;
            double baseMoneyEarnings = gameModel.baseMoneyEarnings;
            double minimumCurrentMoney = 0;
            for (int i = 0; i < modelManager.models.Count; i++)
            {
                FarmModel farmModel = modelManager.models[i];
                minimumCurrentMoney = farmModel.fruitValue;
                minimumCurrentMoney += farmModel.fruitValue * gameModel.infinitySeeds * GetInfinitySeedsBonus();
            }
            baseMoneyEarnings = System.Math.Max(baseMoneyEarnings, minimumCurrentMoney);
            return baseMoneyEarnings;
        }

		/// <summary>
		/// Adds the bonuses of the active BOLT boosters, raises the sum to at least 1, then
		/// multiplies by video_power_up while that power-up runs. For example, with bolt bonuses of
		/// 2 and 4 both active, the result is 6, or 6 * video_power_up during the video power-up.
		/// </summary>
		private float GetTemporaryValueBonus(GameModel gameModel, int serverTimestamp)
		{
			float valueBonus = 0;
			int boosterEndTimestamp = gameModel.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.BOLT_2);
			if (boosterEndTimestamp > serverTimestamp)
			{
				valueBonus += _bolt2StaticModel.bonus;
			}
			
			boosterEndTimestamp = gameModel.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.BOLT_4);
			if (boosterEndTimestamp > serverTimestamp)
			{
				valueBonus += _bolt4StaticModel.bonus;
			}
			
			boosterEndTimestamp = gameModel.GetBoosterEndTimestamp(BoosterStaticModel.eBoosterId.BOLT_50);
			if (boosterEndTimestamp > serverTimestamp)
			{
				valueBonus += _bolt50StaticModel.bonus;
			}

            // With no booster active the result is 1, so the video power-up still scales from a
            // base of 1.
            valueBonus = System.Math.Max(valueBonus, 1);

            if (gameModel.finishVideoPowerUpTimestamp > serverTimestamp)
			{
				valueBonus *= _gameConfig.video_power_up;
			}

			return valueBonus;
		}
	}
}
