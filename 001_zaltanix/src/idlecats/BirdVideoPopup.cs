using Zaltanix.Core.Game.AssetsProviders;
using zaltanix.video;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
    // The gold bird's gift: watching a video gives the money, or claims the gems the server set aside (CallDroneClaim).
    public class BirdVideoPopup : IdleCatsBasicPopup
    {
        public enum eGiftType
        {
            GOLD,
            GEMS
        }

        public Image giftIcon;
        public TextMeshProUGUI amountLabel;

        [Inject] private GameController _gameController;
        [Inject] private VideoAdSystem _videoSystem;
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private DiContainer _zenject;

        private eGiftType _giftType;
        private double _amount;

        public void SetGift(eGiftType giftType, double amount)
        {
            _giftType = giftType;
            _amount = amount;
        }

        public void OnInAnimationStart()
        {
            string unit;
            amountLabel.text = _giftType == eGiftType.GOLD ? _amount.ToLongUnit(out unit) + " " + unit : _amount.ToDotSeparated();
            giftIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(_giftType == eGiftType.GOLD ? "icon_gold" : "icon_gem");
            _videoSystem.PreloadVideo(null);
        }

        public void OnWatchVideoButtonClick()
        {
            _videoSystem.ShowVideo("bird", OnVideoShown);
        }

        private void OnVideoShown(bool success)
        {
            if (!success)
            {
                return;
            }

            if (_giftType == eGiftType.GOLD)
            {
                _gameController.model.AddMoney(_amount);
                ShowFlyingResource("FlyingGoldWidget");
                Hide();
                return;
            }

            _zenject.Resolve<CallDroneClaim>().Call(call =>
            {
                ShowFlyingResource("FlyingGemsWidget");
                Hide();
            }, call => Hide());
        }

        private void ShowFlyingResource(string widgetName)
        {
            WidgetPool.instance.getObject(widgetName, true).GetComponent<FlyingResourceWidget>().Init(transform.position);
        }
    }
}
