/*
 * Displays one premium research entry as a scroller cell: name, description, icon, level bar,
 * bonus and an action button chosen from the level, the offline flag, whether the research is sold
 * as a store purchase, and the player's premium resource balance. SetResearchModel must run before
 * Show, because Show and Refresh read researchModel without null checks. Show loads shared colours
 * once per class and the frame colour once per instance, then calls Refresh, which recomputes the
 * price and resets the button state before RefreshFrame and RefreshButton. A click is locked by
 * _isProcessing until SetProcessed is called, and the upgrade itself is left to the registered
 * click callback. OnDisable clears the model and callback, so a reused cell must be set up again.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.inapp;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Frameworks.MVC;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
    public class PremiumResearchWidget : MonoBehaviour, IEnhancedScrollerCellView
    {
        public Image frame;
        public Image icon;
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI descriptionLabel;
        public Slider levelBar;
        public TextMeshProUGUI levelLabel;
        public TextMeshProUGUI bonusLabel;
        public BasicButton priceButton;
        public BasicButton upgradeButton;
        public BasicButton disabledUpgradeButton;
        public GameObject completedIconObject;
        public RectTransform levelBarFill;
        public TextMeshProUGUI requiresOnlineLabel;

        /// <summary>
        /// Receives the cell itself, so the handler can read researchModel and later call
        /// SetProcessed or ShowUpgradeFx on the same cell.
        /// </summary>
        public delegate void OnResearchCellViewClick(PremiumResearchWidget cellView);

        /// <summary>
        /// NONE means the button has not been decided since the last Refresh, and only then is the
        /// offline check made; COMPLETED makes RefreshButton return at once until Refresh resets
        /// it.
        /// </summary>
        public enum eButtonState
        {
            NONE = 0,
            ENABLED = 1,
            DISABLED = 2,
            COMPLETED = 3,
            OFFLINE = 4
        };

        /// <summary>
        /// Always reports "RESEARCH"; assigned values are discarded.
        /// </summary>
        public string cellIdentifier {
            get { return "RESEARCH"; }
            set { }
        }

        public int cellIndex { get; set; }
        public int dataIndex { get; set; }
        public bool active { get; set; }
        public bool isInjected { get; set; }

        public ResearchModel researchModel { get; private set; }
        [Inject] private GameController _gameController;
        [Inject] private GameStaticModel _gameStaticModel;
        [Inject] private UserController _userController;
        [Inject] private ColorLibrary _colorLibrary;

        [Inject] private NativeInAppSystem _nativeInAppSystem;
        [Inject] private IAssetProvider _assetProvider;


        public const float HOLD_MIN_DURATION = 0.5f;
        public const float HOLD_TICK = 0.1f;

        /// <summary>
        /// Shared by every instance and read from the colour library on the first Show of any
        /// instance, guarded by _isStaticInitialized.
        /// </summary>
        private static Color _frameGreyColor;
        private static Color _framePurpleColor;
        private static Color _frameYellowColor;

        private static Color _requiresOnlinePurpleFrameColor;
        private static Color _requiresOnlineGreyFrameColor;

        private static bool _isStaticInitialized;

        private OnResearchCellViewClick _clickCallback;
        private double _price;
        /// <summary>
        /// Captured on the first Show, before RefreshFrame first overwrites the frame colour.
        /// </summary>
        private Color _originalFrameColor;
        private bool _isInitialized;
        private eButtonState _buttonState;
        private InAppStaticModel _inappModel;

        /// <summary>
        /// Set by OnButtonClick and cleared only by SetProcessed or OnDisable, so clicks are
        /// ignored while one is in progress.
        /// </summary>
        private bool _isProcessing;

        /// <summary>
        /// Also resolves the store entry: a non-empty in_app id is looked up in the static model,
        /// otherwise _inappModel becomes null so no entry from a previous research remains.
        /// </summary>
        public void SetResearchModel(ResearchModel newResearchModel)
        {
            researchModel = newResearchModel;

            if (!string.IsNullOrEmpty(newResearchModel.staticModel.in_app))
            {
                _inappModel = _gameStaticModel.GetInApp(newResearchModel.staticModel.in_app);
            }
            else
            {
                _inappModel = null;
            }
        }

        public void SetClickCallback(OnResearchCellViewClick clickCallback)
        {
            _clickCallback = clickCallback;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            if (!_isStaticInitialized)
            {
                _frameGreyColor = _colorLibrary.GetAssociatedColor("premiumResearchFrameGrey");
                _framePurpleColor = _colorLibrary.GetAssociatedColor("premiumResearchFramePurple");
                _frameYellowColor = _colorLibrary.GetAssociatedColor("premiumResearchFrameYellow");

                _requiresOnlinePurpleFrameColor = _colorLibrary.GetAssociatedColor("premiumResearchRequiresOnlineFramePurple");
                _requiresOnlineGreyFrameColor = _colorLibrary.GetAssociatedColor("premiumResearchRequiresOnlineFrameGrey");
                _isStaticInitialized = true;
            }

            // The per-instance flag keeps the prefab's own frame colour from being replaced by a
            // colour set in an earlier Refresh.
            if (!_isInitialized)
            {
                _originalFrameColor = frame.color;

                _isInitialized = true;
            }

            nameLabel.text = Language.Get(researchModel.templateId, "RESEARCHES");
            // The localized description is a format string whose placeholder is filled with the
            // research's description value.
            descriptionLabel.text = string.Format(Language.Get(researchModel.templateId + "_DESC", "RESEARCHES"),
                researchModel.GetDescriptionValue());
            // With an empty icon name the sprite is left unchanged, so a reused cell keeps
            // whatever sprite it showed before.
            if (!string.IsNullOrEmpty(researchModel.staticModel.icon))
            {
                icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(researchModel.staticModel.icon);
            }

            Refresh();
        }

        public void Refresh()
        {
            levelLabel.text = researchModel.level.ToString();
            // Fraction of max level, for example level 3 with max_level 10 gives 0.3.
            levelBar.value = (float) researchModel.level / (float) researchModel.staticModel.max_level;
            // No bonus is shown until at least one level is owned.
            if (researchModel.level <= 0)
            {
                bonusLabel.text = string.Empty;
            }
            else
            {
                bonusLabel.text = researchModel.GetBonus();
            }

            // Asks for the price with index 0, whereas ResearchCellView passes the farm's type
            // index.
            _price = researchModel.GetPrice(0);
            // Truncated only for the label, for example 1234.9 shows as 1234; _price keeps the
            // full value for the affordability check in RefreshButton.
            int price = (int) _price;
            upgradeButton.label.text = price.ToDotSeparated();
            disabledUpgradeButton.label.text = upgradeButton.label.text;

            // Without this reset a previous COMPLETED state would make RefreshButton return early
            // and the offline check would be skipped.
            _buttonState = eButtonState.NONE;

            RefreshFrame();
            RefreshButton();
        }

        /// <summary>
        /// Yellow at max level, grey at level 0 and purple otherwise; the requires-online label
        /// takes the matching tint and is hidden once the research is complete.
        /// </summary>
        public void RefreshFrame()
        {
            if (researchModel.level >= researchModel.staticModel.max_level)
            {
                frame.color = _frameYellowColor;
                requiresOnlineLabel.gameObject.SetActive(false);
            }
            else
            {
                if (researchModel.level == 0)
                {
                    frame.color = _frameGreyColor;
                    requiresOnlineLabel.color = _requiresOnlineGreyFrameColor;
                }
                else
                {
                    frame.color = _framePurpleColor;
                    requiresOnlineLabel.color = _requiresOnlinePurpleFrameColor;
                }
            }
        }

        /// <summary>
        /// Checks in order: already completed, max level reached, offline, store-sold research,
        /// then premium resource balance against _price.
        /// </summary>
        public void RefreshButton()
        {
            if (_buttonState == eButtonState.COMPLETED)
            {
                return;
            }

            if (researchModel.level >= researchModel.staticModel.max_level)
            {
                _buttonState = eButtonState.COMPLETED;
                disabledUpgradeButton.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(false);
                priceButton.gameObject.SetActive(false);

                completedIconObject.SetActive(true);
                return;
            }

            // The offline check runs only while the state is NONE, which is right after Refresh;
            // OFFLINE hides all three buttons and shows the requires-online label.
            if (_buttonState == eButtonState.NONE)
            {
                completedIconObject.SetActive(false);
                if (_userController.View.Model.isOffline)
                {
                    requiresOnlineLabel.gameObject.SetActive(true);
                    disabledUpgradeButton.gameObject.SetActive(false);
                    upgradeButton.gameObject.SetActive(false);
                    priceButton.gameObject.SetActive(false);
                    _buttonState = eButtonState.OFFLINE;
                    return;
                }
                else
                {
                    requiresOnlineLabel.gameObject.SetActive(false);
                }

            }

            // A store-sold research shows only the price button and leaves _buttonState as it is.
            if (researchModel.staticModel.is_in_app)
            {
                SetPrice();
                priceButton.gameObject.SetActive(true);
                disabledUpgradeButton.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(false);

                return;
            }

            var model = _gameController.model;

            string premiumResId = _gameStaticModel.GetPremiumResourceId();

            // The balance is compared with the untruncated _price; a shortfall shows the disabled
            // button and records DISABLED.
            if (_userController.GetResourceAmount(premiumResId) < _price)
            {
                _buttonState = eButtonState.DISABLED;
                disabledUpgradeButton.gameObject.SetActive(true);
                upgradeButton.gameObject.SetActive(false);
                priceButton.gameObject.SetActive(false);
            }
            else
            {
                _buttonState = eButtonState.ENABLED;
                disabledUpgradeButton.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(true);
                priceButton.gameObject.SetActive(false);
            }
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void RefreshCellView()
        {
        }

        /// <summary>
        /// Clears the click lock, callback and model when the cell is disabled, so a pooled cell
        /// never calls back for a research it no longer shows.
        /// </summary>
        private void OnDisable()
        {
            _isProcessing = false;
            _clickCallback = null;
            researchModel = null;
        }

        /// <summary>
        /// Sets the lock before calling Upgrade; if Upgrade returns early at max level the lock
        /// still stays set until SetProcessed or OnDisable.
        /// </summary>
        public void OnButtonClick()
        {
            if (_isProcessing)
            {
                return;
            }

            _isProcessing = true;
            Upgrade();
        }


        /// <summary>
        /// Logs an error and does nothing at max level; otherwise passes the cell to the callback,
        /// which performs the upgrade.
        /// </summary>
        private void Upgrade()
        {
            var model = _gameController.model;

            if (researchModel.level >= researchModel.staticModel.max_level)
            {
                Debug.LogError("CAN'T UPGRADE RESEARCH MAX LEVEL");
                return;
            }

            if (_clickCallback != null)
            {
                _clickCallback(this);
            }
        }

        public void SetProcessed()
        {
            _isProcessing = false;
        }


        /// <summary>
        /// Plays three pooled effects: one at the upgrade button, one at the right end of the level
        /// bar fill, and a completion effect if the research is now at max level.
        /// </summary>
        public void ShowUpgradeFx()
        {
            UIPooledParticle upgradeFx = WidgetPool.instance.getObject("FX_UpgradePremiumButton", true).GetComponent<UIPooledParticle>();
            Transform upgradeFxt = upgradeFx.transform;
            upgradeFxt.SetParent(transform);
            upgradeFxt.localPosition = upgradeButton.transform.localPosition;
            upgradeFxt.localScale = Vector3.one;
            upgradeFxt.rotation = Quaternion.identity;
            upgradeFx.effect.Play();
            
            Vector3[] corners = new Vector3[4];
            levelBarFill.GetLocalCorners(corners);
            // GetLocalCorners fills bottom-left, top-left, top-right and bottom-right, so index 3
            // gives the right edge of the fill.
            Vector3 barEnds = corners[3];

            UIPooledParticle barUpgradeFx = WidgetPool.instance.getObject("FX_EffectPremiumBar", true).GetComponent<UIPooledParticle>();
            barUpgradeFx.SetParentTransform(levelBarFill);
            Transform barUpgradeFxt = barUpgradeFx.transform;
            // Places the bar effect at the fill's right edge on x and at the fill's local origin
            // on y.
            barUpgradeFxt.localPosition = new Vector3(barEnds.x, 0, 0);
            barUpgradeFx.effect.Play();

            if (researchModel.level >= researchModel.staticModel.max_level)
            {
                UIPooledParticle completedFx = WidgetPool.instance.getObject("FX_CompletePremiumResearch", true).GetComponent<UIPooledParticle>();
                completedFx.SetParentTransform(transform);
                completedFx.effect.Play();
            }
        }

        /// <summary>
        /// Prefers the loaded store entry for the SKU: a zero price shows the localized free label,
        /// a missing currency symbol uses the store's price string, otherwise the symbol and value
        /// are joined; if no store data is available it falls back to the pseudoprice behind "$ ".
        /// </summary>
        private void SetPrice()
        {
            string price;
            if (_nativeInAppSystem.areNativeInAppsLoaded && _nativeInAppSystem.nativeInApps.ContainsKey(_inappModel.sku))
            {
                var nativeInapp = _nativeInAppSystem.nativeInApps[_inappModel.sku];
                if (nativeInapp.priceValue == 0)
                {
                    price = Language.Get("UI_SHOP_FREE", "UI");
                }
                else if (string.IsNullOrEmpty(nativeInapp.currencySymbol))
                {
                    price = nativeInapp.price;
                }
                else
                {
                    price = nativeInapp.currencySymbol + " " + nativeInapp.priceValue;
                }
            }
            else
            {
                price = "$ " + _inappModel.pseudoprice.ToDotSeparated();
            }

            priceButton.label.text = price;
        }
    }
}
