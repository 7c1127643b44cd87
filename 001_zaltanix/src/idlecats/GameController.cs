/*
 * Runs one idle-farm game session: Enable looks up the quest groups, map and main menu, enables
 * the injected systems, picks the better of the remote and local saves and rebuilds the GameModel
 * and every farm model from it. After that, Update ticks the farm, character, drone, music and
 * select systems each frame while isEnabled is true and isDebugPaused is false. The model region
 * keeps the current quest or challenge, turns farm, research and money state into quest progress
 * and badge unlocks, and performs prestige. The evolution, prestige and arcane sequences are
 * coroutines that clear isEnabled, block input and camera, play effects and screens, then restore
 * everything. Enable must run before the model methods, since it fills _questGroup,
 * _challengesGroup, mapController and model.
 */
using Zaltanix.Airport;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using zaltanix.input;
using zaltanix.json;
using zaltanix.kernel;
using zaltanix.ui;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Frameworks.Quests.Warehouses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using Image = UnityEngine.UI.Image;
using Random = UnityEngine.Random;
using TMPro;

namespace zaltanix.idlecats
{
    /// <summary>
    /// Unity calls Update, FixedUpdate and OnApplicationPause on this component, and each of them
    /// returns early unless Enable has set isEnabled.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        public Material greyscaleUiMaterial;
        public ReferenceLibrary referenceLibrary;
        /// <summary>
        /// In this class the five tutorial controllers are read only by IsSomeTutorialEnabled,
        /// which checks their isRunning flags.
        /// </summary>
        public IdleCatsTutorialController mainTutorial;
        public IdleCatsTutorialController discoverTutorial;
        public IdleCatsTutorialController evolveTutorial;
        public IdleCatsTutorialController prestigeTutorial;
        public IdleCatsTutorialController endPrestigeTutorial;

        /// <summary>
        /// Both farmSystem and _farmSystem are filled by injection with a FarmSystem. The public
        /// one is exposed to callers, and the prestige sequence casts _farmSystem to AirportSystem.
        /// </summary>
        [Inject] public FarmSystem farmSystem { get; private set; }

        [Inject] private CharacterSystem _characterSystem;
        [Inject] private RestartManager _restartManager;
        /// <summary>
        /// The "localplayer" id selects the local player's bindings. gameDynamicModel supplies the
        /// premium research levels that LoadSaveModel and RefreshPremiumResearches copy into the
        /// model.
        /// </summary>
        [Inject(Id = "localplayer")] public GameDynamicModel gameDynamicModel { get; private set; }
        [Inject] public GameStaticModel gameStaticModel { get; private set; }
        [Inject] private MapSystem _mapSystem;
        [Inject] private SelectSystem _selectSystem;
        [Inject] private SaveSystem _saveSystem;
        [Inject(Id = "localplayer")] public UserModel userModel { get; private set; }
        [Inject] public JsonSystem jsonSystem { get; private set; }

        [Inject] private ServerTimeController _serverTimeController;
        [Inject] private MenuProvider _menuProvider;
        [Inject] private FilteredInputModule _inputModule;
        [Inject] private DroneSystem _droneSystem;
        [Inject] private MusicSystem _musicSystem;
        [Inject] private QuestsGroupsWarehouse _questsGroupsWarehouse;
        [Inject] private FarmSystem _farmSystem;
        [Inject] private BadgesDispatcher _badgesDispatcher;

        /// <summary>
        /// Gates Update and OnApplicationPause. Each loading sequence sets it false while it plays
        /// and true again when it ends, so the systems stop ticking during the animation.
        /// </summary>
        public bool isEnabled { get; private set; }
        /// <summary>
        /// Only Update checks this flag, so a debug pause still lets resume-time offline money be
        /// added. Enable resets it to false.
        /// </summary>
        public bool isDebugPaused { get; set; }
        public MapController mapController { get; private set; }

        /// <summary>
        /// Each coroutine handle is kept so that its Stop method can cancel a running sequence
        /// before a new one starts, and so Disable can cancel the evolution and prestige sequences.
        /// </summary>
        private Coroutine _doShowEvolutionLoadingCoroutine;
        private Coroutine _doShowPrestigeLoadingCoroutine;
        private Coroutine _doShowArcaneLoadingCoroutine;
        /// <summary>
        /// Holds the pooled arrow transforms created by ShowTutorialArrow so HideTutorialArrows can
        /// return them to the pool. Disable empties the list.
        /// </summary>
        private List<Transform> _tutorialArrows = new List<Transform>();
        private MainMenu _mainMenu;
        /// <summary>
        /// Both quest groups are looked up by name in Enable and cleared in Disable. SetNewQuest,
        /// SetNewChallenge and ResetQuestProgress read them without null checks.
        /// </summary>
        private QuestGroup _questGroup;
        private QuestGroup _challengesGroup;

        /// <summary>
        /// The order matters here. The quest groups and _mainMenu must be set before LoadSaveModel,
        /// because loading calls SetNewQuest, SetNewChallenge and SetQuestProgress, which read
        /// them. farmSystem must be enabled before loading adds farm models to it.
        /// </summary>
        public void Enable()
        {
            isEnabled = true;
            isDebugPaused = false;
            
            _questGroup = _questsGroupsWarehouse.Find("DEFAULT_QUEST");
            _challengesGroup = _questsGroupsWarehouse.Find("CHALLENGES");
            // Finds the scene object by name, so a MapController object must exist in the loaded
            // scene when Enable runs.
            mapController = GameObject.Find("MapController").GetComponent<MapController>();
            mapController.cameraMovementController.UICamera = DoozyUI.UIManager.GetUICamera;
            _mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
            farmSystem.Enable();
            _droneSystem.Enable();
            _musicSystem.Enable();

            // The save system's lastSaveModel is treated as the remote save and LoadLocalSave as
            // the local one. IsRemoteSaveBetter handles either being null, and LoadSaveModel then
            // rebuilds the model from the chosen save.
            var remoteSaveModel = _saveSystem.lastSaveModel;
            var localSaveModel = _saveSystem.LoadLocalSave();
            var remoteSaveBetter = IsRemoteSaveBetter(remoteSaveModel, localSaveModel);
            if (remoteSaveBetter)
            {
                LoadSaveModel(remoteSaveModel);
            }
            else
            {
                LoadSaveModel(localSaveModel);
            }

            // These calls run after LoadSaveModel, so the character system, the map refresh and
            // the select system start with the farm models that loading added.
            _characterSystem.Enable();
            _mapSystem.RefreshMap();
            _selectSystem.Enable();
            _saveSystem.gameController = this;
            _saveSystem.farmSystem = farmSystem;

            _farmSystem.UpdateTutorialStatus();

            // The NewClientsController singleton is refreshed with the loaded farms, which
            // includes the landing-area cars that need this controller.
            NewClientsController.instance.RefreshUnderground(_farmSystem);
            NewClientsController.instance.RefreshLandingAreasCars(_farmSystem, this);
        }

        /// <summary>
        /// Only clears isEnabled, so Update and resume handling stop. Unlike Disable, it keeps
        /// every system enabled and all references and model state intact.
        /// </summary>
        public void Stop()
        {
            isEnabled = false;
        }

        /// <summary>
        /// Tears down what Enable set up. It stops the crop target effect, drops the map, menu and
        /// quest-group references, releases input, clears the arrow list, disables the select and
        /// farm systems and cancels the evolution and prestige coroutines.
        /// </summary>
        public void Disable()
        {
            // mapController is null if Enable never ran or Disable already ran, so the effect
            // calls are guarded.
            if (mapController != null)
            {
                mapController.targetCropFx.Stop();
                mapController.targetCropFx.Clear();
            }

            mapController = null;
            _mainMenu = null;

            isEnabled = false;
            _questGroup = null;
            _challengesGroup = null;
            _inputModule.clickableObject = null;
            _tutorialArrows.Clear();

            _selectSystem.Disable();
            _farmSystem.Disable();
            StopShowEvolutionLoading();
            StopShowPrestigeLoading();
        }

