/*
 * Shows the player's current quest (name, description, progress bars, position in the default
 * quest group and reward) and lets the player claim the reward once progress reaches the goal. On
 * the in-animation, Refresh reads the current quest from the game model. After that,
 * RefreshProgress runs every frame from Update and switches between the in-progress and completed
 * looks. Claiming locks the matching main-menu counter and asks the quests system to claim. On
 * success it grants any local reward, advances to a new quest and hides. On failure, or if the
 * popup closes mid-claim, the counter is unlocked again.
 */
using System;
using zaltanix.coreserver.calls.quests;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Systems;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Frameworks.Quests.Warehouses;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zenject;

namespace zaltanix.idlecats {

    public class QuestPopup : IdleCatsBasicPopup {

        /// <summary>
        /// Decides which main-menu counter is locked while a claim is pending; INFINITY_SEEDS locks
        /// nothing.
        /// </summary>
        public enum eRewardType {
            GOLD,
            GEMS,
            INFINITY_SEEDS
        }
        
        #region View
        
        public TextMeshProUGUI title;
        public Image topFrame;
        public Image questIcon;
        
        public TextMeshProUGUI questNameLabel;
        public TextMeshProUGUI questDescriptionLabel;
        
        public Slider highestQuestProgressBar;
        public Slider questProgressBar;
        
        public Image rewardIcon;
        public TextMeshProUGUI rewardLabel;
        
        public BasicButton claimButton;
        public BasicButton disabledClaimButton;

        public TextMeshProUGUI requiresOnlineLabel;
        
        public TextMeshProUGUI questCountLabel;
        
        #endregion
        
        
        [Inject] private QuestsGroupsWarehouse _questsGroupsWarehouse;
        [Inject] private QuestsSystem _questsSystem;
        [Inject] private ColorLibrary _colorLibrary;
        [Inject] private GameController _gameController;
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private zaltanix.ui.MenuProvider _menuProvider;
        [Inject(Id = "localplayer")] private UserModel _userModel;
        [Inject] private MusicSystem _musicSystem;
        
        #region ColorLibrary 
        /// <summary>
        /// Static, so every instance shares both frame colors, read from the color library once on
        /// the first open.
        /// </summary>
        private static Color _topFrameCompletedColor;
        private static Color _topFrameInProgressColor;

        private static bool _isStaticInitialized;
        
        /// <summary>
        /// Resolved by group id on each open; it supplies the quest list for the count label and is
        /// passed to the claim call.
        /// </summary>
        private QuestGroup _questGroup;

        /// <summary>
        /// Both are set in Refresh from the game model; while _localQuest is null, Update leaves
        /// the progress views alone.
        /// </summary>
        private Quest _quest;
        private LocalQuestModel _localQuest;
        
        #endregion
        

        #region Animations Callbacks

        /// <summary>
        /// Resets the claim flag and progress memory, caches the main menu, and fills _quest and
        /// _localQuest through Refresh, all of which Update relies on.
        /// </summary>
        public void OnInAnimationStart() {
            if (_isStaticInitialized == false) {
                _topFrameCompletedColor = _colorLibrary.GetAssociatedColor("questTopFrameCompleted");
                _topFrameInProgressColor = _colorLibrary.GetAssociatedColor("questTopFrameInProgress");

                _isStaticInitialized = true;
            }

            _isClaiming = false;
            // Starting at 0 forces the next RefreshProgress to redraw the title, frame, icon and
            // buttons, even if the quest is already complete.
            _lastProgressPercentage = 0f;

            _mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");

            _questGroup = _questsGroupsWarehouse.Find("DEFAULT_QUEST");

            Refresh();
            RefreshProgress();
        }

        /// <summary>
        /// If the popup closes while a claim is pending, the locked counter is released here;
        /// _mainMenu is cleared only afterwards, because UnlockResources does nothing without it.
        /// </summary>
        public void OnOutAnimationStart() {
            if (_isClaiming == true) {
                UnlockResources();
                _isClaiming = false;
            }

            _mainMenu = null;
        }

        #endregion

        /// <summary>
        /// Unity calls this every frame, so the progress bar keeps moving while the popup is open.
        /// </summary>
        private void Update() {
            if(_localQuest == null) return;

            RefreshProgress();
        }

