/*
 * Shows one building as a scroller cell, with "Building " plus its Id as text, and passes that
 * building to a callback set from outside when the cell is clicked. OnDisable clears the callback,
 * so after the cell is re-enabled SetCallback must run again or clicks do nothing.
 */
using zaltanix.buildings;
using UnityEngine;
using TMPro;
using EnhancedUI.EnhancedScroller;

namespace zaltanix.game.ui
{
public class BuildingCellView : MonoBehaviour, IEnhancedScrollerCellView
{
	public TextMeshProUGUI text;

    private Building _building;
    private OnSelectedBuilding _callback;

    public delegate void OnSelectedBuilding (Building building);

    void OnDisable()
    {
        _callback = null;
    }

    public void SetData(Building data) {
        _building = data;

        text.text = "Building " + _building.Id;
    }

    public void SetCallback(OnSelectedBuilding callback) {
        _callback = callback;
    }

	public void OnCellViewClick() {
		if (_callback != null) {
			_callback (_building);
		}
	}

	public string cellIdentifier { get; set;}
	public int cellIndex { get; set;}
    public int dataIndex { get; set; }
    public bool active { get; set; }

	public void RefreshCellView ()
	{ }

}
}
