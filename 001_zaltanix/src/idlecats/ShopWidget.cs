/*
 * Shop entry button for one in-app product. SetInAppStaticModel, and optionally
 * SetPurchaseCallback, come before Show, which fills title, amount, an optional ancient seeds
 * line, featured frame, icon and price. A click shows a wait popup, locks gems on the main menu
 * and starts the purchase through InAppSystem. OnInAppPurchaseFinished hides the popup and
 * branches on the result code. On success it plays flying gems and fires the callback, delayed by
 * an arcane loading sequence and an 11 second wait when the product includes ancient seeds. Hide
 * clears the model and callback.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.coreserver.calls.inapp;
using zaltanix.inapp;
using zaltanix.ui;
using zaltanix.corebase.user;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats {
    public class ShopWidget : BasicButton {
        public delegate void OnPurchase();

        public TextMeshProUGUI title;

        public TextMeshProUGUI amountLabel;

        public TextMeshProUGUI ancientSeedsLabel;

        public Image featuredFrame;

        public TextMeshProUGUI featuredLabel;

        public TextMeshProUGUI priceLabel;

        [Inject] private IAssetProvider _assetProvider;

        [Inject] private InAppSystem _inAppSystem;

        [Inject] private NativeInAppSystem _nativeInAppSystem;

        [Inject] private ColorLibrary _colorLibrary;

        [Inject] private MenuProvider _menuProvider;

        [Inject] private GameController _gameController;

        [Inject] private UserController _userController;

        public corebase.InAppStaticModel inAppStaticModel { get; private set; }

        private OnPurchase _purchaseCallback;

        public void SetPurchaseCallback(OnPurchase newPurchaseCallback) {
            _purchaseCallback = newPurchaseCallback;
        }

        public void SetInAppStaticModel(corebase.InAppStaticModel newInAppStaticModel) {
            this.inAppStaticModel = newInAppStaticModel;
        }

        public void Show() {
            this.gameObject.SetActive(true);

            // Resource slot 0 is the product's main resource, shown as title and amount.
            InitCommon(inAppStaticModel.GetResourceType(0), inAppStaticModel.GetResourceAmount(0), inAppStaticModel.featured);
            // The second line appears only when slot 1 is ancient seeds with a positive amount.
            if (inAppStaticModel.GetResourceType(1) == "ancient_seeds" && inAppStaticModel.GetResourceAmount(1) > 0) {
                ancientSeedsLabel.gameObject.SetActive(true);
                ancientSeedsLabel.text = string.Format(Language.Get("UI_SHOP_WIDGET_ANCIENT_SEEDS", "UI"), inAppStaticModel.GetResourceAmount(1).ToDotSeparated("N0"));
            } else {
                ancientSeedsLabel.gameObject.SetActive(false);
            }
            icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(inAppStaticModel.icon, false);

            SetPrice();
        }

        public void Hide() {
            this.gameObject.SetActive(false);
            inAppStaticModel = null;
            _purchaseCallback = null;
        }

        private void InitCommon(string resourceId, int amount, string featured) {
            title.text = Language.Get(resourceId, "RESOURCES");

            amountLabel.text = amount.ToDotSeparated("N0");

            // The featured key serves both as a colour key and as a localization key; an empty or
            // null key hides the frame.
            if (!string.IsNullOrEmpty(featured)) {
                featuredFrame.gameObject.SetActive(true);
                featuredFrame.color = _colorLibrary.GetAssociatedColor(featured);
                featuredLabel.text = Language.Get(featured, "UI");
            } else {
                featuredFrame.gameObject.SetActive(false);
            }
        }

        private void SetPrice() {
            string currencySymbol;
            // The store price is used only when native products are loaded and contain this SKU;
            // otherwise the static pseudoprice is shown.
            if (_nativeInAppSystem.areNativeInAppsLoaded && _nativeInAppSystem.nativeInApps.ContainsKey(inAppStaticModel.sku)) {
                NativeInApp nativeInApp = _nativeInAppSystem.nativeInApps[inAppStaticModel.sku];
                // A store price of exactly zero shows the localized free text instead of a number.
                if (nativeInApp.priceValue == 0f) {
                    currencySymbol = Language.Get("UI_SHOP_FREE", "UI");
                } else if (string.IsNullOrEmpty(nativeInApp.currencySymbol)) {
                    // Without a currency symbol the store's own price string is shown as is.
                    currencySymbol = nativeInApp.price;
                } else {
                    currencySymbol = nativeInApp.currencySymbol + " " + nativeInApp.priceValue.ToString();
                }
            } else {
                // Fallback example: pseudoprice 5 shows "$ 5".
                currencySymbol = "$ " + inAppStaticModel.pseudoprice.ToDotSeparated("N0");
            }
            priceLabel.text = currencySymbol;
        }

        public void OnButtonClick() {
            ShowWaitPopup();

            MainMenu mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
            // Gems stay locked during the purchase; the error and -1 branches unlock them.
            mainMenu.LockGems();
            _inAppSystem.Purchase(inAppStaticModel, "Shop", OnInAppPurchaseFinished);
        }

        private void ShowWaitPopup() {
            WaitPopup waitPopup = _menuProvider.GetMenuNow<WaitPopup>("WaitPopup");
            waitPopup.SetDescriptionText(Language.Get("ME_WAIT_PURCHASE_DESC", "MESSAGES"));
            waitPopup.Show();
        }

        private void OnInAppPurchaseFinished(CallInApp call) {
            WaitPopup waitPopup = _menuProvider.GetMenuNow<WaitPopup>("WaitPopup");
            waitPopup.Hide();
            // Result codes 2, -1 and 1 are handled; any other code only hides the wait popup.
            switch (call.result) {
                case 2:
                    MainMenu mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
                    mainMenu.UnlockGems();
                    OnPurchaseError(Language.Get("ME_ERROR_INAPP_PURCHASE_DESC", "MESSAGES"));
                    break;
                case -1:
                    mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
                    mainMenu.UnlockGems();
                    break;
                case 1:
                    if (inAppStaticModel.GetResourceType(1) == "ancient_seeds" && inAppStaticModel.GetResourceAmount(1) > 0) {
                        // PURCHASE HAS ARCANE CURRENCY
                        int deltaAncientSeeds = inAppStaticModel.GetResourceAmount(1);
                        int currentAncientSeeds = _userController.GetResourceAmount("ancient_seeds");
                        // Subtracts the purchased amount from the current balance, e.g. 150 held
                        // and 50 bought gives 100; both values go to ShowArcaneLoading.
                        currentAncientSeeds -= deltaAncientSeeds;
                        _gameController.ShowArcaneLoading(deltaAncientSeeds, currentAncientSeeds);
                        // Started by name, so it depends on the coroutine method keeping that
                        // name. Deactivating this GameObject within the 11 seconds stops the
                        // coroutine, and then the gems and the callback never run.
                        StartCoroutine("WaitAndShowFlyingGems");
                    } else {
                        ShowFlyingGems();
                        if (_purchaseCallback != null) {
                            _purchaseCallback();
                        }
                    }
                    break;
            }
        }

        private IEnumerator WaitAndShowFlyingGems() {
            yield return new WaitForSeconds(11.0f);
            ShowFlyingGems();
            if (_purchaseCallback != null) {
                _purchaseCallback();
            }
        }

        private void OnPurchaseError(string description) {
            LabelPopup labelPopup = _menuProvider.GetMenuNow<LabelPopup>("LabelPopup");
            labelPopup.SetTitleText(Language.Get("UI_LABEL_POPUP_TITLE", "UI"));
            labelPopup.SetDescriptionText(description);
            labelPopup.Show();
        }

        private void ShowFlyingGems() {
            // The flying gems come from a shared pool and start at this button's position.
            FlyingResourceWidget flyingResourceWidget = WidgetPool.instance.getObject("FlyingGemsWidget", true).GetComponent<FlyingResourceWidget>();
            flyingResourceWidget.Init(this.transform.position);
        }
    }
}
