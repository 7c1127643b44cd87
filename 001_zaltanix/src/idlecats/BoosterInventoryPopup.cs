using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    // The boosters the player owns, one BoosterItemWidget for each booster of the game, to be used from here.
    public class BoosterInventoryPopup : IdleCatsBasicPopup
    {
        public BoosterItemWidget[] boosterItemWidgets;
        public TextMeshProUGUI boltDescriptionLabel;

        [Inject] private GameStaticModel _gameStaticModel;

        // The earnings bonus of all the bolt boosters at once (their bonuses add up while they run together).
        public static float GetTotalBoosterValueBonus(GameStaticModel gameStaticModel)
        {
            float totalBonus = 0;
            for (var id = BoosterStaticModel.eBoosterId.BOLT_2; id <= BoosterStaticModel.eBoosterId.BOLT_50; id++)
            {
                BoosterStaticModel booster = gameStaticModel.GetBooster(id.ToString());
                if (booster != null)
                {
                    totalBonus += booster.bonus;
                }
            }
            return totalBonus;
        }

        public void OnInAnimationStart()
        {
            boltDescriptionLabel.text = string.Format(Language.Get("UI_BOOSTER_INVENTORY_POPUP_BOLT_DESCRIPTION", "UI"),
                Mathf.FloorToInt(GetTotalBoosterValueBonus(_gameStaticModel)).ToString());

            for (int i = 0; i < boosterItemWidgets.Length; i++)
            {
                BoosterStaticModel booster = i < (int) BoosterStaticModel.eBoosterId.MAX_TYPE
                    ? _gameStaticModel.GetBooster(((BoosterStaticModel.eBoosterId) i).ToString()) : null;
                if (booster == null)
                {
                    boosterItemWidgets[i].gameObject.SetActive(false);
                    continue;
                }
                boosterItemWidgets[i].SetBoosterStaticModel(booster);
                boosterItemWidgets[i].Show();
            }
        }
    }
}