        /// <summary>
        /// Sets the bar from progress divided by the first goal value, then redraws the state views
        /// only while the last seen progress is below 1. Example: 50 of a goal of 100 gives 0.5 and
        /// the in-progress look. Reaching 100 gives 1.0 and the completed look, after which later
        /// frames only move the bar.
        /// </summary>
        private void RefreshProgress() {
            var quest = _quest.Template;
            var goal = quest.local_goal_values[0];
            var questProgress = (float)(_localQuest.progressValue / goal);

            questProgressBar.value = questProgress;

            if (_lastProgressPercentage < 1f) {
                if (_userModel.isOffline == true) {
                    requiresOnlineLabel.gameObject.SetActive(true);
                } else {
                    requiresOnlineLabel.gameObject.SetActive(false);
                }
                
                // A completed quest is claimable only while online; offline it keeps the disabled
                // button next to the requires-online label.
                if (questProgress >= 1f && _lastProgressPercentage < 1f) {
                    title.text = Language.Get("UI_QUEST_POPUP_TITLE_COMPLETED", "UI");
                    topFrame.color = _topFrameCompletedColor;
                    questIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>("icon_completed_mission");
                    if (_userModel.isOffline == true) {
                        claimButton.gameObject.SetActive(false);
                        disabledClaimButton.gameObject.SetActive(true);
                    } else {
                        claimButton.gameObject.SetActive(true);
                        disabledClaimButton.gameObject.SetActive(false);
                    }
                } else {
                    title.text = Language.Get("UI_QUEST_POPUP_TITLE_IN_PROGRESS", "UI");
                    topFrame.color = _topFrameInProgressColor;
                    questIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>("icon_new_mission");
                    claimButton.gameObject.SetActive(false);
                    disabledClaimButton.gameObject.SetActive(true);
                }

                // Recorded only inside this branch, so once it reaches 1 the views stay in the
                // completed state until the next open resets it to 0.
                _lastProgressPercentage = questProgress;
            }
        }

        /// <summary>
        /// Pulls the current quest from the game model and fills the static parts: count,
        /// highest-progress bar, name, description and reward. It also sets _rewardType, which
        /// OnClaimButtonClick and UnlockResources depend on.
        /// </summary>
        private void Refresh() {
            var model = _gameController.model;

            _localQuest = model.currentLocalQuest;
            _quest = model.currentQuest;

            // IndexOf gives -1 when the quest id is not in the group, so the label would read 0/N;
            // otherwise a zero-based index of 2 in a group of 10 shows 3/10.
            var currentIndex = Array.IndexOf(_questGroup.Template.quests, _quest.Template.id);
            questCountLabel.text = (currentIndex + 1) + "/" + _questGroup.Template.quests.Length;

            var quest = _quest.Template;
            var goal = quest.local_goal_values[0];
            var highestQuestProgress =  _localQuest.highestProgressValue / goal;
            
            highestQuestProgressBar.value = (float) highestQuestProgress;

            // Name and description are localized by quest id in the QUESTS table, and the
            // description takes the formatted goal from GetDescriptionValue as its format
            // argument.
            questNameLabel.text = Language.Get(quest.id, "QUESTS");
            questDescriptionLabel.text =
                string.Format(Language.Get(quest.id + "_DESC", "QUESTS"), GetDescriptionValue());

            // A first server reward other than "none" takes priority and is shown with the gem
            // icon whatever the resource name is; only otherwise is the local reward shown.
            var usingGems = false;
            if (quest.reward_resource.Length > 0) {
                var questReward = quest.reward_resource[0];
                if (questReward != "none") {
                    usingGems = true;
                    var gemsReward = quest.reward_amount[0];
                    
                    rewardIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>("icon_gem");
                    rewardLabel.text = gemsReward.ToDotSeparated();

                    _rewardType = eRewardType.GEMS;
                }
            }
            
            if (usingGems == false) {
                var localReward = quest.local_reward_resource;
                var localRewardAmount = quest.local_reward_amount;
                
                // Any local reward other than "gold" is shown as infinity seeds, including an
                // empty or unknown value.
                if (localReward == "gold") {
                    rewardIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>("icon_gold");
                    
                    
                    // Gold is shown as a shortened number plus a unit word, and the unit is
                    // appended only when the formatter returns one.
                    string longUnit;
                    var localReward2 = localRewardAmount.ToLongNoDecimalsUnit(out longUnit);
                    if (!string.IsNullOrEmpty(longUnit)) {
                        localReward2 = localReward2 + " " + longUnit;
                    }
    			
                    rewardLabel.text = localReward2;

                    _rewardType = eRewardType.GOLD;
                } else {
                    rewardIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>("icon_infinity_seed");
                    rewardLabel.text = localRewardAmount.ToDotSeparated();

                    _rewardType = eRewardType.INFINITY_SEEDS;
                }
            }
        }

        #region OnClick Events

        private eRewardType _rewardType;

        private bool _isClaiming;
        private float _lastProgressPercentage;
        
        private MainMenu _mainMenu;
        
        /// <summary>
        /// The flag blocks repeated taps until a result arrives. Gems or money are locked on the
        /// main menu before the claim call and are unlocked by UnlockResources on failure or close.
        /// </summary>
        public void OnClaimButtonClick() {
            if (_isClaiming == true) return;
            _isClaiming = true;
            
            if (_rewardType == eRewardType.GEMS) {
                _mainMenu.LockGems();
            } else if (_rewardType == eRewardType.GOLD) {
                _mainMenu.LockMoney();
            }
            
            _questsSystem.Claim(_questGroup, _quest, OnClaimedOk, OnClaimedFail);
        }

