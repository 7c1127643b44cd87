// Replacement for EnhancedScroller (EnhancedUI.EnhancedScroller, the fork this code uses: IEnhancedScrollerCellView, SetCellController,
// GetCellView(prefab or model)): ReloadData asks the delegate for the cells and lays them out one under the other; when the scroller's
// RectTransform has a height, only the cells inside that window at the scroll position are active, otherwise all of them.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerCellView
    {
        string cellIdentifier { get; set; }
        int cellIndex { get; set; }
        int dataIndex { get; set; }
        bool active { get; set; }
        void RefreshCellView();
    }

    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    // What SetCellController takes: gives (and takes back) the cell view of a data model.
    public interface IEnhancedScrollerCellController
    {
        IEnhancedScrollerCellView GetCellView(object model);
        void ReleaseCellView(IEnhancedScrollerCellView cellView);
    }

    public class EnhancedScroller : MonoBehaviour
    {
        readonly Dictionary<IEnhancedScrollerCellView, IEnhancedScrollerCellView> _prefabOf = new Dictionary<IEnhancedScrollerCellView, IEnhancedScrollerCellView>();
        readonly List<IEnhancedScrollerCellView> _recycled = new List<IEnhancedScrollerCellView>();
        IEnhancedScrollerCellController _cellController;

        public IEnhancedScrollerDelegate Delegate { get; set; }
        public List<IEnhancedScrollerCellView> activeCellViews { get; } = new List<IEnhancedScrollerCellView>();
        public float NormalizedScrollPosition { get; private set; }

        public void SetCellController(IEnhancedScrollerCellController cellController) => _cellController = cellController;

        public IEnhancedScrollerCellView GetCellView(IEnhancedScrollerCellView cellPrefab)
        {
            var view = _recycled.Find(v => _prefabOf[v] == cellPrefab);
            if (view != null) _recycled.Remove(view);
            else
            {
                view = (IEnhancedScrollerCellView)Instantiate((Component)cellPrefab, transform);
                _prefabOf[view] = cellPrefab;
            }
            ((Component)view).gameObject.SetActive(true);
            return view;
        }

        public IEnhancedScrollerCellView GetCellView(object model)
        {
            var view = _cellController.GetCellView(model);
            ((Component)view).transform.SetParent(transform, false);
            return view;
        }

        public void ReloadData(float scrollPositionFactor = 0f)
        {
            NormalizedScrollPosition = scrollPositionFactor;
            foreach (var view in activeCellViews)
            {
                view.active = false;
                if (_prefabOf.ContainsKey(view)) { ((Component)view).gameObject.SetActive(false); _recycled.Add(view); }
                else _cellController.ReleaseCellView(view);
            }
            activeCellViews.Clear();
            if (Delegate == null) return;

            int count = Delegate.GetNumberOfCells(this);
            var sizes = new float[count];
            float total = 0;
            for (int i = 0; i < count; i++) total += sizes[i] = Delegate.GetCellViewSize(this, i);
            float window = transform is RectTransform rect ? rect.sizeDelta.y : 0f;
            float top = window > 0 ? Mathf.Max(0f, total - window) * NormalizedScrollPosition : 0f;

            float offset = 0;
            for (int i = 0; i < count; offset += sizes[i], i++)
            {
                if (window > 0 && (offset + sizes[i] <= top || offset >= top + window)) continue;
                var view = Delegate.GetCellView(this, i, i);
                if (view == null) continue;
                view.dataIndex = i;
                view.cellIndex = i;
                view.active = true;
                ((Component)view).transform.localPosition = new Vector3(0f, top - offset, 0f);
                activeCellViews.Add(view);
            }
        }

        public void SetScrollPosition(float scrollPosition) => ReloadData(scrollPosition);
    }
}
