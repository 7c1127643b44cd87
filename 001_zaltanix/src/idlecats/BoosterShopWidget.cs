/*
 * Shop entry that sells one booster for gems. Show reads the booster's in-game price from the
 * static model by booster id, fills the texts and calls RefreshButton. RefreshButton enables the
 * purchase button only while the gem balance covers the price. A click checks the balance again,
 * starts the in-game purchase and plays a button effect at once. The purchase result then shows an
 * error popup, or on success refreshes the menu icon, flies a booster icon and invokes the
 * optional purchase callback.
 */
using System;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls.inapp;
using zaltanix.inapp;
using zaltanix.ui;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
	public class BoosterShopWidget : BasicButton
    {
        public delegate void OnPurchase();

        /// <summary>
        /// Result codes compared against CallInGame.result in OnInGamePurchaseFinished.
        /// </summary>
        const int SUCCESS = 1;
        const int ERRO_INSUFFICIENT_RESOURCE = -1;
        const int ERRO_INGAME = 2;

        public TextMeshProUGUI title;
        public TextMeshProUGUI durationLabel;
        public TextMeshProUGUI earningsLabel;
        public TextMeshProUGUI descriptionLabel;
        public BasicButton purchaseButton;
        public BasicButton disabledPurchaseButton;

        [Inject] IAssetProvider _assetProvider;
        [Inject] UserController _userController;
        [Inject] GameStaticModel _gameStaticModel;
        [Inject] InGameSystem _inGameSystem;
        [Inject] MenuProvider _menuProvider;

        public BoosterStaticModel boosterStaticModel { get; private set; }
        InGameStaticModel _inGameStaticModel;
        /// <summary>
        /// Optional callback run after a successful purchase; it is cleared on Hide.
        /// </summary>
        OnPurchase _purchaseCallback;

        public void SetPurchaseCallback(OnPurchase newPurchaseCallback)
        {
            _purchaseCallback = newPurchaseCallback;
        }

        public void SetBoosterStaticModel(BoosterStaticModel newBoosterStaticModel)
        {
            boosterStaticModel = newBoosterStaticModel;
        }

        public void Show()
        {
            gameObject.SetActive(true);

            string boosterId = boosterStaticModel.id.ToString();
            // The in-game price entry is keyed by the same enum-name string as the booster.
            // RefreshButton and OnButtonClick read its amount, so Show must run before either of
            // them.
            _inGameStaticModel = _gameStaticModel.GetInGame(boosterId);

            title.text = Language.Get(boosterId, "BOOSTERS");
            icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(boosterStaticModel.icon);

            // Bolt boosters show a bonus and a duration; the others show a localized description
            // with the duration inserted. The "0.#" format turns 2 into "2" and 2.5 into "2.5".
            switch ( boosterStaticModel.id )
            {
                case BoosterStaticModel.eBoosterId.BOLT_2:
                case BoosterStaticModel.eBoosterId.BOLT_4:
                case BoosterStaticModel.eBoosterId.BOLT_50:
                    earningsLabel.text = string.Format(Language.Get("BO_EARNINGS", "BOOSTERS"), boosterStaticModel.bonus.ToString("0.#"));
                    durationLabel.text = boosterStaticModel.duration.ToLongReadableTime(1, TIME_UNIT.HOURS, TIME_UNIT.SECONDS).ToLower();
                    earningsLabel.gameObject.SetActive(true);
                    durationLabel.gameObject.SetActive(true);
                    descriptionLabel.gameObject.SetActive(false);
                    break;
                case BoosterStaticModel.eBoosterId.ULTRA_CAT:
                case BoosterStaticModel.eBoosterId.MANY_BIRD:
                case BoosterStaticModel.eBoosterId.TIME_MACHINE:
                    descriptionLabel.text = string.Format(Language.Get(boosterId + "_DESC", "BOOSTERS"), boosterStaticModel.duration.ToLongReadableTime(1, TIME_UNIT.HOURS, TIME_UNIT.SECONDS).ToLower());
                    descriptionLabel.gameObject.SetActive(true);
                    earningsLabel.gameObject.SetActive(false);
                    durationLabel.gameObject.SetActive(false);
                    break;

                default:
                    Debug.LogError("Description not defined for the booster with id = " + boosterStaticModel.id);
                    break;
            }

            purchaseButton.label.text = _inGameStaticModel.amount.ToDotSeparated();
            // The disabled button copies the price text, so the cost still shows when the player
            // cannot afford it.
            disabledPurchaseButton.label.text = purchaseButton.label.text;

            RefreshButton();
        }

        public void RefreshButton()
        {
            int gems = _userController.GetResourceAmount("gems");
            // An exact match is enough: with a price of 50 and 50 gems the enabled button is
            // shown.
            if ( gems >= _inGameStaticModel.amount )
            {
                purchaseButton.gameObject.SetActive(true);
                disabledPurchaseButton.gameObject.SetActive(false);
            }
            else
            {
                purchaseButton.gameObject.SetActive(false);
                disabledPurchaseButton.gameObject.SetActive(true);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);

            // These references are cleared on Hide, so a hidden widget needs SetBoosterStaticModel
            // and Show again before it can be clicked.
            boosterStaticModel = null;
            _inGameStaticModel = null;
            _purchaseCallback = null;
        }

        public void OnButtonClick()
        {
            // The balance is checked again here because it can change after RefreshButton last
            // ran.
            int gems = _userController.GetResourceAmount("gems");
            if (gems < _inGameStaticModel.amount)
            {
                return;
            }

            _inGameSystem.Purchase(_inGameStaticModel, "BoosterShop", OnInGamePurchaseFinished);

            // The effect plays as soon as the request is sent, before its result is known.
            ShowUpgradeFx();
        }

        void OnInGamePurchaseFinished(CallInGame call)
        {
            // A result of insufficient resource does nothing, and any code not listed here is
            // ignored too.
            switch ( call.result )
            {
                case ERRO_INGAME:
                    OnPurchaseError(Language.Get("ME_ERROR_INGAME_PURCHASE_DESC", "MESSAGES"));
                    break;
                case ERRO_INSUFFICIENT_RESOURCE:
                    break;
                case SUCCESS:
                    var shopMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
                    shopMenu.RefreshBoosterInventoryNotificationIcon();

                    // The flying widget starts at the icon's world position.
                    var flyingResource = WidgetPool.instance.getObject("FlyingBoosterWidget", true).GetComponent<FlyingResourceWidget>();
                    flyingResource.Init(icon.transform.position);

                    if ( _purchaseCallback != null )
                    {
                        _purchaseCallback();
                    }
                    break;
            }
        }

        void ShowUpgradeFx()
        {
            UIPooledParticle fx = WidgetPool.instance.getObject("FX_UpgradePremiumButton").GetComponent<UIPooledParticle>();

            Transform fxTransform = fx.transform;
            fxTransform.SetParent(transform);
            fxTransform.localPosition = purchaseButton.transform.localPosition;
            fxTransform.localScale = Vector3.one;
            fxTransform.rotation = Quaternion.identity;
            fx.effect.Play();
        }

        private void OnPurchaseError(string description)
        {
            var labelPopup = _menuProvider.GetMenuNow<LabelPopup>("LabelPopup");
            labelPopup.SetTitleText(Language.Get("UI_LABEL_POPUP_TITLE", "UI"));
            labelPopup.SetDescriptionText(description);
            labelPopup.Show();
        }
    }
}
