/*
 * Shows the daily reward calendar and claims today's reward through the quests system. On opening,
 * it finds the quest group with the fixed ID DAILY_QUEST. Refresh pairs each quest in the static
 * group definition, in that order, with the matching live quest and hands both to a reward widget.
 * The first entry of the live group's quest list is treated as today's quest, and
 * RefreshTodayQuest shows its title, reward text and icon. A claim is guarded by the claiming
 * flag. The server result goes to OnClaimedOk or OnClaimedFail. These play the reward effect or
 * undo the gem lock, and then hide the popup.
 */
using System;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.calls.quests;
using zaltanix.coreserver.gachas;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Systems;
using Zaltanix.Frameworks.Quests.Warehouses;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
    public class DailyRewardPopup : IdleCatsBasicPopup
    {
        [Inject] private QuestsGroupsWarehouse _questsGroupsWarehouse;
        [Inject] private QuestsSystem _questsSystem;
        [Inject] private ui.MenuProvider _menuProvider;
        [Inject] private MusicSystem _musicSystem;
        [Inject] private GameStaticModel _gameStaticModel;
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private GameController _gameController;
        [Inject] private FarmSystem _farmSystem;
        
        public DailyRewardWidget[] rewardWidgets;
        public Image rewardIcon;
        public TextMeshProUGUI dayLabel;
        public TextMeshProUGUI gemsLabel;
        public TextMeshProUGUI typeLabel;
        public TextMeshProUGUI nameLabel;

        public const string dailyRewardsID = "DAILY_QUEST";

        private QuestGroup _dailyRewardsGroup;
        private Quest _questToClaim;
        /// <summary>
        /// Blocks repeated claim taps while a server call is pending. It is cleared again on
        /// opening, on success and on failure.
        /// </summary>
        private bool claiming;

        public void OnInAnimationStart()
        {
            claiming = false;
            _dailyRewardsGroup = _questsGroupsWarehouse.Find(dailyRewardsID);
            Refresh();
        }

        private void Refresh()
        {
            QuestGroupStaticModel staticModel = _gameStaticModel.GetQuestGroup(dailyRewardsID);
            for (int i = 0; i < staticModel.quests.Length; i++)
            {
                string questStaticId = staticModel.quests[i];
                QuestStaticModel questStaticModel = _gameStaticModel.GetQuest(questStaticId);

                Quest quest = null;
                // Finds the live quest whose template ID matches this static entry. If no live
                // quest matches, quest stays null and is passed to the widget as null.
                for (int j = 0; j < this._dailyRewardsGroup.Data.quests.Length; j++)
                {
                    string questId = this._dailyRewardsGroup.Data.quests[j];
                    if (this._dailyRewardsGroup.Quests[questId].Template.id.Equals(questStaticId))
                    {
                        quest = this._dailyRewardsGroup.Quests[questId];
                        // Only the first live quest, today's, keeps its stored completion state.
                        // Any other match is marked not completed before its widget shows it.
                        if (j > 0)
                        {
                            quest.IsCompleted = false;
                        }
                        break;
                    }
                }

                // Static quests beyond the number of reward widgets are looked up but not
                // displayed.
                if (i < rewardWidgets.Length)
                {
                    DailyRewardWidget rewardWidget = rewardWidgets[i];
                    rewardWidget.SetQuest(quest);
                    rewardWidget.SetStaticQuest(questStaticModel);
                    rewardWidget.Show();
                }
            }

            RefreshTodayQuest();
        }

        private void RefreshTodayQuest()
        {
            string questId = _dailyRewardsGroup.Data.quests[0];
            Quest quest = _dailyRewardsGroup.Quests[questId];
            _questToClaim = quest;

            QuestStaticModel questStaticModel = quest.Template;
            dayLabel.text = Language.Get(questStaticModel.id, "QUESTS");
            
            string rewardType = questStaticModel.reward_resource[0];
            // An empty or "none" reward resource shows the name and type labels. Any other
            // resource shows only the gems label. Each label is a localised format string filled
            // with the first reward amount.
            if (string.IsNullOrEmpty(rewardType) || rewardType == "none")
            {
                gemsLabel.gameObject.SetActive(false);
                nameLabel.gameObject.SetActive(true);
                nameLabel.text = string.Format(Language.Get(questStaticModel.id + "_DESC", "QUESTS"),
                                               questStaticModel.reward_amount[0]);
                typeLabel.text = string.Format(Language.Get(questStaticModel.id + "_TYPE", "QUESTS"),
                                               questStaticModel.reward_amount[0]);
            }
            else
            {
                nameLabel.gameObject.SetActive(false);
                gemsLabel.gameObject.SetActive(true);
                gemsLabel.text = string.Format(Language.Get(questStaticModel.id + "_DESC", "QUESTS"),
                                               questStaticModel.reward_amount[0]);
            }
            rewardIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(questStaticModel.icon);
        }

        public void OnOutAnimationStart()
        {
            
        }

        public void OnClaimQuestClick()
        {
            if (claiming)
            {
                return;
            }
            
            claiming = true;

            string rewardType = _questToClaim.Template.reward_resource[0];
            // A gems reward locks the main menu's gem display before the server call starts.
            // OnClaimedFail unlocks it.
            if (rewardType == "gems")
            {
                MainMenu mainMenu = _menuProvider.GetMenuNow<MainMenu>(nameof(MainMenu));
                mainMenu.LockGems();
            }
            _questsSystem.Claim(_dailyRewardsGroup, _questToClaim, OnClaimedOk, OnClaimedFail);
        }

        private void OnClaimedOk(CallQuestsClaim _call)
        {
            string rewardType = _questToClaim.Template.reward_resource[0];
            // A gacha prize in the response takes priority over the reward type. Only the first
            // prize in the list is used.
            if (_call.questGachaReward != null &&
                _call.questGachaReward.gacha != null &&
                _call.questGachaReward.gacha.Count > 0)
            {
                GachaPrizesModel gachaPrize = _call.questGachaReward.gacha[0];

                if (gachaPrize.Type == GachaType.BOOSTER)
                {
                    MainMenu mainMenu = _menuProvider.GetMenuNow<MainMenu>(nameof(MainMenu));
                    mainMenu.RefreshBoosterInventoryNotificationIcon();
                    
                    FlyingResourceWidget flyingBoosters = WidgetPool.instance
                                      .getObject("FlyingBoosterWidget")
                                      .GetComponent<FlyingResourceWidget>();
                    flyingBoosters.Init(transform.position);
                    Hide();
                }
                else
                {
                    // Any gacha prize that is not a booster is handled as a research. Its json
                    // field is used as the research template ID to look up the model.
                    _gameController.RefreshPremiumResearches();

                    ResearchModel researchModel = _gameController.model.GetResearchByTemplateId(gachaPrize.json);
                    RefreshResearches(researchModel);

                    Hide();

                    UIPooledParticle prefabFXSpawnEpic = WidgetPool.instance
                                      .getObject("FX_SpawnEpic")
                                      .GetComponent<UIPooledParticle>();
                    prefabFXSpawnEpic.transform.position = transform.position;
                    prefabFXSpawnEpic.effect.Play();
                    
                    _musicSystem.PlayUISound("ui_win_resource", string.Empty);
                }
            }
            else if (rewardType == "gems")
            {
                FlyingResourceWidget flyingGems =
                    WidgetPool.instance.getObject("FlyingGemsWidget").GetComponent<FlyingResourceWidget>();
                flyingGems.Init(transform.position);
                Hide();
            }

            claiming = false;
        }

        private void OnClaimedFail(CallQuestsClaim _call)
        {
            claiming = false;
            MainMenu mainMenu = _menuProvider.GetMenuNow<MainMenu>(nameof(MainMenu));
            mainMenu.UnlockGems();
            Hide();
        }

        #region POPUP

        /// <summary>
        /// Left empty so that tapping outside the popup does not close it.
        /// </summary>
        public override void OnPopupBackgroundClick()
        {
        }

        public override void OnNativeBackButtonClick()
        {
            ui.NativeBackButtonController.ShowQuitAlert();
        }

        #endregion
        
        private void RefreshResearches(ResearchModel researchModel)
        {
            // The research lookup can return null, in which case no farm is refreshed.
            if (researchModel == null)
            {
                return;
            }

            ResearchStaticModel.eResearchType researchType = researchModel.type;
            // The research's type is refreshed on every farm model, not only on the farm that is
            // currently shown.
            for (int j = 0; j < _farmSystem.modelManager.models.Count; j++)
            {
                FarmModel farmModel = _farmSystem.modelManager.models[j];
                _farmSystem.RefreshResearch(farmModel, researchType);
            }
        }
    }
}
