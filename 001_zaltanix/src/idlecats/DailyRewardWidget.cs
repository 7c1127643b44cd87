using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.Quests;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
    // One day of the DailyRewardPopup: its reward, and whether it was claimed or is today's.
    public class DailyRewardWidget : MonoBehaviour
    {
        public Image icon;
        public TextMeshProUGUI dayLabel;
        public TextMeshProUGUI amountLabel;
        public GameObject claimedObject;
        public GameObject todayObject;

        [Inject] private IAssetProvider _assetProvider;

        private Quest _quest;
        private QuestStaticModel _questStaticModel;

        public void SetQuest(Quest quest)
        {
            _quest = quest;
        }

        public void SetStaticQuest(QuestStaticModel questStaticModel)
        {
            _questStaticModel = questStaticModel;
        }

        // A day no longer in the group (or claimed) was claimed; the completed one is today's.
        public void Show()
        {
            gameObject.SetActive(true);
            dayLabel.text = Language.Get(_questStaticModel.id, "QUESTS");
            amountLabel.text = _questStaticModel.reward_amount[0].ToDotSeparated();
            icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(_questStaticModel.icon);
            claimedObject.SetActive(_quest == null || _quest.IsClaimed);
            todayObject.SetActive(_quest != null && _quest.IsCompleted && !_quest.IsClaimed);
        }
    }
}
