using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.coreserver.controllers;
using zaltanix.ui;
using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    // Button of the main menu for a running sale: it counts the time left and opens the sale's popup.
    public class SaleButtonWidget : MonoBehaviour
    {
        public TextMeshProUGUI timeLeftLabel;

        [Inject] private MenuProvider _menuProvider;
        [Inject] private ServerTimeController _serverTimeController;

        public SaleDynamicModel saleDynamicModel { get; private set; }

        public void SetSaleDynamicModel(SaleDynamicModel newSaleDynamicModel)
        {
            saleDynamicModel = newSaleDynamicModel;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            Update();
        }

        public void Hide()
        {
            saleDynamicModel = null;
            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (saleDynamicModel == null)
            {
                return;
            }

            int timeLeft = saleDynamicModel.end_time - _serverTimeController.GetServerTimestamp();
            if (timeLeft <= 0)
            {
                Hide();
                return;
            }
            timeLeftLabel.text = timeLeft.ToCronometer(TIME_UNIT.SECONDS, TIME_UNIT.HOURS);
        }

        public void OnButtonClick()
        {
            SalePopup salePopup = _menuProvider.GetMenuNow<SalePopup>("SalePopup");
            salePopup.SetSaleDynamicModel(saleDynamicModel);
            salePopup.Show();
        }
    }
}
