/*
 * Shows the research list for one farm type, with tab buttons for research modes. A normalized
 * scroll position is kept per farm type index in _tabScrollPositions. It is saved when the popup
 * closes or the farm tab changes, and restored on the next view. The chosen research mode is
 * stored in PlayerPrefs so it survives restarts, and changing it re-prices the researches. Clicks
 * on research cells are forwarded to the farm system to buy upgrades.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using Zaltanix.Core.Game.Base;
using TMPro;
using Zenject;

namespace zaltanix.idlecats {

    public class ResearchPopup : IdleCatsBasicPopup {

        #region View
        
        public Image topFrame;
        public ResearchesScroller researchesScroller;
        public ResearchModeTabButton[] researchModeTabButtons;

        #endregion
        
        #region Injects

        [Inject]
        private FarmSystem _farmSystem;
        
        #endregion

        #region Model
        
        /// <summary>
        /// Farm whose researches are shown. It can be set through SetFarmModel before opening and
        /// is cleared on close, so the next open falls back to the last viewed farm.
        /// </summary>
        private FarmModel _farmModel;

        #endregion
        
        /// <summary>
        /// Index into _tabScrollPositions for the farm type on screen, taken from the farm's
        /// type_index.
        /// </summary>
        private int _lastTypeIndex = 0;
        private const string KEY_RESEARCH_MODE = "ResearchMode";
        private List<float> _tabScrollPositions = new List<float>();

        /// <summary>
        /// Persisted in PlayerPrefs, with a default of 0 when nothing has been saved.
        /// </summary>
        public static int researchMode {
            get => PlayerPrefs.GetInt(KEY_RESEARCH_MODE, 0);
            set => PlayerPrefs.SetInt(KEY_RESEARCH_MODE, value);
        }
        
        public void ResetAllScrollHistory() {
            for (int a = 0; a < _tabScrollPositions.Count; a++) {
                _tabScrollPositions[a] = 0.0f;
            }
            _lastTypeIndex = 0;
        }
    	
        /// <summary>
        /// Indexes at or past the current list size are ignored, since the list only grows when the
        /// popup opens.
        /// </summary>
        public void ResetScrollHistory(int newTypeIndex) {
            if (newTypeIndex < _tabScrollPositions.Count) {
                _tabScrollPositions[newTypeIndex] = 0.0f;
            }
        }

        public void SetFarmModel(FarmModel newFarmModel) {
            _farmModel = newFarmModel;
        }
    	
        #region Animation Callbacks

        public void OnInAnimationStart() {
            // Grows the list to one entry per farm model, with new entries starting at the top
            // (0), so indexes below that count are valid.
            for (var a = _tabScrollPositions.Count; a < _farmSystem.modelManager.models.Count; a++) {
                _tabScrollPositions.Add(0.0f);
            }

            if (_farmModel != null) {
                _lastTypeIndex = _farmModel.staticModel.type_index;
            } else {
                var farmModel = _farmSystem.GetModel(_lastTypeIndex);
                if (farmModel == null) {
                    _lastTypeIndex = 0;
                    farmModel = _farmSystem.GetModel(_lastTypeIndex);
                }
                
                SetFarmModel(farmModel);
            }

            // The starting position is set before Refresh shows the scroller, so the list opens
            // where it was left.
            var normalizedScrollPosition = _tabScrollPositions[_lastTypeIndex];
            researchesScroller.SetStartingScrollPosition(normalizedScrollPosition);

            researchesScroller.SetClickCallback(OnResearchCellViewClick);
            
            Refresh();
            
            for (var i = 0; i < researchModeTabButtons.Length; i++) {
                var button = researchModeTabButtons[i];
                button.SetIndex(i);
                button.SetRadioButtonCallback(OnResearchModeTabButton);
                button.Show();
            }
            
            // Applied after the buttons receive their indexes, because SetResearchMode selects by
            // button index.
            SetResearchMode(researchMode);
        }

        private void Refresh() {
            researchesScroller.SetFarmModel(_farmModel);
            researchesScroller.Show();
        }

        public void OnOutAnimationStart() {
            _farmModel = null;
            // Stores where the player left off for this farm type, to be restored on the next open
            // or tab switch.
            _tabScrollPositions[_lastTypeIndex] = researchesScroller.enhancedScroller.NormalizedScrollPosition;
        }

        public void OnOutAnimationFinish() {
            researchesScroller.Hide();
        }

        #endregion

        /// <summary>
        /// Inactive cells are ignored. Manager research upgrades one level and also refreshes the
        /// list's research-required state. Ordinary research upgrades by the cell's levelsEarned
        /// count. The cell views refresh only when the farm system reports an upgrade.
        /// </summary>
        private void OnResearchCellViewClick(EnhancedUI.EnhancedScroller.IEnhancedScrollerCellView cellView) {
            switch (researchesScroller.cellTypes[cellView.dataIndex]) {
                case ResearchesScroller.eCellType.MANAGER_RESEARCH: {
                    var managerCellView = (ManagerResearchCellView) cellView;
                    if (managerCellView.gameObject.activeSelf == false) {
                        return;
                    }
                    
                    var wasUpgrade = _farmSystem.UpgradeResearch(_farmModel, managerCellView.researchModel, 1);
                    if (wasUpgrade == true) {
                        managerCellView.Refresh();
                        managerCellView.ShowUpgradeFx();
                        researchesScroller.RefreshResearchRequired();
                    }
                    break;
                }
                case ResearchesScroller.eCellType.RESEARCH: {
                    var researchCellView = (ResearchCellView) cellView;
                    if (researchCellView.gameObject.activeSelf == false) {
                        return;
                    }
                    
                    var wasUpgrade = _farmSystem.UpgradeResearch(_farmModel, researchCellView.researchModel, researchCellView.levelsEarned);
    				
                    if (wasUpgrade == true) {
                        researchCellView.Refresh();
                        researchCellView.ShowUpgradeFx();
                    }
                    break;
                }
            }
        }

        private void OnTabButtonClick(RadioButton button) {
            var tabButton = (TabButton) button;
    		
            // Saves the old farm's position before switching. The new farm's saved position is
            // then applied both as the starting value and directly on the scroller, which is
            // already showing.
            _tabScrollPositions[_lastTypeIndex] = researchesScroller.enhancedScroller.NormalizedScrollPosition;
            _lastTypeIndex = tabButton.farmModel.staticModel.type_index;
            SetFarmModel(tabButton.farmModel);
            Refresh();
            var normalizedScrollPosition = _tabScrollPositions[_lastTypeIndex];
            researchesScroller.SetStartingScrollPosition(normalizedScrollPosition);
            researchesScroller.enhancedScroller.SetScrollPosition(normalizedScrollPosition);
        }
        
        private void OnResearchModeTabButton(RadioButton button) {
            var researchModeTabButton = (ResearchModeTabButton) button;
            SetResearchMode(researchModeTabButton.index);
        }

        /// <summary>
        /// Writes the mode to PlayerPrefs, selects the tab whose index matches, deselects the
        /// others, then re-prices the listed researches.
        /// </summary>
        private void SetResearchMode(int newResearchMode) {
            researchMode = newResearchMode;

            for (var i = 0; i < researchModeTabButtons.Length; i++) {
                var button = researchModeTabButtons[i];
                
                if (button.index == newResearchMode) {
                    button.Select();
                } else {
                    button.Deselect();
                }
            }
            
            researchesScroller.RefreshResearchPrices();
        }
    }
}
