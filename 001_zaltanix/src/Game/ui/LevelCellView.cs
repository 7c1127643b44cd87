/*
 * Cell view for an EnhancedScroller list. It shows a LevelData entry's text, and on click it asks
 * the injected Kernel to enter the scene with id 2.
 */
using Zaltanix.Frameworks.MVC;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using Zenject;
using zaltanix.kernel;

namespace zaltanix.game.ui
{
	public class LevelCellView : View<LevelData>, IEnhancedScrollerCellView
	{
		public TextMeshProUGUI text;

		[Inject]
		private Kernel _kernel;

		#region Common

		public string cellIdentifier { get; set; }
		public int cellIndex { get; set; }
		public int dataIndex { get; set; }
		public bool active { get; set; }

		protected override void Show(LevelData model)
		{
			text.text = model.text;
		}

		#endregion

		#region Logic

		// When cell is click
		public void OnCellViewClick()
		{
			// The scene id is fixed, so the clicked cell's data does not change which scene opens.
			SceneModel nextSceneModel = _kernel.settings.GetSceneById(2);
			_kernel.EnterScene(nextSceneModel);
		}

		/// <summary>
		/// Required by IEnhancedScrollerCellView; this cell has nothing to refresh.
		/// </summary>
		public void RefreshCellView()
		{
		}
		#endregion
	}
}
