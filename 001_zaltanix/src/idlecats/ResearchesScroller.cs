/*
 * Supplies an EnhancedScroller with a farm's researches, inserting a tier header row before the
 * first research of each higher tier. Show flattens the research list into two parallel lists, a
 * row type and an index per row, then reloads the scroller, which calls back for the row count,
 * row sizes and views. GetCellView fills a pooled view from those lists and the farm model. Update
 * polls the farm every frame, refreshing tier state of visible cells when the research level count
 * changes and prices and buttons on every frame. SetFarmModel and SetClickCallback must be called
 * before Show.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenject;
using System;
using EnhancedUI.EnhancedScroller;
using zaltanix.injection;
using DG.Tweening;

namespace zaltanix.idlecats {
    public class ResearchesScroller : MonoBehaviour, IEnhancedScrollerDelegate {
        public enum eCellType {
            TIER,
            RESEARCH,
            MANAGER_RESEARCH
        }

        [Inject] private GameController _gameController;

        [Inject] private GameStaticModel _gameStaticModel;

        public EnhancedScroller enhancedScroller;

        public ResearchCellView researchCellViewPrefab;

        public ManagerResearchCellView managerResearchCellViewPrefab;

        public ResearchTierCellView researchTierCellViewPrefab;

        /// <summary>
        /// One entry per scroller row, indexed by the scroller's dataIndex.
        /// </summary>
        private List<eCellType> _cellTypes = new List<eCellType>();

        /// <summary>
        /// Parallel to _cellTypes: a tier number for TIER rows, otherwise an index into
        /// _farmModel.researches.
        /// </summary>
        private List<int> _researchIndexes = new List<int>();

        private ResearchCellView.OnResearchCellViewClick _clickCallback;

        private FarmModel _farmModel;

        /// <summary>
        /// Last seen research level count, compared in Update to detect a change.
        /// </summary>
        private int _previousResearchLevelsCount;

        /// <summary>
        /// Scroll position handed to ReloadData when Show rebuilds the rows.
        /// </summary>
        private float _startingScrollPosition;

        public List<eCellType> cellTypes {
            get { return _cellTypes; }
        }

        public void SetStartingScrollPosition(float newStartingScrollPosition) {
            _startingScrollPosition = newStartingScrollPosition;
        }

        public void SetFarmModel(FarmModel farmModel) {
            _farmModel = farmModel;
        }

        public void SetClickCallback(ResearchCellView.OnResearchCellViewClick clickCallback) {
            _clickCallback = clickCallback;
        }

        public void Show() {
            this.gameObject.SetActive(true);

            // The delegate must be set before ReloadData so the scroller queries this object for
            // counts, sizes and views.
            enhancedScroller.Delegate = this;

            cellTypes.Clear();
            _researchIndexes.Clear();
            // Starts at 0, so the first research with tier 1 or above gets a header; researches
            // with tier 0 or below never get one.
            int researchTier = 0;
            for (int i = 0; i < _farmModel.researches.Count; i++) {
                ResearchModel researchModel = _farmModel.researches[i];
                // A header is added only when the tier rises. Example: tiers 1, 1, 2 give rows
                // TIER(1), RESEARCH(0), RESEARCH(1), TIER(2), RESEARCH(2); a lower tier appearing
                // later in the list gets no header.
                if (researchModel.tier > researchTier) {
                    _cellTypes.Add(eCellType.TIER);
                    _researchIndexes.Add(researchModel.tier);
                    researchTier = researchModel.tier;
                }
                // Manager unlock researches use their own, taller view type.
                if (researchModel.templateId == "UNLOCK_MANAGER") {
                    _cellTypes.Add(eCellType.MANAGER_RESEARCH);
                    _researchIndexes.Add(i);
                } else {
                    _cellTypes.Add(eCellType.RESEARCH);
                    _researchIndexes.Add(i);
                }
            }
            // Snapshot taken here so the next Update does not treat the freshly built rows as
            // changed.
            _previousResearchLevelsCount = _farmModel.researchLevelsCount;
            enhancedScroller.ReloadData(_startingScrollPosition);
        }

        public void Hide() {
            this.gameObject.SetActive(false);

            // Nulling the farm model also makes Update return early until Show runs again.
            _clickCallback = null;
            _farmModel = null;
            _cellTypes.Clear();
        }

        private void Update() {
            if (_farmModel == null) {
                return;
            }
            // Tier state depends only on the research level count, so it is refreshed just when
            // that count changes.
            if (_previousResearchLevelsCount != _farmModel.researchLevelsCount) {
                _previousResearchLevelsCount = _farmModel.researchLevelsCount;
                for (int i = 0; i < enhancedScroller.activeCellViews.Count; i++) {
                    IEnhancedScrollerCellView cellView = enhancedScroller.activeCellViews[i];
                    // The row type is found from the view's dataIndex; each cast relies on views
                    // of that type coming from the matching prefab.
                    switch (_cellTypes[cellView.dataIndex]) {
                        case eCellType.MANAGER_RESEARCH: {
                                ManagerResearchCellView researchCellView = (ManagerResearchCellView)cellView;
                                researchCellView.RefreshTierState();
                            }
                            break;
                        case eCellType.RESEARCH: {
                                ResearchCellView researchCellView = (ResearchCellView)cellView;
                                researchCellView.RefreshTierState();
                            }
                            break;
                        case eCellType.TIER: {
                                ResearchTierCellView researchTierCellView = (ResearchTierCellView)cellView;
                                researchTierCellView.RefreshTierState();
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // Runs every frame for visible cells only; tier headers need nothing per frame.
            for (int i = 0; i < enhancedScroller.activeCellViews.Count; i++) {
                IEnhancedScrollerCellView cellView = enhancedScroller.activeCellViews[i];
                switch (_cellTypes[cellView.dataIndex]) {
                    case eCellType.MANAGER_RESEARCH: {
                            ManagerResearchCellView researchCellView = (ManagerResearchCellView)cellView;
                            researchCellView.RefreshButton();
                        }
                        break;
                    case eCellType.RESEARCH: {
                            ResearchCellView researchCellView = (ResearchCellView)cellView;
                            // The button is refreshed here only when RefreshPrice reports that the
                            // price did not change.
                            bool priceChanged = researchCellView.RefreshPrice();
                            if (!priceChanged) {
                                researchCellView.RefreshButton();
                            }
                        }
                        break;
                    case eCellType.TIER:
                        break;
                    default:
                        break;
                }
            }
        }

        public int GetNumberOfCells(EnhancedScroller scroller) {
            return _cellTypes.Count;
        }

        /// <summary>
        /// Fixed row heights per type in scroller units; an unknown type gets 0.
        /// </summary>
        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
            eCellType cellType = _cellTypes[dataIndex];
            switch (cellType) {
                case eCellType.MANAGER_RESEARCH:
                    return 313.61f;
                case eCellType.RESEARCH:
                    return 212f;
                case eCellType.TIER:
                    return 80f;
                default:
                    break;
            }
            return 0f;
        }

        public IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
            eCellType cellType = _cellTypes[dataIndex];
            IEnhancedScrollerCellView cellView = null;
            switch (cellType) {
                case eCellType.MANAGER_RESEARCH:
                    cellView = GetManagerResearchCellView(scroller, dataIndex, cellIndex);
                    break;
                case eCellType.RESEARCH:
                    cellView = GetResearchCellView(scroller, dataIndex, cellIndex);
                    break;
                case eCellType.TIER:
                    cellView = GetResearchTierCellView(scroller, dataIndex, cellIndex);
                    break;
                default:
                    break;
            }
            return cellView;
        }

        /// <summary>
        /// Takes a recycled or new view for the prefab from the scroller's pool. Each view object
        /// is injected only once, tracked by isInjected; if no container exists yet the flag stays
        /// false and injection is tried on the next reuse.
        /// </summary>
        private IEnhancedScrollerCellView GetResearchCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
            ResearchCellView cellView = (ResearchCellView)scroller.GetCellView(researchCellViewPrefab);
            if (!cellView.isInjected && InjectionSystem.Zenject != null) {
                InjectionSystem.Zenject.InjectGameObject(cellView.gameObject);
                cellView.isInjected = true;
            }
            int researchIndex = _researchIndexes[dataIndex];
            ResearchModel researchModel = _farmModel.researches[researchIndex];
            // Static tier data is looked up using the tier number as a string key.
            ResearchTierStaticModel researchTierStaticModel = _gameStaticModel.GetResearchTier(researchModel.tier.ToString());

            // Renames the GameObject after its data index and records both indexes on the view,
            // which Update and the refresh methods use to find its row type.
            cellView.name = "Cell " + dataIndex.ToString();
            cellView.dataIndex = dataIndex;
            cellView.cellIndex = cellIndex;

            // All models and the callback are set before Show because Show reads them.
            cellView.SetClickCallback(_clickCallback);
            cellView.SetFarmModel(_farmModel);
            cellView.SetResearchTierStaticModel(researchTierStaticModel);
            cellView.SetResearchModel(researchModel);
            cellView.Show();
            return cellView;
        }

        /// <summary>
        /// Same steps as GetResearchCellView, using the manager research prefab.
        /// </summary>
        private IEnhancedScrollerCellView GetManagerResearchCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
            ManagerResearchCellView cellView = (ManagerResearchCellView)scroller.GetCellView(managerResearchCellViewPrefab);
            if (!cellView.isInjected && InjectionSystem.Zenject != null) {
                InjectionSystem.Zenject.InjectGameObject(cellView.gameObject);
                cellView.isInjected = true;
            }
            int researchIndex = _researchIndexes[dataIndex];
            ResearchModel researchModel = _farmModel.researches[researchIndex];
            ResearchTierStaticModel researchTierStaticModel = _gameStaticModel.GetResearchTier(researchModel.tier.ToString());

            cellView.name = "Cell " + dataIndex.ToString();
            cellView.dataIndex = dataIndex;
            cellView.cellIndex = cellIndex;

            cellView.SetClickCallback(_clickCallback);
            cellView.SetFarmModel(_farmModel);
            cellView.SetResearchTierStaticModel(researchTierStaticModel);
            cellView.SetResearchModel(researchModel);
            cellView.Show();
            return cellView;
        }

        private IEnhancedScrollerCellView GetResearchTierCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
            ResearchTierCellView cellView = (ResearchTierCellView)scroller.GetCellView(researchTierCellViewPrefab);
            if (!cellView.isInjected && InjectionSystem.Zenject != null) {
                InjectionSystem.Zenject.InjectGameObject(cellView.gameObject);
                cellView.isInjected = true;
            }
            // For TIER rows this list holds the tier number itself, so it is used directly as the
            // lookup key.
            int researchIndex = _researchIndexes[dataIndex];

            ResearchTierStaticModel researchTierStaticModel = _gameStaticModel.GetResearchTier(researchIndex.ToString());

            cellView.name = "Cell " + dataIndex.ToString();
            cellView.dataIndex = dataIndex;
            cellView.cellIndex = cellIndex;

            cellView.SetClickCallback(_clickCallback);
            cellView.SetFarmModel(_farmModel);
            cellView.SetResearchTierStaticModel(researchTierStaticModel);
            cellView.Show();
            return cellView;
        }

        /// <summary>
        /// Forces a price refresh on visible plain research cells only; manager and tier rows are
        /// skipped.
        /// </summary>
        public void RefreshResearchPrices() {
            for (int i = 0; i < enhancedScroller.activeCellViews.Count; i++) {
                IEnhancedScrollerCellView cellView = enhancedScroller.activeCellViews[i];
                eCellType cellType = _cellTypes[cellView.dataIndex];
                if (cellType == eCellType.RESEARCH) {
                    ResearchCellView researchCellView = (ResearchCellView)cellView;
                    researchCellView.ForceRefreshPrice();
                }
            }
        }

        /// <summary>
        /// Refreshes the buttons of visible plain research cells whose requiresResearch flag is
        /// set.
        /// </summary>
        public void RefreshResearchRequired() {
            for (int i = 0; i < enhancedScroller.activeCellViews.Count; i++) {
                IEnhancedScrollerCellView cellView = enhancedScroller.activeCellViews[i];
                eCellType cellType = _cellTypes[cellView.dataIndex];
                if (cellType == eCellType.RESEARCH) {
                    ResearchCellView researchCellView = (ResearchCellView)cellView;
                    if (researchCellView.requiresResearch) {
                        researchCellView.RefreshButton();
                    }
                }
            }
        }
    }
}
