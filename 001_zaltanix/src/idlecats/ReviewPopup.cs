/*
 * Asks the player for a store review, with the configured money total in the localized text;
 * accepting opens the Play Store review page, and both buttons close the popup.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using Zenject;

namespace zaltanix.idlecats {

    public class ReviewPopup : IdleCatsBasicPopup {

        #region View

        public TextMeshProUGUI descriptionLabel;
        
        #endregion
        
        [Inject] private GameStaticModel _gameStaticModel;

        public void OnInAnimationStart() {
            var moneyAmount = _gameStaticModel.GetGameConfig().app_review_total_money;
    		
            string longUnit;
            // The amount is shortened and joined to its unit word by a space, even when the unit
            // comes back empty.
            var value2 = moneyAmount.ToLongNoDecimalsUnit(out longUnit);
            var totalMoney = value2 + " " + longUnit;

            descriptionLabel.text = string.Format(Language.Get("UI_POPUP_FEEDBACK_VALUE", "UI"), totalMoney);
        }

        #region OnClick Event

        public void OnAcceptButtonClick() {
            Prime31.EtceteraAndroid.openReviewPageInPlayStore(false);
            Hide();
        }

        public void OnLaterButtonClick() {
            Hide();
        }
        
        #endregion
    }
}
