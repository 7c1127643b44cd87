using TMPro;
using Zenject;

namespace zaltanix.idlecats
{
    // Buys the next farm for its farm_price: the farm joins the others and all of them start again as on a prestige,
    // which gives the prestige's infinity seeds plus the new farm's farm_seeds (GameController.DoPrestige, isNewFarm).
    public class BuyFarmPopup : IdleCatsBasicPopup
    {
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI seedsLabel;
        public BasicButton buyButton;
        public BasicButton disabledBuyButton;

        private static readonly LocalQuestModel.eType[] UNLOCK_FARM_QUESTS =
        {
            LocalQuestModel.eType.MAX_TYPE, LocalQuestModel.eType.UNLOCK_BANANA_FARM,
            LocalQuestModel.eType.UNLOCK_COCONUT_FARM, LocalQuestModel.eType.UNLOCK_WATERMELON_FARM
        };

        [Inject] private GameController _gameController;
        [Inject] private GameStaticModel _gameStaticModel;
        [Inject] private FarmSystem _farmSystem;

        private FarmStaticModel _farmStaticModel;

        public void SetFarmTypeIndex(int farmTypeIndex)
        {
            _farmStaticModel = _gameStaticModel.GetFarmByTypeIndex(farmTypeIndex);
        }

        public void OnInAnimationStart()
        {
            nameLabel.text = Language.Get("FARM_TYPE_" + _farmStaticModel.type_index, "FARMS");
            seedsLabel.text = "+" + GetSeedsEarned().ToDotSeparated();
            string unit;
            buyButton.label.text = _farmStaticModel.farm_price.ToShortUnit(out unit) + " " + unit;
            disabledBuyButton.label.text = buyButton.label.text;
        }

        private void Update()
        {
            if (_farmStaticModel == null || _gameController.model == null)
            {
                return;
            }
            bool canBuy = _gameController.model.currentMoney >= _farmStaticModel.farm_price;
            buyButton.gameObject.SetActive(canBuy);
            disabledBuyButton.gameObject.SetActive(!canBuy);
        }

        public void OnBuyButtonClick()
        {
            if (!isVisible || _gameController.model.currentMoney < _farmStaticModel.farm_price)
            {
                return;
            }

            double seedsEarned = GetSeedsEarned();
            _gameController.model.currentMoney -= _farmStaticModel.farm_price;

            FarmDynamicModel farmDynamicModel = new FarmDynamicModel();
            farmDynamicModel.id = _farmStaticModel.type_index;
            farmDynamicModel.templateId = _farmStaticModel.id;
            FarmModel farmModel = new FarmModel(farmDynamicModel, _farmStaticModel);
            foreach (string id in _gameStaticModel.Researches)
            {
                ResearchDynamicModel researchDynamicModel = new ResearchDynamicModel();
                researchDynamicModel.templateId = id;
                farmModel.researches.Add(new ResearchModel(researchDynamicModel, _gameStaticModel.GetResearch(id)));
            }
            _farmSystem.AddModel(farmModel);

            _gameController.SetQuestProgress(UNLOCK_FARM_QUESTS[_farmStaticModel.type_index], 1);
            _gameController.RefreshAchievementProgress(UNLOCK_FARM_QUESTS[_farmStaticModel.type_index]);
            Hide();
            _gameController.DoPrestige(seedsEarned, isNewFarm: true);
            _farmStaticModel = null;
        }

        private double GetSeedsEarned()
        {
            return _farmSystem.GetPrestigeEarned() + _farmStaticModel.farm_seeds;
        }
    }
}