        /// <summary>
        /// Success path. Server gem rewards only play the flying-gems effect here, while local gold
        /// or seeds are added to the game model directly. Then a new quest is set, _localQuest is
        /// refreshed, the main menu's quest button is updated and the popup hides.
        /// </summary>
        private void OnClaimedOk(CallQuestsClaim call) {
            _isClaiming = false;
            
            var usingGems = false;
            var quest = _quest.Template;
            if (quest.reward_resource.Length > 0) {
                var questReward = quest.reward_resource[0];
                if (questReward != "none") {
                    usingGems = true;

                    var gemPool = WidgetPool.instance.getObject("FlyingGemsWidget", true);
                    var gemWidget = gemPool.GetComponent<FlyingResourceWidget>();
                    gemWidget.Init(transform.position);
                }
            }

            if (usingGems == false) {
                var localReward = quest.local_reward_resource;
                var localRewardAmount = quest.local_reward_amount;

                var proModel = _gameController.model;
                if (localReward == "gold") {
                    // The reward is added to the local model here; the flying widget below is only
                    // the visual.
                    proModel.currentMoney += localRewardAmount;
                    
                    var goldPool = WidgetPool.instance.getObject("FlyingGoldWidget", true);
                    var goldWidget = goldPool.GetComponent<FlyingResourceWidget>();
                    goldWidget.Init(transform.position);
                } else {
                    proModel.infinitySeeds += localRewardAmount;

                    var spawnInfinityPool = WidgetPool.instance.getObject("FX_SpawnInfinity", true);
                    var spawnInfinityFx = spawnInfinityPool.GetComponent<UIPooledParticle>();
                    spawnInfinityFx.transform.position = transform.position;
                    spawnInfinityFx.effect.Play();
                    _musicSystem.PlayUISound("ui_win_resource");
                }
            }

            // Replaces the current quest in the model; reading currentLocalQuest afterwards keeps
            // Update on the new quest until the popup finishes hiding.
            _gameController.SetNewQuest();

            _localQuest = _gameController.model.currentLocalQuest;

            // _mainMenu is null if the popup went through its out-animation before this callback
            // arrived.
            if (_mainMenu != null) _mainMenu.RefreshNewQuestButton();

            Hide();
        }

        private void OnClaimedFail(CallQuestsClaim call) {
            _isClaiming = false;

            UnlockResources();
        }
        
        /// <summary>
        /// Mirrors the locking in OnClaimButtonClick: GEMS unlocks gems, GOLD unlocks money and
        /// INFINITY_SEEDS does nothing. Does nothing when no main menu is cached.
        /// </summary>
        private void UnlockResources() {
            if (_mainMenu == null) return;
            
            if (_rewardType == eRewardType.GEMS) {
                _mainMenu.UnlockGems();
            } else if (_rewardType == eRewardType.GOLD) {
                _mainMenu.UnlockMoney();
            }
        }
        
        #endregion

        /// <summary>
        /// Formats the first goal value for the description according to the quest type. Most types
        /// use the shortened number with its unit, transport capacity uses the dot-separated form,
        /// and the evolution types look up a fruit name. Types not listed give an empty string.
        /// </summary>
        private string GetDescriptionValue() {
            var quest = _quest.Template;
            var goal = quest.local_goal_values[0];

            switch (_localQuest.type) {
                case LocalQuestModel.eType.FARM_PLANTS:
                case LocalQuestModel.eType.RESEARCH_AMOUNT:
                case LocalQuestModel.eType.MONEY_SECOND:
                case LocalQuestModel.eType.BIRD_CATCH_1:
                case LocalQuestModel.eType.FARM_TIER:
                case LocalQuestModel.eType.EPIC_AMOUNT:
                case LocalQuestModel.eType.LIFETIME_MONEY:
                case LocalQuestModel.eType.UNLOCK_BANANA_FARM:
                case LocalQuestModel.eType.CASH_MONEY:
                case LocalQuestModel.eType.INFINITY_SEEDS:
                    string longUnit;
                    var descriptionValue = goal.ToLongNoDecimalsUnit(out longUnit);
                    
                    if (!string.IsNullOrEmpty(longUnit)) {
                        descriptionValue = descriptionValue + " " + longUnit;
                    }
                    
                    return descriptionValue;
                case LocalQuestModel.eType.TRANSPORT_CAPACITY:
                    return goal.ToDotSeparated();

                // The goal is truncated to an int and used as a fruit stage key: a goal of 3 gives
                // FRUIT_0_3, and banana quests use FRUIT_1_ instead.
                case LocalQuestModel.eType.TOMATO_EVOLUTION:
                    return Language.Get("FRUIT_0_" + (int) goal, "FRUITS").ToLower();

                case LocalQuestModel.eType.BANANA_EVOLUTION:
                    return Language.Get("FRUIT_1_" + (int) goal, "FRUITS").ToLower();
            }

            return string.Empty;
        }
    }
}