        private void Update()
        {
            if (!isEnabled || isDebugPaused)
            {
                return;
            }

            // Delta time is read once, so every system advances by the same step in this frame, in
            // the fixed order farm, character, drone, music, select.
            var deltaTime = Time.deltaTime;

            farmSystem.UpdateSystem(deltaTime);
            _characterSystem.UpdateSystem(deltaTime);
            _droneSystem.UpdateSystem(deltaTime);
            _musicSystem.UpdateSystem(deltaTime);
            _selectSystem.UpdateSystem(deltaTime);
        }

        private void FixedUpdate()
        {
            if (!isEnabled)
            {
                return;
            }
        }

        /// <summary>
        /// Runs only on resume (paused is false). The offline span goes from the loaded model's
        /// timestamp to the current server timestamp, and the money for it is added by the
        /// coroutine below.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (!isEnabled)
            {
                return;
            }

            if (!paused)
            {
                var serverTimestamp = _serverTimeController.GetServerTimestamp();
                var saveTimestamp = model.timestamp;
                StartCoroutine(WaitAndAddMoney(saveTimestamp, serverTimestamp));
            }
        }

        /// <summary>
        /// Waits 0.1 seconds and then checks the restart manager; if it reports a restart by then,
        /// nothing is added. Otherwise the farm system computes the silo earnings for the span
        /// between the two timestamps and adds them to the model.
        /// </summary>
        private IEnumerator WaitAndAddMoney(int saveTimestamp, int serverTimestamp)
        {
            yield return new WaitForSeconds(0.1f);

            if (_restartManager.didRestart)
            {
                yield break;
            }

            var moneyEarned = farmSystem.CalculateSilosMoneyEarned(saveTimestamp, serverTimestamp);

            model.AddMoney(moneyEarned);
        }


        #region Model

        /// <summary>
        /// Replaced with a new GameModel by each LoadSaveModel call, so holders of an older
        /// reference do not see later loads.
        /// </summary>
        public GameModel model { get; private set; }

        /// <summary>
        /// Sets the current quest to the first id in the default group's quest list, for example Q7
        /// when the list is [Q7, Q9]. This happens only if the group reports active quests and the
        /// list is non-empty. Quest and challenge exclude each other: picking a quest clears the
        /// challenge, and having no quest falls through to SetNewChallenge.
        /// </summary>
        public void SetNewQuest()
        {
            if (_questGroup.ActiveQuests > 0 && _questGroup.Data.quests != null && _questGroup.Data.quests.Length > 0)
            {
                var questId = _questGroup.Data.quests[0];
                var quest = _questGroup.Quests[questId];
                model.currentQuest = quest;

                var localQuestModel = new LocalQuestModel();
                model.currentLocalQuest = localQuestModel;
                localQuestModel.id = quest.Id;
                localQuestModel.templateId = quest.Template.id;
                // serializedType keeps the raw goal_parameter string. LoadSaveModel re-derives
                // type from it when a saved quest is restored.
                localQuestModel.serializedType = quest.Template.goal_parameter[0];
                localQuestModel.type = localQuestModel.serializedType.ToEnum(LocalQuestModel.eType.FARM_PLANTS);
                // Recomputes progress at once, so a quest whose goal the current farm state
                // already meets shows that progress right away.
                RefreshQuestProgress();

                model.currentChallenge = null;
                model.currentLocalChallenge = null;
            }
            else
            {
                model.currentLocalQuest = null;
                model.currentQuest = null;
                SetNewChallenge();
            }
        }

        /// <summary>
        /// Scans the challenge quests in list order and takes the first one that qualifies.
        /// Challenges whose group_id already has an entry in currentLocalChallenges are skipped. If
        /// none qualifies, both challenge fields are cleared.
        /// </summary>
        public void SetNewChallenge()
        {
            for (var i = 0; i < _challengesGroup.Data.quests.Length; i++)
            {
                var questId = _challengesGroup.Data.quests[i];
                var quest = _challengesGroup.Quests[questId];
                var questStaticModel = quest.Template;
                if (model.currentLocalChallenges.ContainsKey(questStaticModel.group_id))
                {
                    continue;
                }

                var conditionsAreMet = true;
                // local_goal_values is read in pairs: the even entry j is the exact level required
                // of farm j/2, and odd entries are ignored here. For example, [3, x, 1, y] needs
                // farm 0 at level 3 and farm 1 at level 1. A missing farm or any other level fails
                // the challenge, and an empty array qualifies at once.
                for (var j = 0; j < questStaticModel.local_goal_values.Length; j += 2)
                {
                    var farmIndex = j / 2;
                    var level = (int) questStaticModel.local_goal_values[j];
                    var farmModel = _farmSystem.GetModel(farmIndex);
                    if (farmModel == null || farmModel.dynamicModel.level != level)
                    {
                        conditionsAreMet = false;
                        break;
                    }
                }

                if (conditionsAreMet)
                {
                    model.currentChallenge = quest;

                    var localQuestModel = new LocalQuestModel();
                    model.currentLocalChallenge = localQuestModel;
                    localQuestModel.id = quest.Id;
                    localQuestModel.serializedType = quest.Template.goal_parameter[0];
                    localQuestModel.type = localQuestModel.serializedType.ToEnum(LocalQuestModel.eType.FARM_PLANTS);
                    localQuestModel.tier = quest.Template.group_tier;
                    return;
                }
            }

            model.currentChallenge = null;
            model.currentLocalChallenge = null;
        }

        /// <summary>
        /// Builds a new GameModel from the save. It copies the scalar fields, adds one
        /// ResearchModel per premium research, adds one FarmModel per saved farm, restores or
        /// replaces the quest and then refreshes every achievement type.
        /// </summary>
        private void LoadSaveModel(SaveModel saveModel)
        {
            model = new GameModel();
            model.currentMoney = saveModel.money;
            model.silos = new SilosModel();
            model.silos.silos = saveModel.silos;
            model.infinitySeeds = saveModel.infinitySeeds;
            model.totalMoneyEarned = saveModel.totalMoneyEarned;
            model.finishVideoPowerUpTimestamp = saveModel.finishVideoPowerUpTimestamp;
            model.videoPrizeToCollect = saveModel.videoPrizeToCollect;
            model.timestamp = saveModel.timestamp;
            model.tutorialProgress = saveModel.tutorialProgress;
            model.currentLocalQuest = saveModel.currentQuest;
            model.boosterEndTimestamps = saveModel.boosterEndTimestamps;
            model.currentLocalChallenges = saveModel.currentLocalChallenges;

            // Premium research levels come from gameDynamicModel, not from the save. An id missing
            // there gets a new dynamic model holding only its templateId, which is not added back
            // to gameDynamicModel.
            foreach (var id in gameStaticModel.PremiumResearches)
            {
                var staticModel = gameStaticModel.GetPremiumResearch(id);

                ResearchDynamicModel dynamicModel;
                if (gameDynamicModel.premiumResearches.ContainsKey(staticModel.id))
                {
                    dynamicModel = gameDynamicModel.premiumResearches[staticModel.id];
                }
                else
                {
                    dynamicModel = new ResearchDynamicModel();
                    dynamicModel.templateId = staticModel.id;
                }
                var researchModel = new ResearchModel(dynamicModel, staticModel);
                model.premiumResearches.Add(researchModel);
            }

            // A saved farm's position is its type index: saveModel.farms[1] is paired with
            // GetFarmByTypeIndex(1). The save array must therefore list farms in static type
            // order, with no gaps.
            for (int i = 0; i < saveModel.farms.Length; i++)
            {
                SaveFarmModel saveFarmModel = saveModel.farms[i];

                FarmDynamicModel farmDynamicModel = new FarmDynamicModel();
                farmDynamicModel.id = i;
                farmDynamicModel.level = saveFarmModel.level;
                farmDynamicModel.plants = saveFarmModel.plants;
                for (int j = 0; j < saveFarmModel.cropLevels.Length; j++)
                {
                    int cropLevel = saveFarmModel.cropLevels[j];
                    farmDynamicModel.cropLevels.Add(cropLevel);
                }
                for (int j = 0; j < saveFarmModel.vehicleLevels.Length; j++)
                {
                    var vehicleLevel = saveFarmModel.vehicleLevels[j];
                    farmDynamicModel.vehicleLevels.Add(vehicleLevel);
                }

                FarmStaticModel farmStaticModel = gameStaticModel.GetFarmByTypeIndex(i);
                farmDynamicModel.templateId = farmStaticModel.id;
                FarmModel farmModel = new FarmModel(farmDynamicModel, farmStaticModel);
                farmModel.fruitLevelDiscovered = saveFarmModel.fruitLevelDiscovered;
                // cropPlantModes gets one entry of -2 per saved crop level, so it has the same
                // length as cropLevels.
                for (int j = 0; j < saveFarmModel.cropLevels.Length; j++)
                {
                    farmModel.cropPlantModes.Add(-2);
                }

                // Every static research gets a model on every farm, so each farm's research list
                // has one entry per id in gameStaticModel.Researches. When researchLevels is null
                // or lacks the id, the level stays at the default of the new ResearchDynamicModel.
                foreach (var id in gameStaticModel.Researches)
                {
                    ResearchStaticModel researchStaticModel = gameStaticModel.GetResearch(id);

                    ResearchDynamicModel researchDynamicModel = new ResearchDynamicModel();
                    researchDynamicModel.templateId = researchStaticModel.id;

                    // for new researches
                    if (saveFarmModel.researchLevels != null && saveFarmModel.researchLevels.ContainsKey(researchStaticModel.id))
                    {
                        researchDynamicModel.level = saveFarmModel.researchLevels[researchStaticModel.id];
                    }

                    ResearchModel researchModel = new ResearchModel(researchDynamicModel, researchStaticModel);
                    farmModel.researches.Add(researchModel);
                }

                // Resistance is not read from the save. It is set to maxResistance after the model
                // is added, so every load starts with full resistance.
                farmSystem.AddModel(farmModel);
                farmModel.resistance = farmModel.maxResistance;
            }

            // quests
            if (model.currentLocalQuest == null)
            {
                SetNewQuest();
            }
            else if (_questGroup != null)
            {
                // The saved quest is kept only if the group still lists its id and the lookup
                // returns a quest. Its type is re-derived from serializedType and its progress
                // recomputed; every other path picks a new quest.
                if (_questGroup.Data.quests != null && Array.Exists(_questGroup.Data.quests, element => element == model.currentLocalQuest.id))
                {
                    var quest = _questGroup.Quests[model.currentLocalQuest.id];
                    if (quest != null)
                    {
                        model.currentQuest = quest;
                        model.currentLocalQuest.type = model.currentLocalQuest.serializedType.ToEnum(LocalQuestModel.eType.FARM_PLANTS);
                        RefreshQuestProgress();
                    }
                    else
                    {
                        SetNewQuest();
                    }
                }
                else
                {
                    SetNewQuest();
                }
            }
            else
            {
                SetNewQuest();
            }

            // Casts each integer from 0 to 17 to eType and refreshes the achievements for it.
            // Values that have no case in RefreshAchievementProgress do nothing.
            for (int localQuestTypeId = 0; localQuestTypeId < 18; localQuestTypeId++)
            {
                var questType = (LocalQuestModel.eType) localQuestTypeId;
                RefreshAchievementProgress(questType);
            }
        }

        /// <summary>
        /// Copies levels from gameDynamicModel into the matching premium research models. Entries
        /// without a dynamic counterpart keep their current level.
        /// </summary>
        public void RefreshPremiumResearches()
        {
            foreach (var premiumResearch in model.premiumResearches)
            {
                if (gameDynamicModel.premiumResearches.ContainsKey(premiumResearch.templateId))
                {
                    premiumResearch.level = gameDynamicModel.premiumResearches[premiumResearch.templateId].level;
                }
            }
        }

        /// <summary>
        /// Adds the bonus duration from now if the power-up has run out, or extends the current end
        /// time otherwise, and then caps the result at now plus the max duration. Example: duration
        /// 300, max 900, now 1000, end 1800 gives 2100, which is capped to 1900.
        /// </summary>
        public void AddVideoPowerUp()
        {
            var gameConfig = gameStaticModel.GetGameConfig();
            var currentTimestamp = _serverTimeController.GetServerTimestamp();
            if (model.finishVideoPowerUpTimestamp < currentTimestamp)
            {
                model.finishVideoPowerUpTimestamp = currentTimestamp + GetVideoBonusDuration();
            }
            else
            {
                model.finishVideoPowerUpTimestamp += GetVideoBonusDuration();
            }

            if (model.finishVideoPowerUpTimestamp > currentTimestamp + GetMaxVideoPowerUpDuration())
            {
                model.finishVideoPowerUpTimestamp = currentTimestamp + GetMaxVideoPowerUpDuration();
            }
        }

        /// <summary>
        /// Returns the config base plus the model's increase. For example, a base of 300 and an
        /// increase of 60 give 360 seconds per video.
        /// </summary>
        public int GetVideoBonusDuration()
        {
            var gameConfig = gameStaticModel.GetGameConfig();
            return gameConfig.video_power_up_duration + model.videoPowerUpTimeIncrease;
        }

        public int GetMaxVideoPowerUpDuration()
        {
            var gameConfig = gameStaticModel.GetGameConfig();
            return gameConfig.max_video_power_up_duration + model.maxVideoPowerUpTimeIncrease;
        }

        /// <summary>
        /// Per-silo duration is the config value plus the model's increase, returned as a float.
        /// </summary>
        public float GetSiloDuration()
        {
            var gameConfig = gameStaticModel.GetGameConfig();
            return gameConfig.silo_duration + model.siloDurationIncrease;
        }

        /// <summary>
        /// Multiplies the per-silo duration by the silo count. Example: 3600 × 3 silos = 10800, and
        /// after prestige resets silos to 1 this equals GetSiloDuration.
        /// </summary>
        public float GetTotalSilosDuration()
        {
            return GetSiloDuration() * model.silos.silos;
        }

        /// <summary>
        /// Cancels any evolution sequence still running before starting a new one, so two sequences
        /// never fight over the camera, input and isEnabled.
        /// </summary>
        public void ShowEvolutionLoading(FarmModel farmModel)
        {
            StopShowEvolutionLoading();
            _doShowEvolutionLoadingCoroutine = StartCoroutine(DoShowEvolutionLoading(farmModel));
        }

        private void StopShowEvolutionLoading()
        {
            if (_doShowEvolutionLoadingCoroutine != null)
            {
                StopCoroutine(_doShowEvolutionLoadingCoroutine);
                _doShowEvolutionLoadingCoroutine = null;
            }
        }

        /// <summary>
        /// Timeline: the camera moves to the farm's laboratory for 0.5 s, a charge effect and slow
        /// zoom play for 4 s, an explosion plays for 1.2 s, then the loading screen shows. After
        /// 0.5 s the map farm and plant bar are rebuilt, and after 2.5 s more control is restored,
        /// about 8.7 s in all. UI sound is unmuted at the end only if it was unmuted at the start.
        /// </summary>
        private IEnumerator DoShowEvolutionLoading(FarmModel farmModel)
        {
            var shouldUnmuteMusic = !_musicSystem.IsMute(AudioSystem.ECategory.UI);
            _musicSystem.Mute(AudioSystem.ECategory.UI);

            // isEnabled, the input module's clickableObject and the select filter are changed
            // together here and restored together at the end. If Disable stops the coroutine
            // first, that restore is skipped, though Disable itself resets isEnabled and
            // clickableObject.
            isEnabled = false;
            _inputModule.clickableObject = "dsgagdfsgdfsgdfsgdfsgdfsg";
            _selectSystem.Filter(SelectController.eType.INVALID);


            // Map farms and plant bar widgets are indexed by the farm's static type_index.
            var mapFarmModel = mapController.farms[farmModel.staticModel.type_index];
            var laboratoryTransform = mapFarmModel.laboratoryTransform;

            var cameraMovementController = mapController.cameraMovementController;
            // The camera controller's OnDisable and OnEnable are called directly around the
            // sequence, while MoveTween and ZoomTween still drive the camera.
            cameraMovementController.OnDisable();
            cameraMovementController.MoveTween(laboratoryTransform.position, 0.5f);
            var cameraZoomController = cameraMovementController.cameraZoom;
            cameraZoomController.ApplyZoom(1f);
            yield return new WaitForSeconds(0.5f);

            cameraZoomController.ZoomTween(0.9f, 4f);
            var fx = GameObjectPool.instance.getObject("FX_ChargeEvolution").GetComponent<PooledParticle>();
            fx.SetParentTransform(laboratoryTransform);
            fx.effect.Play();

            _musicSystem.PlayUISound("ui_evolution_animation", string.Empty);
            
            yield return new WaitForSeconds(4f);
            fx.effect.Stop();
            fx = GameObjectPool.instance.getObject("FX_EvolutionFarmExplosion").GetComponent<PooledParticle>();
            fx.SetParentTransform(laboratoryTransform);
            fx.effect.Play();
            yield return new WaitForSeconds(1.2f);
            
            var evolutionLoadingScreen = _menuProvider.GetMenuNow<EvolutionLoadingScreen>("EvolutionLoadingScreen");
            evolutionLoadingScreen.SetFarmModel(farmModel);
            evolutionLoadingScreen.Show();
            
            _musicSystem.PlayUISound("ui_evolution_completed_jingle", string.Empty);
            yield return new WaitForSeconds(0.5f);

            // Clearing before refreshing rebuilds the farm's map objects from its current model,
            // which has changed level by this point.
            _mapSystem.ClearMapFarm(farmModel);
            _mapSystem.RefreshMapFarm(farmModel);
            var mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
            var plantBarWidget = mainMenu.plantBarWidgets[farmModel.staticModel.type_index];
            plantBarWidget.SetFarmModel(farmModel);
            
            yield return new WaitForSeconds(2.5f);

            _selectSystem.Unfilter();
            isEnabled = true;
            _inputModule.clickableObject = null;

            cameraMovementController.OnEnable();

            evolutionLoadingScreen.Hide();

            if (shouldUnmuteMusic)
            {
                _musicSystem.Unmute(AudioSystem.ECategory.UI);
            }
        }

        /// <summary>
        /// Adds the earned seeds and resets the run: lifetime money goes to 0, every farm to level
        /// 0 and is reset, and silos go back to 1. The new seed total is written to quest progress
        /// before ResetQuestProgress, which leaves INFINITY_SEEDS progress untouched. The game is
        /// saved before the animation starts, and the old total is passed so the screen can count
        /// up from it.
        /// </summary>
        public void DoPrestige(double infinitySeedsEarned, bool isNewFarm)
        {
            var oldInfinitySeeds = model.infinitySeeds;
            model.infinitySeeds += infinitySeedsEarned;
            model.totalMoneyEarned = 0;

            for (int i = 0; i < farmSystem.modelManager.models.Count; i++)
            {
                FarmModel farmModel = farmSystem.modelManager.models[i];
                farmModel.dynamicModel.level = 0;
                farmSystem.ResetFarm(farmModel);
            }

            model.silos.silos = 1;

            SetQuestProgress(LocalQuestModel.eType.INFINITY_SEEDS, model.infinitySeeds);
            ResetQuestProgress();
            // The earned amount is truncated to int for the badge increment, so 12.7 seeds count
            // as 12.
            _badgesDispatcher.IncrementAchievement("INFINITY_SEEDS", (int) infinitySeedsEarned, 50);

            // With every farm now at level 0, a challenge whose goals require level 0 farms can
            // qualify when there is no current quest.
            if (model.currentQuest == null)
            {
                SetNewChallenge();
            }

            _saveSystem.Save();

            ShowPrestigeLoading(infinitySeedsEarned, oldInfinitySeeds, isNewFarm);
        }

        /// <summary>
        /// Does nothing when there is no quest or its goal is already reached. For run-scoped types
        /// it stores the best progress so far, zeroes progress and recomputes it from the reset
        /// state. For example, progress 40, goal 100 and highest 25 become highest 40, progress 0,
        /// and then whatever RefreshQuestProgress finds. All other types keep their progress.
        /// </summary>
        public void ResetQuestProgress()
        {
            var localQuestModel = model.currentLocalQuest;
            if (localQuestModel == null)
            {
                return;
            }

            var quest = _questGroup.Quests[localQuestModel.id];
            var questStaticModel = quest.Template;
            if (localQuestModel.progressValue >= questStaticModel.local_goal_values[0])
            {
                return;
            }

            switch (localQuestModel.type)
            {
                case LocalQuestModel.eType.FARM_PLANTS:
                case LocalQuestModel.eType.MONEY_SECOND:
                case LocalQuestModel.eType.TOMATO_EVOLUTION:
                case LocalQuestModel.eType.TRANSPORT_CAPACITY:
                case LocalQuestModel.eType.FARM_TIER:
                case LocalQuestModel.eType.LIFETIME_MONEY:
                case LocalQuestModel.eType.BANANA_EVOLUTION:
                case LocalQuestModel.eType.CASH_MONEY:
                    // Zeroing before the refresh is needed because SetQuestProgress only ever
                    // raises progress, so a lower recomputed value would otherwise be ignored.
                    localQuestModel.highestProgressValue = Math.Max(localQuestModel.highestProgressValue, localQuestModel.progressValue);
                    localQuestModel.progressValue = 0;
                    RefreshQuestProgress();
                    break;
                case LocalQuestModel.eType.RESEARCH_AMOUNT:
                case LocalQuestModel.eType.EPIC_AMOUNT:
                case LocalQuestModel.eType.UNLOCK_BANANA_FARM:
                case LocalQuestModel.eType.INFINITY_SEEDS:
                
                    break;
            }
        }

        /// <summary>
        /// Same cancel-then-start pattern as the evolution sequence, with its own coroutine handle.
        /// </summary>
        private void ShowPrestigeLoading(double infinitySeedsEarned, double oldInfinitySeeds, bool isNewFarm)
        {
            StopShowPrestigeLoading();
            _doShowPrestigeLoadingCoroutine = StartCoroutine(DoShowPrestigeLoading(infinitySeedsEarned, oldInfinitySeeds, isNewFarm));
        }

        private void StopShowPrestigeLoading()
        {
            if (_doShowPrestigeLoadingCoroutine != null)
            {
                StopCoroutine(_doShowPrestigeLoadingCoroutine);
                _doShowPrestigeLoadingCoroutine = null;
            }
        }

        /// <summary>
        /// Shows the prestige screen for 5 s, then counts the earned seeds into the total over 1 s
        /// while it rebuilds map farms, plant bars, landing areas and silos from the reset models.
        /// It waits 2.5 s more and then restores control, camera and UI sound.
        /// </summary>
        private IEnumerator DoShowPrestigeLoading(double infinitySeedsEarned, double oldInfinitySeeds, bool isNewFarm)
        {
            var shouldUnmuteMusic = !_musicSystem.IsMute(AudioSystem.ECategory.UI);
            _musicSystem.Mute(AudioSystem.ECategory.UI);
            _musicSystem.PlayUISound("ui_prestige_animation", string.Empty);

            isEnabled = false;
            _inputModule.clickableObject = "dsgagdfsgdfsgdfsgdfsgdfsg";
            _selectSystem.Filter(SelectController.eType.INVALID);


            var cameraMovementController = mapController.cameraMovementController;
            cameraMovementController.OnDisable();

            var prestigeLoadingScreen = _menuProvider.GetMenuNow<PrestigeLoadingScreen>("PrestigeLoadingScreen");
            prestigeLoadingScreen.SetTotalSeeds(oldInfinitySeeds);
            prestigeLoadingScreen.SetSeedsEarned(infinitySeedsEarned);
            prestigeLoadingScreen.Show();
            prestigeLoadingScreen.ShowUiCanvasGroup();

            yield return new WaitForSeconds(5f);

            double animInfinitySeedsEarned = 0;
            // The DOTween value goes from 0 to infinitySeedsEarned over 1 second, and each step
            // moves that amount from the earned display to the total. Example: old 100 and earned
            // 40 show 120 and 20 halfway, then 140 and 0 at the end.
            DOTween.To(() => animInfinitySeedsEarned, x =>
            {
                animInfinitySeedsEarned = x;
                prestigeLoadingScreen.SetTotalSeeds(oldInfinitySeeds + animInfinitySeedsEarned);
                prestigeLoadingScreen.SetSeedsEarned(infinitySeedsEarned - animInfinitySeedsEarned);
            }, infinitySeedsEarned, 1);
            
            _musicSystem.PlayUISound("ui_prestige_sum", string.Empty);
            
            NewClientsController.instance.ClearAll();

            // refresh models
            var mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
            // Here widgets are indexed by list position, which matches type_index when farms are
            // added in type order, as LoadSaveModel adds them.
            for (int i = 0; i < farmSystem.modelManager.models.Count; i++)
            {
                FarmModel farmModel = farmSystem.modelManager.models[i];
                _mapSystem.ClearMapFarm(farmModel);
                _mapSystem.RefreshMapFarm(farmModel);
                PlantBarWidget plantBarWidget = mainMenu.plantBarWidgets[i];
                plantBarWidget.SetFarmModel(farmModel);
            }
            
            // This assumes the injected farm system is an AirportSystem, since the result of the
            // cast is used without a check.
            AirportSystem airportSystem = _farmSystem as AirportSystem;
            airportSystem.LandingAreas.Refresh();

            _mapSystem.ClearMapSilos();
            

            // The last farm in the model list is taken as the new farm. A build warning is shown
            // for the next type index only if the static model has one. For example, a new farm at
            // type_index 1 with 4 farms warns for 2, while type_index 3 shows no warning.
            if (isNewFarm)
            {
                var newFarmModel = farmSystem.modelManager.models[farmSystem.modelManager.models.Count - 1];
                _mapSystem.RefreshMapRoads(newFarmModel);
                if (newFarmModel.staticModel.type_index + 1 < gameStaticModel.farms.Count)
                {
                    _mapSystem.ShowBuildFarmWarning(newFarmModel.staticModel.type_index + 1);
                }
                mainMenu.RefreshPlantBarWidgets();
            }

            yield return new WaitForSeconds(2.5f);

            _selectSystem.Unfilter();
            isEnabled = true;
            _inputModule.clickableObject = null;

            cameraMovementController.OnEnable();

            prestigeLoadingScreen.Hide();
            
            if (shouldUnmuteMusic)
            {
                _musicSystem.Unmute(AudioSystem.ECategory.UI);
            }
        }

        /// <summary>
        /// Only plays the arcane reward sequence. Neither seed value is changed on the model here,
        /// so callers pass both the old total and the earned amount.
        /// </summary>
        public void ShowArcaneLoading(double arcaneSeedsEarned, double oldArcaneSeeds)
        {
            StopShowArcaneLoading();
            _doShowArcaneLoadingCoroutine = StartCoroutine(DoShowArcaneLoading(arcaneSeedsEarned, oldArcaneSeeds));
        }

        private void StopShowArcaneLoading()
        {
            if (_doShowArcaneLoadingCoroutine != null)
            {
                StopCoroutine(_doShowArcaneLoadingCoroutine);
                _doShowArcaneLoadingCoroutine = null;
            }
        }

        /// <summary>
        /// Timeline: the galaxy effect and screen start, then a golden hole effect after 1 s, the
        /// seed effect after another 1 s, and a 6 s hold. The end effect and UI group follow, then
        /// the 1 s count-up after 1 s, then the total effect after 1 s more, and control returns 1
        /// s later, about 11 s in all. These effects come from WidgetPool as UI particles, not from
        /// GameObjectPool.
        /// </summary>
        private IEnumerator DoShowArcaneLoading(double arcaneSeedsEarned, double oldArcaneSeeds)
        {
            var shouldUnmuteMusic = !_musicSystem.IsMute(AudioSystem.ECategory.UI);
            _musicSystem.Mute(AudioSystem.ECategory.UI);
            _musicSystem.PlayUISound("ui_arcane_animation", string.Empty);

            isEnabled = false;
            _inputModule.clickableObject = "dsgagdfsgdfsgdfsgdfsgdfsg";
            _selectSystem.Filter(SelectController.eType.INVALID);


            var cameraMovementController = mapController.cameraMovementController;
            cameraMovementController.OnDisable();

            var galaxyFx = WidgetPool.instance.getObject("FX_Galaxy").GetComponent<UIPooledParticle>();
            galaxyFx.effect.Play();

            var arcaneLoadingScreen = _menuProvider.GetMenuNow<ArcaneLoadingScreen>("ArcaneLoadingScreen");
            arcaneLoadingScreen.SetTotalSeeds(oldArcaneSeeds);
            arcaneLoadingScreen.SetSeedsEarned(arcaneSeedsEarned);
            arcaneLoadingScreen.Show();

            yield return new WaitForSeconds(1f);

            var fx1 = WidgetPool.instance.getObject("FX_GoldenHole").GetComponent<UIPooledParticle>();
            fx1.effect.Play();
            yield return new WaitForSeconds(1f);
            
            var fx2 = WidgetPool.instance.getObject("FX_ArcaneSeed").GetComponent<UIPooledParticle>();
            fx2.effect.Play();
            yield return new WaitForSeconds(6f);
            
            fx1.effect.Stop();
            fx1.effect.Clear();
            fx2.effect.Stop();
            
            var fx = WidgetPool.instance.getObject("FX_ArcaneEnd").GetComponent<UIPooledParticle>();
            fx.effect.Play();
            
            arcaneLoadingScreen.ShowUiCanvasGroup();
            yield return new WaitForSeconds(1f);

            var mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");

            double animArcaneSeedsEarned = 0;
            // Same count-up as prestige: the total display rises by exactly what the earned
            // display loses, ending at old plus earned and 0.
            DOTween.To(() => animArcaneSeedsEarned, x =>
            {
                animArcaneSeedsEarned = x;
                arcaneLoadingScreen.SetTotalSeeds(oldArcaneSeeds + animArcaneSeedsEarned);
                arcaneLoadingScreen.SetSeedsEarned(arcaneSeedsEarned - animArcaneSeedsEarned);
            }, arcaneSeedsEarned, 1);
            
            _musicSystem.PlayUISound("ui_prestige_sum", string.Empty);
            yield return new WaitForSeconds(1f);
            
            fx = WidgetPool.instance.getObject("FX_TotalInfinity").GetComponent<UIPooledParticle>();
            fx.effect.Play();
            yield return new WaitForSeconds(1f);
            
            galaxyFx.effect.Stop();

            _selectSystem.Unfilter();
            isEnabled = true;
            _inputModule.clickableObject = null;

            cameraMovementController.OnEnable();

            arcaneLoadingScreen.Hide();
            
            if (shouldUnmuteMusic)
            {
                _musicSystem.Unmute(AudioSystem.ECategory.UI);
            }
        }

        /// <summary>
        /// Takes an "ob_flecha" object from the pool for each call and places it at the given world
        /// position. Several arrows can be shown at once until HideTutorialArrows returns them all.
        /// </summary>
        public void ShowTutorialArrow(Vector3 position)
        {
            var arrowPooledObject = GameObjectPool.instance.getObject("ob_flecha");
            var arrowTransform = arrowPooledObject.transform;
            arrowTransform.position = position;
            _tutorialArrows.Add(arrowTransform);
        }

        /// <summary>
        /// Returns every tracked arrow to the pool and then empties the list, so a second call does
        /// nothing.
        /// </summary>
        public void HideTutorialArrows()
        {
            for (int i = 0; i < _tutorialArrows.Count; i++)
            {
                var arrowTransform = _tutorialArrows[i];
                GameObjectPool.instance.unloadObject(arrowTransform.gameObject);
            }

            _tutorialArrows.Clear();
        }

        /// <summary>
        /// Applies only to the current quest of the matching type, and only raises progress: values
        /// at or below the stored progress are ignored. The quest button refreshes once, when
        /// progress first crosses the goal. For example, with goal 100, going from 90 to 120
        /// refreshes, but a later 150 does not.
        /// </summary>
        public void SetQuestProgress(LocalQuestModel.eType questType, double newValue)
        {
            var localQuest = model.currentLocalQuest;
            var quest = model.currentQuest;
            if (localQuest == null || localQuest.type != questType || quest == null)
            {
                return;
            }

            var questGoal = quest.Template.local_goal_values[0];
            if (newValue <= localQuest.progressValue)
            {
                return;
            }

            var oldValue = localQuest.progressValue;
            localQuest.progressValue = newValue;
            // The _mainMenu check lets this run when no main menu is held, such as after Disable.
            if (localQuest.progressValue >= questGoal && oldValue < questGoal && _mainMenu != null)
            {
                _mainMenu.RefreshQuestButton();
            }
        }

        /// <summary>
        /// Adds to progress instead of replacing it, with a default of 1 per call. The quest button
        /// refreshes only on the call that crosses the goal.
        /// </summary>
        public void IncreaseQuestProgress(LocalQuestModel.eType questType, double addedValue = 1)
        {
            var localQuest = model.currentLocalQuest;
            var quest = model.currentQuest;
            if (localQuest == null || localQuest.type != questType || quest == null)
            {
                return;
            }

            var oldValue = localQuest.progressValue;
            localQuest.progressValue += addedValue;
            var questGoal = quest.Template.local_goal_values[0];
            if (localQuest.progressValue >= questGoal && oldValue < questGoal)
            {
                _mainMenu.RefreshQuestButton();
            }
        }
        
        /// <summary>
        /// Recomputes progress for the current quest's type from live game state and passes it
        /// through SetQuestProgress, so it can only raise progress. Plants and vehicle capacity use
        /// the best single farm. The evolution and unlock types read fixed farm indexes 0 to 3.
        /// RESEARCH_AMOUNT, MONEY_SECOND, BIRD_CATCH_1 and CASH_MONEY are left as they are here.
        /// </summary>
        public void RefreshQuestProgress()
        {
            var localQuest = model.currentLocalQuest;
            if (localQuest == null)
            {
                return;
            }

            FarmModel firstFarmModel;
            switch (localQuest.type)
            {
                case LocalQuestModel.eType.FARM_PLANTS:
                    double plants = 0;
                    for (var i = 0; i < _farmSystem.modelManager.models.Count; i++)
                    {
                        firstFarmModel = _farmSystem.modelManager.models[i];

                        var farmPlants = firstFarmModel.plants;
                        if(farmPlants > plants)
                        {
                            plants = farmPlants;
                        }
                    }
                    SetQuestProgress(LocalQuestModel.eType.FARM_PLANTS, plants);
                    break;
                case LocalQuestModel.eType.RESEARCH_AMOUNT:
                    break;
                case LocalQuestModel.eType.MONEY_SECOND:
                    break;
                case LocalQuestModel.eType.TOMATO_EVOLUTION:
                    firstFarmModel = _farmSystem.GetModel(0);
                    if (firstFarmModel != null)
                    {
                        SetQuestProgress(LocalQuestModel.eType.TOMATO_EVOLUTION, firstFarmModel.dynamicModel.level);
                    }

                    break;
                case LocalQuestModel.eType.BIRD_CATCH_1:
                    break;
                case LocalQuestModel.eType.TRANSPORT_CAPACITY:
                    double vehicleCapacity = 0;
                    for (var i = 0; i < _farmSystem.modelManager.models.Count; i++)
                    {
                        firstFarmModel = _farmSystem.modelManager.models[i];

                        var farmVehicleCapacity = firstFarmModel.vehicleCapacity;
                        if (farmVehicleCapacity > vehicleCapacity)
                        {
                            vehicleCapacity = farmVehicleCapacity;
                        }
                    }

                    SetQuestProgress(LocalQuestModel.eType.TRANSPORT_CAPACITY, vehicleCapacity);
                    break;
                case LocalQuestModel.eType.FARM_TIER:
                    var quest = model.currentQuest;
                    if (quest != null)
                    {
                        var questGoal = quest.Template.local_goal_values[0];
                        // The quest goal doubles as the research tier to measure. Example: goal 3
                        // means tier 3, and a farm whose tier-3 researches sit at 5/10 and 10/10
                        // is 0.75 complete, so progress is 0.75 × 3 = 2.25.
                        var tier = (int) questGoal;
                        double maxFarmCompletion = 0;
                        for (var i = 0; i < _farmSystem.modelManager.models.Count; i++)
                        {
                            firstFarmModel = _farmSystem.modelManager.models[i];
                            var maxTierValue = 0;
                            var tierValue = 0;
                            for (int j = 0; j < firstFarmModel.researches.Count; j++)
                            {
                                var researchModel = firstFarmModel.researches[j];
                                if (researchModel.tier == tier)
                                {
                                    maxTierValue += researchModel.staticModel.max_level;
                                    tierValue += researchModel.level;
                                }
                            }

                            // A farm with no research in the tier divides 0 by 0 in float and gets
                            // NaN. The greater-than test is false for NaN, so such a farm never
                            // sets the maximum.
                            var farmCompletion = (float) tierValue / maxTierValue;
                            if (farmCompletion > maxFarmCompletion)
                            {
                                maxFarmCompletion = farmCompletion;
                            }
                        }
                        SetQuestProgress(LocalQuestModel.eType.FARM_TIER, maxFarmCompletion * questGoal);
                    }

                    break;
                case LocalQuestModel.eType.EPIC_AMOUNT:
                    var epicLevel = 0;
                    for (int i = 0; i < model.premiumResearches.Count; i++)
                    {
                        var premiumResearch = model.premiumResearches[i];
                        epicLevel += premiumResearch.level;
                    }

                    // EPIC_AMOUNT is the sum of every premium research level held on the model.
                    SetQuestProgress(LocalQuestModel.eType.EPIC_AMOUNT, epicLevel);
                    break;
                case LocalQuestModel.eType.LIFETIME_MONEY:
                    SetQuestProgress(LocalQuestModel.eType.LIFETIME_MONEY, model.totalMoneyEarned);
                    break;
                case LocalQuestModel.eType.UNLOCK_BANANA_FARM:
                    // The unlock types only check that a farm model exists at that index and
                    // report progress 1.
                    var farmModel = _farmSystem.GetModel(1);
                    if (farmModel != null)
                    {
                        SetQuestProgress(LocalQuestModel.eType.UNLOCK_BANANA_FARM, 1);
                    }

                    break;
                case LocalQuestModel.eType.BANANA_EVOLUTION:
                    farmModel = _farmSystem.GetModel(1);
                    if (farmModel != null)
                    {
                        SetQuestProgress(LocalQuestModel.eType.BANANA_EVOLUTION, farmModel.dynamicModel.level);
                    }

                    break;
                case LocalQuestModel.eType.CASH_MONEY:
                    break;
                case LocalQuestModel.eType.INFINITY_SEEDS:
                    SetQuestProgress(LocalQuestModel.eType.INFINITY_SEEDS, model.infinitySeeds);
                    break;
                case LocalQuestModel.eType.COCONUT_EVOLUTION:
                    farmModel = _farmSystem.GetModel(2);
                    if (farmModel != null)
                    {
                        SetQuestProgress(LocalQuestModel.eType.COCONUT_EVOLUTION, farmModel.dynamicModel.level);
                    }

                    break;
                case LocalQuestModel.eType.UNLOCK_COCONUT_FARM:
                    farmModel = _farmSystem.GetModel(2);
                    if (farmModel != null)
                    {
                        SetQuestProgress(LocalQuestModel.eType.UNLOCK_COCONUT_FARM, 1);
                    }

                    break;
                case LocalQuestModel.eType.WATERMELON_EVOLUTION:
                    farmModel = _farmSystem.GetModel(3);
                    if (farmModel != null)
                    {
                        SetQuestProgress(LocalQuestModel.eType.WATERMELON_EVOLUTION, farmModel.dynamicModel.level);
                    }

                    break;
                case LocalQuestModel.eType.UNLOCK_WATERMELON_FARM:
                    farmModel = _farmSystem.GetModel(3);
                    if (farmModel != null)
                    {
                        SetQuestProgress(LocalQuestModel.eType.UNLOCK_WATERMELON_FARM, 1);
                    }

                    break;
            }
        }

        /// <summary>
        /// Unlocks badges for one quest type from current state. Threshold lists unlock every badge
        /// whose goal is met, numbered from 1: with 250 plants and thresholds [100, 500], only
        /// FARM_PLANTS_1 is unlocked. Types without a case, or with an empty case, unlock nothing.
        /// </summary>
        public void RefreshAchievementProgress(LocalQuestModel.eType type)
        {
            switch (type)
            {
                case LocalQuestModel.eType.FARM_PLANTS:
                    double plants = 0;
                    for (var i = 0; i < _farmSystem.modelManager.models.Count; i++)
                    {
                        var firstFarmModel = _farmSystem.modelManager.models[i];

                        var farmPlants = firstFarmModel.plants;
                        if(farmPlants > plants)
                        {
                            plants = farmPlants;
                        }
                    }
                    for (var i = 0; i < FarmSystem.achievement_farm_plants.Length; i++)
                    {
                        var gamePlantsGoal = FarmSystem.achievement_farm_plants[i];
                        if(plants >= gamePlantsGoal)
                        {
                            _badgesDispatcher.UnlockAchievement("FARM_PLANTS_" + (i + 1));
                        }
                    }
                    break;
                case LocalQuestModel.eType.RESEARCH_AMOUNT:
                    break;
                case LocalQuestModel.eType.TOMATO_EVOLUTION:
                    var farmModel = _farmSystem.GetModel(0);
                    if (farmModel != null)
                    {
                        UnlockTomatoAchievement(farmModel, farmModel.dynamicModel.level);
                    }

                    break;
                case LocalQuestModel.eType.BIRD_CATCH_1:
                    break;
                case LocalQuestModel.eType.FARM_TIER:
                    Dictionary<int, bool> areResearchTiersCompleted = new Dictionary<int, bool>();
                    Dictionary<int, bool> areResearchTiersAlreadyAchieved = new Dictionary<int, bool>();
                    // Pre-fills the already-achieved flags for tiers 1 to Count. This is needed
                    // because UnlockFarmTierAchievement indexes the dictionary directly, and it
                    // means each tier badge is sent at most once across all farms in this pass.
                    for (var i = gameStaticModel.researchTiers.Count; i > 0; i--)
                    {
                        areResearchTiersAlreadyAchieved[i] = false;
                    }
                    for (var i = 0; i < _farmSystem.modelManager.models.Count; i++)
                    {
                        farmModel = _farmSystem.modelManager.models[i];
                        // The same completed dictionary is passed for every farm because
                        // UnlockFarmTierAchievement resets all tier flags to true at the start of
                        // each call.
                        UnlockFarmTierAchievement(farmModel, areResearchTiersCompleted, areResearchTiersAlreadyAchieved);
                    }

                    break;
                case LocalQuestModel.eType.UNLOCK_BANANA_FARM:
                    farmModel = _farmSystem.GetModel(1);
                    if (farmModel != null)
                    {
                        _badgesDispatcher.UnlockAchievement("BANANA_FARM");
                    }

                    break;
                case LocalQuestModel.eType.BANANA_EVOLUTION:
                    farmModel = _farmSystem.GetModel(1);
                    if (farmModel != null)
                    {
                        UnlockBananaAchievement(farmModel, farmModel.dynamicModel.level);
                    }

                    break;
                case LocalQuestModel.eType.CASH_MONEY:
                    var cashMoney = model.currentMoney;
                    for (var i = 0; i < FarmSystem.achievement_cash_money.Length; i++)
                    {
                        var gameCashMoney = FarmSystem.achievement_cash_money[i];
                        if(cashMoney >= gameCashMoney)
                        {
                            _badgesDispatcher.UnlockAchievement("CASH_MONEY_" + (i + 1));
                        }
                    }
                    break;
                case LocalQuestModel.eType.INFINITY_SEEDS:
                    break;
                case LocalQuestModel.eType.COCONUT_EVOLUTION:
                    farmModel = _farmSystem.GetModel(2);
                    // A farm counts as maxed when its level reaches the last index of its
                    // fruit_values.
                    if (farmModel != null && farmModel.dynamicModel.level >= farmModel.staticModel.fruit_values.Length - 1)
                    {
                        _badgesDispatcher.UnlockAchievement("COCONUT_MAX");
                        UnlockFruitsAchievement();
                    }

                    break;
                case LocalQuestModel.eType.UNLOCK_COCONUT_FARM:
                    farmModel = _farmSystem.GetModel(2);
                    if (farmModel != null)
                    {
                        _badgesDispatcher.UnlockAchievement("COCONUT_FARM");
                    }

                    break;
                case LocalQuestModel.eType.WATERMELON_EVOLUTION:
                    farmModel = _farmSystem.GetModel(3);
                    if (farmModel != null && farmModel.dynamicModel.level >= farmModel.staticModel.fruit_values.Length - 1)
                    {
                        _badgesDispatcher.UnlockAchievement("WATERMELON_MAX");
                        UnlockFruitsAchievement();
                    }

                    break;
                case LocalQuestModel.eType.UNLOCK_WATERMELON_FARM:
                    farmModel = _farmSystem.GetModel(3);
                    if (farmModel != null)
                    {
                        _badgesDispatcher.UnlockAchievement("WATERMELON_FARM");
                    }

                    break;
            }
        }

        /// <summary>
        /// Badges are cumulative: level 8 unlocks TOMATO_1 to TOMATO_5 and TOMATO_7, but not
        /// TOMATO_9. TOMATO_MAX needs level fruit_values.Length - 1, for example 11 with 12 values,
        /// and it also checks whether every farm is maxed.
        /// </summary>
        private void UnlockTomatoAchievement(FarmModel farmModel, int level)
        {
            if (level >= 1)
            {
                _badgesDispatcher.UnlockAchievement("TOMATO_1");
            }

            if (level >= 2)
            {
                _badgesDispatcher.UnlockAchievement("TOMATO_2");
            }

            if (level >= 3)
            {
                _badgesDispatcher.UnlockAchievement("TOMATO_3");
            }

            if (level >= 4)
            {
                _badgesDispatcher.UnlockAchievement("TOMATO_4");
            }

            if (level >= 5)
            {
                _badgesDispatcher.UnlockAchievement("TOMATO_5");
            }

            if (level >= 7)
            {
                _badgesDispatcher.UnlockAchievement("TOMATO_7");
            }

            if (level >= 9)
            {
                _badgesDispatcher.UnlockAchievement("TOMATO_9");
            }

            if (level >= farmModel.staticModel.fruit_values.Length - 1)
            {
                _badgesDispatcher.UnlockAchievement("TOMATO_MAX");
                UnlockFruitsAchievement();
            }
        }

        /// <summary>
        /// Cumulative thresholds of 2, 4, 7 and 10, followed by the same max-level check against
        /// fruit_values as the tomato badges.
        /// </summary>
        private void UnlockBananaAchievement(FarmModel farmModel, int level)
        {
            if (level >= 2)
            {
                _badgesDispatcher.UnlockAchievement("BANANA_2");
            }

            if (level >= 4)
            {
                _badgesDispatcher.UnlockAchievement("BANANA_4");
            }

            if (level >= 7)
            {
                _badgesDispatcher.UnlockAchievement("BANANA_7");
            }

            if (level >= 10)
            {
                _badgesDispatcher.UnlockAchievement("BANANA_10");
            }

            if (level >= farmModel.staticModel.fruit_values.Length - 1)
            {
                _badgesDispatcher.UnlockAchievement("BANANA_MAX");
                UnlockFruitsAchievement();
            }
        }

        /// <summary>
        /// Unlocks FRUITS_MAX only when every farm in the model manager is at its last fruit level.
        /// The first farm below max stops the check, and farms without a model are not checked.
        /// </summary>
        private void UnlockFruitsAchievement()
        {
            var fruitsAreMaxLevel = true;
            for (var i = 0; i < _farmSystem.modelManager.models.Count; i++)
            {
                var farmModel = _farmSystem.modelManager.models[i];
                var level = farmModel.dynamicModel.level;
                if (level < farmModel.staticModel.fruit_values.Length - 1)
                {
                    fruitsAreMaxLevel = false;
                    break;
                }
            }

            if (fruitsAreMaxLevel)
            {
                _badgesDispatcher.UnlockAchievement("FRUITS_MAX");
            }
        }

        /// <summary>
        /// Marks tiers 1 to the static tier count as complete, then clears any tier in which this
        /// farm has a research below max_level. Each remaining tier unlocks FARM_TIER_i unless
        /// already flagged. For example, with 3 tiers and a tier-2 research at 4/5, tiers 1 and 3
        /// unlock and FARM_TIER_ALL does not. A non-null already-achieved dictionary must hold keys
        /// 1 to the tier count.
        /// </summary>
        public void UnlockFarmTierAchievement(FarmModel farmModel, Dictionary<int, bool> areResearchTiersCompleted, Dictionary<int, bool> areResearchTiersAlreadyAchieved = null)
        {
            var maxTier = gameStaticModel.researchTiers.Count;
            for (var i = maxTier; i > 0; i--)
            {
                areResearchTiersCompleted[i] = true;
            }

            var farmResearchCurrentLevel = 0;
            var storeResearchCurrentLevel = 0;
            for (int i = 0; i < farmModel.researches.Count; i++)
            {
                var researchModel = farmModel.researches[i];
                if (researchModel.level < researchModel.staticModel.max_level)
                {
                    areResearchTiersCompleted[researchModel.tier] = false;
                }
            }

            var allTiersCompleted = true;
            for (var i = 1; i <= maxTier; i++)
            {
                if (areResearchTiersCompleted[i])
                {
                    // A null already-achieved dictionary turns off the once-per-pass check, so
                    // every complete tier is sent again on each call.
                    if (areResearchTiersAlreadyAchieved == null || !areResearchTiersAlreadyAchieved[i])
                    {
                        if (areResearchTiersAlreadyAchieved != null)
                        {
                            areResearchTiersAlreadyAchieved[i] = true;
                        }
                        _badgesDispatcher.UnlockAchievement("FARM_TIER_" + i);
                    }
                }
                else
                {
                    allTiersCompleted = false;
                }
            }

            if (allTiersCompleted)
            {
                _badgesDispatcher.UnlockAchievement("FARM_TIER_ALL");
            }
        }

        /// <summary>
        /// True if any of the five tutorial controllers reports that it is running.
        /// </summary>
        public bool IsSomeTutorialEnabled()
        {
            return mainTutorial.isRunning || discoverTutorial.isRunning || evolveTutorial.isRunning || prestigeTutorial.isRunning || endPrestigeTutorial.isRunning;
        }

        /// <summary>
        /// Decides in strict priority order, and the first difference wins. A missing remote save
        /// picks local and a missing local save picks remote. After that it compares infinity
        /// seeds, then farm count, then farm levels, then the save timestamp. A full tie picks the
        /// remote save.
        /// </summary>
        private bool IsRemoteSaveBetter(SaveModel remoteSave, SaveModel localSave)
        {
            if (remoteSave == null)
            {
                Debug.Log("NO REMOTE SAVE");
                return false;
            }

            if (localSave == null)
            {
                Debug.Log("NO LOCAL SAVE");
                return true;
            }

            if (remoteSave.infinitySeeds > localSave.infinitySeeds)
            {
                Debug.Log("REMOTE MORE INFINITY SEEDS");
                return true;
            }

            if (remoteSave.infinitySeeds < localSave.infinitySeeds)
            {
                Debug.Log("LOCAL MORE INFINITY SEEDS");
                return false;
            }

            if (remoteSave.farms.Length > localSave.farms.Length)
            {
                Debug.Log("REMOTE MORE FARMS");
                return true;
            }

            if (remoteSave.farms.Length < localSave.farms.Length)
            {
                Debug.Log("LOCAL MORE FARMS");
                return false;
            }

            // Farms are compared from the highest index down, so a later farm's level outweighs
            // every earlier one. Example: with equal seeds and 3 farms, equal farm 2 and local
            // ahead on farm 1 (5 vs 4) pick local, whatever farm 0 holds.
            for (var i = remoteSave.farms.Length - 1; i >= 0; i--)
            {
                var remoteSaveFarmModel = remoteSave.farms[i];
                var localSaveFarmModel = localSave.farms[i];
                if (remoteSaveFarmModel.level > localSaveFarmModel.level)
                {
                    Debug.Log("REMOTE HIGHER LEVEL FRUIT " + i);
                    return true;
                }

                if (remoteSaveFarmModel.level < localSaveFarmModel.level)
                {
                    Debug.Log("LOCAL HIGHER LEVEL FRUIT " + i);
                    return false;
                }
            }

            // Only a strictly newer local timestamp keeps the local save, so equal timestamps fall
            // through to the remote save.
            if (remoteSave.timestamp < localSave.timestamp)
            {
                Debug.Log("LOCAL MORE RECENT");
                return false;
            }

            Debug.Log("REMOVE MORE OR EQUALLY RECENT");
            return true;
        }

        #endregion
    }
}
