using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Frameworks.Quests.Warehouses;
using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    // The ChallengesPopup's content: the current challenge (for each farm, the fruit level and the plants it asks for) and
    // the rewards of the challenges completed and not yet claimed (a completed challenge is claimed once: highestProgressValue).
    public class ChallengesScroller : MonoBehaviour
    {
        public TextMeshProUGUI titleLabel;
        public ChallengeFruitWidget[] fruitWidgets;
        public BasicButton claimButton;

        [Inject] private GameController _gameController;
        [Inject] private FarmSystem _farmSystem;
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private QuestsGroupsWarehouse _questsGroupsWarehouse;
        [Inject] private MusicSystem _musicSystem;

        private Action _claimCallback;

        public void SetClaimCallback(Action claimCallback)
        {
            _claimCallback = claimCallback;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            claimButton.gameObject.SetActive(GetUnclaimedChallenges().Count > 0);

            Quest challenge = _gameController.model.currentChallenge;
            titleLabel.text = challenge == null ? Language.Get("UI_CHALLENGES_POPUP_NONE", "UI") : Language.Get(challenge.Template.id, "QUESTS");
            for (int i = 0; i < fruitWidgets.Length; i++)
            {
                ChallengeFruitWidget fruitWidget = fruitWidgets[i];
                if (challenge == null || i * 2 + 1 >= challenge.Template.local_goal_values.Length)
                {
                    fruitWidget.Hide();
                    continue;
                }

                int level = (int) challenge.Template.local_goal_values[i * 2];
                double requiredPlants = challenge.Template.local_goal_values[i * 2 + 1];
                FarmModel farmModel = _farmSystem.GetModel(i);
                double plants = farmModel == null ? 0 : farmModel.plants;
                fruitWidget.Show();
                fruitWidget.icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(_gameController.gameStaticModel.GetFarmByTypeIndex(i).icon + "_evolution_" + level);
                fruitWidget.nameLabel.text = Language.Get("FRUIT_" + i + "_" + level, "FRUITS");
                fruitWidget.plantsLabel.text = Math.Min(plants, requiredPlants).ToDotSeparated() + "/" + requiredPlants.ToDotSeparated();
                fruitWidget.progressBar.value = (float) Math.Min(plants / requiredPlants, 1);
                if (farmModel != null && farmModel.dynamicModel.level == level)
                {
                    fruitWidget.SetAsEnabled();
                }
                else
                {
                    fruitWidget.SetAsDisabled();
                }
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            _claimCallback = null;
        }

        public void OnClaimButtonClick()
        {
            QuestGroup challengesGroup = _questsGroupsWarehouse.Find(LocalQuestModel.CHALLENGE_GROUP);
            GameModel gameModel = _gameController.model;
            foreach (LocalQuestModel localChallenge in GetUnclaimedChallenges())
            {
                localChallenge.highestProgressValue = localChallenge.progressValue;
                QuestStaticModel challenge = challengesGroup.Quests[localChallenge.id].Template;
                if (challenge.local_reward_resource == "gold")
                {
                    gameModel.AddMoney(challenge.local_reward_amount);
                    WidgetPool.instance.getObject("FlyingGoldWidget", true).GetComponent<FlyingResourceWidget>().Init(claimButton.transform.position);
                }
                else
                {
                    gameModel.infinitySeeds += challenge.local_reward_amount;
                    _musicSystem.PlayUISound("ui_win_resource");
                }
            }

            if (_claimCallback != null)
            {
                _claimCallback();
            }
        }

        private List<LocalQuestModel> GetUnclaimedChallenges()
        {
            List<LocalQuestModel> unclaimed = new List<LocalQuestModel>();
            foreach (LocalQuestModel localChallenge in _gameController.model.currentLocalChallenges.Values)
            {
                if (localChallenge.highestProgressValue < localChallenge.progressValue)
                {
                    unclaimed.Add(localChallenge);
                }
            }
            return unclaimed;
        }
    }
}
