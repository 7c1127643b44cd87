/*
 * Displays one farm research as a scroller cell, showing level, bonus and upgrade price, and
 * switches the upgrade button between tier-locked, needs-prerequisite, completed, affordable and
 * unaffordable. SetFarmModel, SetResearchModel and SetResearchTierStaticModel must run before
 * Show, which stores per-instance originals and calls Refresh. Refresh loads the farm's price
 * table, and ForceRefreshPrice computes the price and then runs RefreshButtonPrice,
 * RefreshTierState and RefreshButton in that order. In research mode 0 the button buys one level;
 * otherwise it totals as many consecutive levels as current money covers, and RefreshPrice can
 * extend that total later. Holding the button repeats the click callback while the state stays
 * ENABLED, and OnDisable clears all models and the callback.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
    public class ResearchCellView : MonoBehaviour, IEnhancedScrollerCellView
    {
        /// <summary>
        /// Passes the cell as the scroller interface; the handler reads the models through the
        /// public properties.
        /// </summary>
        public delegate void OnResearchCellViewClick(IEnhancedScrollerCellView cellView);

        /// <summary>
        /// TIER_LOCKED makes ForceRefreshPrice, RefreshPrice and RefreshButton return early until
        /// RefreshTierState finds the tier requirement met.
        /// </summary>
        public enum eButtonState
        {
            NONE = 0,
            ENABLED = 1,
            DISABLED = 2,
            COMPLETED = 3,
            TIER_LOCKED = 4
        };

        public Image icon;
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI descriptionLabel;
        public Slider levelBar;
        public Image levelBarFillImage;
        public Image levelFrame;

        public TextMeshProUGUI levelLabel;
        public TextMeshProUGUI bonusLabel;
        public BasicButton upgradeButton;
        public BasicButton disabledUpgradeButton;
        public GameObject completedIconObject;
        public CanvasGroup canvasGroup;
        public RectTransform levelBarFill;
        public TextMeshProUGUI requiredResearchLabel;

        public string cellIdentifier
        {
            get { return "RESEARCH"; }
            set { }
        }

        public int cellIndex { get; set; }
        public int dataIndex { get; set; }
        public bool active { get; set; }
        public bool isInjected { get; set; }

        public ResearchModel researchModel { get; private set; }
        public FarmModel farmModel { get; private set; }
        public ResearchTierStaticModel researchTierStaticModel { get; private set; }

        [Inject] private GameController _gameController;
        [Inject] private ColorLibrary _colorLibrary;
        [Inject] private IAssetProvider _assetProvider;
        [Inject] private MusicSystem _musicSystem;

        /// <summary>
        /// Canvas group alpha applied while the tier is locked; 1 is restored on unlock.
        /// </summary>
        public const float DISABLED_CANVAS_GROUP_ALPHA = 0.5f;
        public const float HOLD_MIN_DURATION = 0.5f;
        public const float HOLD_TICK = 0.1f;

        /// <summary>
        /// Text and bar colours used by RefreshTierState for the unlocked and locked looks.
        /// </summary>
        [SerializeField] private Color darkBlueColor;
        [SerializeField] private Color darkGreyColor;
        [SerializeField] private Color lightGreyColor;
        [SerializeField] private Color lightGreenColor;
        [SerializeField] private Color lightBlueColor;
        [SerializeField] private Image background;
        /// <summary>
        /// Shared by all instances and read once from the colour library on the first Show of any
        /// instance.
        /// </summary>
        private static Color _researchDisabledColor;
        private static bool _isStaticInitialized;
        private OnResearchCellViewClick _clickCallback;
        private double _price;
        private Material _originalUiMaterial;
        private Color _originalLevelFrameColor;
        private bool _isInitialized;
        private eButtonState _buttonState;
        /// <summary>
        /// Counts down from HOLD_MIN_DURATION during a press; OnButtonClick reads it to tell a tap
        /// from a hold that has already fired.
        /// </summary>
        private float _holdTimeLeft;
        private Coroutine _refreshButtonHoldCoroutine;
        /// <summary>
        /// Set when the pointer leaves the button, so the click that follows is ignored.
        /// </summary>
        private bool _hasExitButton;
        /// <summary>
        /// Prerequisite research looked up once from the farm and cleared in OnDisable, because it
        /// belongs to the current farm.
        /// </summary>
        private ResearchModel _requiredResearchModel;
        private bool _requiresResearch;
        private Color _originalRequiredResearchColor;
        /// <summary>
        /// Per-level price table for the farm's type index, filled in Refresh and read by the
        /// multi-level totals.
        /// </summary>
        private double[] _prices;

        public bool requiresResearch
        {
            get { return _requiresResearch; }
        }

        /// <summary>
        /// Number of levels the current _price pays for; ForceRefreshPrice sets it to at least 1.
        /// </summary>
        public int levelsEarned { get; private set; }

        public void SetFarmModel(FarmModel newFarmModel)
        {
            farmModel = newFarmModel;
        }

        public void SetResearchModel(ResearchModel newResearchModel)
        {
            researchModel = newResearchModel;
        }

        public void SetResearchTierStaticModel(ResearchTierStaticModel newResearchTierStaticModel)
        {
            researchTierStaticModel = newResearchTierStaticModel;
        }

        public void SetClickCallback(OnResearchCellViewClick clickCallback)
        {
            _clickCallback = clickCallback;
        }

        /// <summary>
        /// Stops any running hold first, so a reused cell does not go on firing upgrades for its
        /// previous research.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            _hasExitButton = false;

            StopRefreshButtonHold();

            if (!_isStaticInitialized)
            {
                _researchDisabledColor = _colorLibrary.GetAssociatedColor("researchDisabled");
                _isStaticInitialized = true;
            }

            // The originals are taken before RefreshTierState can grey the cell, so an unlocked
            // tier can restore them.
            if (!_isInitialized)
            {
                _originalUiMaterial = icon.material;
                _originalLevelFrameColor = levelFrame.color;
                _originalRequiredResearchColor = requiredResearchLabel.color;
                _isInitialized = true;
            }

            nameLabel.text = Language.Get(researchModel.templateId, "RESEARCHES");
            descriptionLabel.text = string.Format(Language.Get(researchModel.templateId + "_DESC", "RESEARCHES"),
                researchModel.GetDescriptionValue());
            if (!string.IsNullOrEmpty(researchModel.staticModel.icon))
            {
                icon.sprite = _assetProvider.ProvideResourceByName<Sprite>(researchModel.staticModel.icon);
            }

            Refresh();
        }

        public void Refresh()
        {
            int level = researchModel.level;
            levelLabel.text = level.ToString();
            levelBar.value = (float) level / (float) researchModel.staticModel.max_level;
            if (level <= 0)
            {
                bonusLabel.text = string.Empty;
            }
            else
            {
                bonusLabel.text = researchModel.GetBonus();
            }

            var researchMode = ResearchPopup.researchMode;
            int typeIndex = farmModel.staticModel.type_index;

            // Indexed by the farm's type index, so each farm type has its own price curve.
            _prices = researchModel.staticModel.prices[typeIndex];

            // Resetting to NONE lets the tier and button logic re-apply their visuals instead of
            // keeping the last state.
            _buttonState = eButtonState.NONE;
            ForceRefreshPrice();
        }

        /// <summary>
        /// The value is shortened with a unit abbreviation appended after a space when there is
        /// one; the disabled button shows the same text.
        /// </summary>
        private void RefreshButtonPrice()
        {
            string unitAbrev;
            string formattedPriceValue = ExtensionsUtil.ToShortUnit(_price, out unitAbrev);

            if (!string.IsNullOrEmpty(unitAbrev))
            {
                formattedPriceValue += " " + unitAbrev;
            }

            upgradeButton.label.text = formattedPriceValue;
            disabledUpgradeButton.label.text = upgradeButton.label.text;
        }

        public void ForceRefreshPrice()
        {
            if (_buttonState == eButtonState.TIER_LOCKED)
            {
                return;
            }

            var researchMode = ResearchPopup.researchMode;

            int typeIndex = farmModel.staticModel.type_index;

            // One level only, less the farm's discount: a price of 200 with researchCostMultiplier
            // 0.25 gives 150.
            if (researchMode == 0)
            {
                _price = researchModel.GetPrice(typeIndex);
                _price -= _price * farmModel.researchCostMultiplier;

                levelsEarned = 1;
            }
            else
            {
                // Totals consecutive levels while money covers the running sum. For example, at
                // level 2 with discounted prices 100, 200 and 400 for levels 2 to 4 and 350 money:
                // _price starts at 100; level 3 makes 300, which is accepted with levelsEarned 2;
                // level 4 would make 700, so the loop stops. The first level is always counted
                // even when unaffordable, and RefreshButton then disables it.
                int curLevel = researchModel.level;

                _price = ResearchModel.GetPrice(_prices, curLevel);
                _price -= _price * farmModel.researchCostMultiplier;

                int index = curLevel + 1;

                levelsEarned = 1;

                var model = _gameController.model;
                // Stops before max_level, so the total never includes a level past the last one.
                while (index < researchModel.staticModel.max_level)
                {
                    double price = ResearchModel.GetPrice(_prices, index);
                    price -= price * farmModel.researchCostMultiplier;

                    double totalPrice = _price + price;

                    if (model.currentMoney < totalPrice)
                    {
                        break;
                    }

                    _price = totalPrice;

                    index++;
                    levelsEarned++;
                }
            }

            // Tier state is applied before RefreshButton because RefreshButton returns early once
            // the state is TIER_LOCKED.
            RefreshButtonPrice();
            RefreshTierState();
            RefreshButton();
        }

        /// <summary>
        /// Runs only in research mode 1 and while the tier is unlocked; returns whether the price
        /// or button was updated.
        /// </summary>
        public bool RefreshPrice()
        {
            var researchMode = ResearchPopup.researchMode;
            if (researchMode != 1 || _buttonState == eButtonState.TIER_LOCKED)
            {
                return false;
            }

            return BasicRefreshPrice();
        }

        /// <summary>
        /// Updates the multi-level total without restarting: if money fell below a total of more
        /// than one level it recomputes from scratch; otherwise it tries to add levels starting
        /// after those already counted.
        /// </summary>
        private bool BasicRefreshPrice()
        {
            var model = _gameController.model;

            // With levelsEarned 1 there is no recompute here even if money is short; the
            // single-level price stays and the button is left as it is.
            if (levelsEarned > 1 && model.currentMoney < _price)
            {
                ForceRefreshPrice();
                return true;
            }

            // The first level not yet included, for example level 2 with levelsEarned 2 continues
            // at index 4.
            int index = researchModel.level + levelsEarned;

            bool refreshNeeded = false;

            while (index < researchModel.staticModel.max_level)
            {
                double price = ResearchModel.GetPrice(_prices, index);
                price -= price * farmModel.researchCostMultiplier;

                double totalPrice = _price + price;

                if (model.currentMoney < totalPrice)
                {
                    break;
                }

                refreshNeeded = true;
                _price = totalPrice;

                index++;
                levelsEarned++;
            }

            // The state is reset to NONE so RefreshButton re-applies ENABLED or DISABLED for the
            // new total, which its state guards would otherwise skip.
            if (refreshNeeded)
            {
                RefreshButtonPrice();
                _buttonState = eButtonState.NONE;
                RefreshButton();
            }

            return refreshNeeded;
        }

        /// <summary>
        /// The tier is unlocked once the farm's researchLevelsCount reaches the tier's
        /// required_researches. The unlocked look is applied only from NONE or TIER_LOCKED, which
        /// is right after Refresh or at the moment of unlocking, and the locked look is applied
        /// once on entering TIER_LOCKED.
        /// </summary>
        public void RefreshTierState()
        {
            if (farmModel.researchLevelsCount >= researchTierStaticModel.required_researches)
            {
                if (_buttonState == eButtonState.NONE || _buttonState == eButtonState.TIER_LOCKED)
                {
                    icon.material = _originalUiMaterial;
                    disabledUpgradeButton.icon.material = _originalUiMaterial;
                    levelFrame.color = _originalLevelFrameColor;
                    canvasGroup.alpha = 1f;
                    requiredResearchLabel.color = _originalRequiredResearchColor;
                    nameLabel.color = darkBlueColor;
                    background.material = _originalUiMaterial;
                    // A full bar means max level, which is shown in green.
                    if (levelBar.value >= 1f)
                    {
                        levelBarFillImage.color = lightGreenColor;
                        bonusLabel.color = lightGreenColor;
                    }
                    else
                    {
                        levelBarFillImage.color = lightBlueColor;
                        bonusLabel.color = darkBlueColor;
                    }

                    // The level text follows the restored frame colour.
                    levelLabel.color = levelFrame.color;
                    _buttonState = eButtonState.NONE;
                }
            }
            else
            {
                // Greys the cell, shows only the disabled button and records TIER_LOCKED, which
                // makes later button refreshes return early.
                if (_buttonState != eButtonState.TIER_LOCKED)
                {
                    var greyscaleUiMaterial = _gameController.greyscaleUiMaterial;
                    icon.material = greyscaleUiMaterial;
                    disabledUpgradeButton.icon.material = greyscaleUiMaterial;
                    levelFrame.color = _researchDisabledColor;
                    canvasGroup.alpha = DISABLED_CANVAS_GROUP_ALPHA;
                    requiredResearchLabel.color = descriptionLabel.color;
                    nameLabel.color = darkGreyColor;
                    background.material = greyscaleUiMaterial;
                    bonusLabel.color = lightGreyColor;
                    levelLabel.color = lightGreyColor;
                    completedIconObject.SetActive(false);
                    disabledUpgradeButton.gameObject.SetActive(true);
                    upgradeButton.gameObject.SetActive(false);
                    requiredResearchLabel.gameObject.SetActive(false);
                    _buttonState = eButtonState.TIER_LOCKED;
                }
            }
        }

        /// <summary>
        /// PLANTS_INCR_PER_MIN researches other than the manager research also need the
        /// "UNLOCK_MANAGER" research to have at least one level.
        /// </summary>
        public void RefreshButton()
        {
            if (researchModel.type == ResearchStaticModel.eResearchType.PLANTS_INCR_PER_MIN && researchModel.templateId != FarmSystem.MANAGER_RESEARCH_ID)
            {
                if (_requiredResearchModel == null)
                {
                    _requiredResearchModel = farmModel.GetResearch("UNLOCK_MANAGER");
                }

                // The first call without the prerequisite hides both buttons and the completed
                // icon and shows the required-research label; later calls stop at the
                // _requiresResearch check below.
                if (_requiredResearchModel.dynamicModel.level == 0)
                {
                    if (!_requiresResearch)
                    {
                        _requiresResearch = true;

                        disabledUpgradeButton.gameObject.SetActive(false);
                        upgradeButton.gameObject.SetActive(false);
                        completedIconObject.SetActive(false);
                        requiredResearchLabel.gameObject.SetActive(true);

                        return;
                    }
                }
                else
                {
                    // Once the prerequisite is owned the flag is cleared and the state reset to
                    // NONE, unless it is COMPLETED or TIER_LOCKED, so the checks below rebuild the
                    // buttons.
                    if (_requiresResearch)
                    {
                        _requiresResearch = false;
                        if (_buttonState != eButtonState.COMPLETED && _buttonState != eButtonState.TIER_LOCKED)
                        {
                            _buttonState = eButtonState.NONE;
                        }
                    }
                }
            }

            if (_requiresResearch || _buttonState == eButtonState.COMPLETED ||
                _buttonState == eButtonState.TIER_LOCKED)
            {
                return;
            }

            // Max level is final: the completed icon replaces both buttons and the state stays
            // COMPLETED until Refresh.
            if (researchModel.level >= researchModel.staticModel.max_level)
            {
                _buttonState = eButtonState.COMPLETED;
                disabledUpgradeButton.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(false);
                completedIconObject.SetActive(true);
                requiredResearchLabel.gameObject.SetActive(false);
                return;
            }

            if (_buttonState == eButtonState.NONE)
            {
                completedIconObject.SetActive(false);
            }

            var model = _gameController.model;

            // _price may be a multi-level total; the state guards skip SetActive calls when the
            // shown button is already correct.
            if (model.currentMoney < _price)
            {
                if (_buttonState != eButtonState.DISABLED)
                {
                    _buttonState = eButtonState.DISABLED;
                    disabledUpgradeButton.gameObject.SetActive(true);
                    upgradeButton.gameObject.SetActive(false);
                    requiredResearchLabel.gameObject.SetActive(false);
                }
            }
            else if (_buttonState != eButtonState.ENABLED)
            {
                _buttonState = eButtonState.ENABLED;
                disabledUpgradeButton.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(true);
                requiredResearchLabel.gameObject.SetActive(false);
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
        /// Hide deactivates the GameObject, which stops its coroutines, so only the reference is
        /// cleared here; _requiresResearch is reset so the next setup shows the prerequisite label
        /// again if needed.
        /// </summary>
        void OnDisable()
        {
            _clickCallback = null;
            researchModel = null;
            farmModel = null;
            researchTierStaticModel = null;
            _requiredResearchModel = null;
            _refreshButtonHoldCoroutine = null;
            _requiresResearch = false;
        }

        /// <summary>
        /// Each press clears the exit flag and starts the hold timer.
        /// </summary>
        public void OnButtonPointerDown()
        {
            _hasExitButton = false;
            _refreshButtonHoldCoroutine = StartCoroutine(RefreshButtonHold());
        }

        public void OnButtonPointerUp()
        {
            StopRefreshButtonHold();
        }

        public void OnButtonPointerExit()
        {
            _hasExitButton = true;
            StopRefreshButtonHold();
        }

        /// <summary>
        /// Waits HOLD_MIN_DURATION of frame time, then calls Upgrade and plays a click sound every
        /// HOLD_TICK for as long as _buttonState is ENABLED; it ends when another refresh changes
        /// the state or when the coroutine is stopped.
        /// </summary>
        private System.Collections.IEnumerator RefreshButtonHold()
        {
            _holdTimeLeft = HOLD_MIN_DURATION;

            while (_holdTimeLeft >= 0f)
            {
                yield return null;
                _holdTimeLeft -= Time.deltaTime;
            }

            while (_buttonState == eButtonState.ENABLED)
            {
                Upgrade();
                _musicSystem.PlayButtonClick();
                yield return new WaitForSeconds(HOLD_TICK);
            }
        }

        private void StopRefreshButtonHold()
        {
            if (_refreshButtonHoldCoroutine != null)
            {
                StopCoroutine(_refreshButtonHoldCoroutine);
                _refreshButtonHoldCoroutine = null;
            }
        }

        public void OnButtonClick()
        {
            // Ignores the click when a hold has already fired upgrades (coroutine running and
            // timer elapsed) or when the pointer left the button.
            if ((_refreshButtonHoldCoroutine != null && _holdTimeLeft <= 0f) || _hasExitButton)
            {
                return;
            }

            // The hold is stopped first, so a tap gives exactly one upgrade.
            StopRefreshButtonHold();
            Upgrade();
        }

        /// <summary>
        /// Logs an error at max level; otherwise passes the cell to the callback, which performs
        /// the upgrade.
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

        /// <summary>
        /// Same three pooled effects as the premium cell but with the standard effect names; the
        /// bar effect sits at the fill's right edge, taken from corner index 3.
        /// </summary>
        public void ShowUpgradeFx()
        {
            UIPooledParticle upgradeFx = WidgetPool.instance.getObject("FX_UpgradeButton", true).GetComponent<UIPooledParticle>();
            Transform upgradeFxt = upgradeFx.transform;
            upgradeFxt.SetParent(transform);

            upgradeFxt.localPosition = upgradeButton.transform.localPosition;
            upgradeFxt.localScale = Vector3.one;
            upgradeFxt.rotation = Quaternion.identity;
            upgradeFx.effect.Play();

            Vector3[] corners = new Vector3[4];
            levelBarFill.GetLocalCorners(corners);
            Vector3 barEnds = corners[3];

            UIPooledParticle barUpgradeFx = WidgetPool.instance.getObject("FX_EffectBar", true).GetComponent<UIPooledParticle>();
            barUpgradeFx.SetParentTransform(levelBarFill);
            Transform barUpgradeFxt = barUpgradeFx.transform;
            barUpgradeFxt.localPosition = new Vector3(barEnds.x, 0, 0);
            barUpgradeFx.effect.Play();

            if (researchModel.level >= researchModel.staticModel.max_level)
            {
                UIPooledParticle completedFx = WidgetPool.instance.getObject("FX_CompleteResearch", true).GetComponent<UIPooledParticle>();
                completedFx.SetParentTransform(transform);
                completedFx.effect.Play();
            }
        }
    }
}
