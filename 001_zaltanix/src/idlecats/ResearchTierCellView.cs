/*
 * Scroller cell showing a research tier heading and, while the farm has not yet reached the
 * research levels the tier requires, how many are still missing. The owning scroller sets the farm
 * and tier models before Show, which writes the localized tier label and calls RefreshTierState.
 * The scroller calls RefreshTierState again whenever the farm's research level count changes.
 * OnDisable drops the references, so a recycled cell needs fresh models before its next Show.
 */
using TMPro;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using Zaltanix.Core.Game.Utils.ExtensionMethods;

namespace zaltanix.idlecats {
    public class ResearchTierCellView : MonoBehaviour, IEnhancedScrollerCellView {
        public TextMeshProUGUI tierLabel;

        public TextMeshProUGUI researchRequiredLabel;

        public GameObject researchRequiredWidget;

        /// <summary>
        /// Fixed identifier; assignments through the setter are ignored.
        /// </summary>
        public string cellIdentifier {
            get { return "TIER"; }
            set { }
        }

        public int cellIndex { get; set; }

        public int dataIndex { get; set; }

        public bool active { get; set; }

        public bool isInjected { get; set; }

        public FarmModel farmModel { get; private set; }

        public ResearchTierStaticModel researchTierStaticModel { get; private set; }

        private ResearchCellView.OnResearchCellViewClick _clickCallback;

        public void SetFarmModel(FarmModel newFarmModel) {
            farmModel = newFarmModel;
        }

        public void SetResearchTierStaticModel(ResearchTierStaticModel newResearchTierStaticModel) {
            researchTierStaticModel = newResearchTierStaticModel;
        }

        public void SetClickCallback(ResearchCellView.OnResearchCellViewClick clickCallback) {
            _clickCallback = clickCallback;
        }

        public void Show() {
            this.gameObject.SetActive(true);

            // The tier id is substituted into the localized format string.
            tierLabel.text = string.Format(Language.Get("UI_RESEARCH_TIER_CELL_VIEW_TIER", "UI"), researchTierStaticModel.id);

            RefreshTierState();
        }

        public void RefreshTierState() {
            // Example: required_researches 10 and researchLevelsCount 7 gives 3, shown in the
            // label; at 10 or more levels the result is zero or negative and the widget is hidden.
            int researchRequired = researchTierStaticModel.required_researches - farmModel.researchLevelsCount;
            if (researchRequired > 0) {
                researchRequiredLabel.text = researchRequired.ToDotSeparated("N0");
                researchRequiredWidget.SetActive(true);
            } else {
                researchRequiredWidget.SetActive(false);
            }
        }

        public void Hide() {
            this.gameObject.SetActive(false);
        }

        public void RefreshCellView() {
        }

        /// <summary>
        /// Clearing here means any RefreshTierState call before new models are set would fail on
        /// null.
        /// </summary>
        private void OnDisable() {
            _clickCallback = null;
            farmModel = null;
            researchTierStaticModel = null;
        }
    }
}
