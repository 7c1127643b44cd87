using Zaltanix.Frameworks.MVC;
using zaltanix.ui;
using System.Collections.Generic;
using System;
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using EnhancedUI;
using Zenject;

namespace zaltanix.game.ui
{
	/// <summary>
	/// Acts as the EnhancedScroller's delegate for 1000 generated level entries, named "Level 0" to
	/// "Level 999". Each entry has a fixed height of 100, and its cell views come from the pool
	/// registered under LevelCellView's type name.
	/// </summary>
	public class LevelMenu : BasicMenu, IEnhancedScrollerDelegate
	{
		public EnhancedScroller scroller;

		private List<LevelData> _dataList;

		public LevelMenu () { }

		/// <summary>
		/// Setup runs only while _dataList is null, so later calls neither rebuild the list nor
		/// reload the scroller.
		/// </summary>
		public void Initialize() {
			if (_dataList == null) {
				// The delegate is set before ReloadData so that the scroller can ask it for the
				// count, sizes and views.
				scroller.Delegate = this;
				_dataList = new List<LevelData> ();
				for (int i = 0; i < 1000; i++) {
					LevelData data = new LevelData ();
					data.text = "Level " + i;
					_dataList.Add (data);
				}

				DiContainer container = UnityEngine.Object.FindObjectOfType<SceneContext> ().Container;
				PooledByTypeController assigner = container.Resolve<PooledByTypeController> ();
				GenericPooledController controller = assigner.FindPool(typeof(LevelCellView).Name) as GenericPooledController;
				scroller.SetCellController (controller);
				scroller.ReloadData ();
			}
		}

        public int GetNumberOfCells(EnhancedScroller scroller) {
			return _dataList.Count;
		}

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
{
			return 100f;
		}

        public IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
{
			// Each view is named after its data index, so data index 7 gives a cell named "Cell
			// 7".
			LevelCellView view = scroller.GetCellView(_dataList[dataIndex]) as LevelCellView;
			view.name = "Cell " + dataIndex;
			return view;
		}
	}

}
