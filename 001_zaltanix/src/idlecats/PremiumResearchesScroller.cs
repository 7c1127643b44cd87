using EnhancedUI.EnhancedScroller;
using zaltanix.injection;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    // Lists the premium researches of the game in the PremiumResearchPopup.
    public class PremiumResearchesScroller : MonoBehaviour, IEnhancedScrollerDelegate
    {
        [Inject] private GameController _gameController;

        public EnhancedScroller enhancedScroller;
        public PremiumResearchWidget premiumResearchWidgetPrefab;
        public float cellSize = 212f;

        private PremiumResearchWidget.OnResearchCellViewClick _clickCallback;

        public void SetClickCallback(PremiumResearchWidget.OnResearchCellViewClick clickCallback)
        {
            _clickCallback = clickCallback;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            enhancedScroller.Delegate = this;
            enhancedScroller.ReloadData();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            _clickCallback = null;
        }

        private void Update()
        {
            for (int i = 0; i < enhancedScroller.activeCellViews.Count; i++)
            {
                ((PremiumResearchWidget) enhancedScroller.activeCellViews[i]).RefreshButton();
            }
        }

        public void RefreshResearches()
        {
            for (int i = 0; i < enhancedScroller.activeCellViews.Count; i++)
            {
                ((PremiumResearchWidget) enhancedScroller.activeCellViews[i]).Refresh();
            }
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return _gameController.model.premiumResearches.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return cellSize;
        }

        public IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            PremiumResearchWidget cellView = (PremiumResearchWidget) scroller.GetCellView(premiumResearchWidgetPrefab);
            if (!cellView.isInjected && InjectionSystem.Zenject != null)
            {
                InjectionSystem.Zenject.InjectGameObject(cellView.gameObject);
                cellView.isInjected = true;
            }
            cellView.name = "Cell " + dataIndex;
            cellView.dataIndex = dataIndex;
            cellView.cellIndex = cellIndex;
            cellView.SetClickCallback(_clickCallback);
            cellView.SetResearchModel(_gameController.model.premiumResearches[dataIndex]);
            cellView.Show();
            return cellView;
        }
    }
}
