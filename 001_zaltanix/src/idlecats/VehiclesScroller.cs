using System;
using EnhancedUI.EnhancedScroller;
using zaltanix.injection;
using UnityEngine;

namespace zaltanix.idlecats
{
    // Lists the vehicles a farm may have (bought or not) with their prices, in the ShippingDepotPopup.
    public class VehiclesScroller : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public EnhancedScroller enhancedScroller;
        public VehicleCellView vehicleCellViewPrefab;
        public float cellSize = 212f;

        private Action<VehicleCellView> _clickCallback;
        private FarmModel _farmModel;

        public void SetClickCallback(Action<VehicleCellView> clickCallback)
        {
            _clickCallback = clickCallback;
        }

        public void SetFarmModel(FarmModel farmModel)
        {
            _farmModel = farmModel;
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
            _farmModel = null;
        }

        private void Update()
        {
            if (_farmModel == null)
            {
                return;
            }
            for (int i = 0; i < enhancedScroller.activeCellViews.Count; i++)
            {
                ((VehicleCellView) enhancedScroller.activeCellViews[i]).RefreshButton();
            }
        }

        // After a vehicle went up from the given level, the vehicles still at that level cost another price.
        public void RefreshPrices(int vehicleLevel, int dataIndex)
        {
            for (int i = 0; i < enhancedScroller.activeCellViews.Count; i++)
            {
                VehicleCellView cellView = (VehicleCellView) enhancedScroller.activeCellViews[i];
                if (cellView.dataIndex != dataIndex && cellView.vehicleLevel == vehicleLevel)
                {
                    cellView.RefreshPrice();
                }
            }
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return _farmModel.GetMaxVehicles();
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return cellSize;
        }

        public IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            VehicleCellView cellView = (VehicleCellView) scroller.GetCellView(vehicleCellViewPrefab);
            if (!cellView.isInjected && InjectionSystem.Zenject != null)
            {
                InjectionSystem.Zenject.InjectGameObject(cellView.gameObject);
                cellView.isInjected = true;
            }
            cellView.name = "Cell " + dataIndex;
            cellView.dataIndex = dataIndex;
            cellView.cellIndex = cellIndex;
            cellView.SetClickCallback(_clickCallback);
            cellView.SetFarmModel(_farmModel);
            cellView.Refresh();
            return cellView;
        }
    }
}
