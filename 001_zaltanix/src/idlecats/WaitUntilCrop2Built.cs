/*
 * Tutorial action that shows the crop popup's tutorial arrow on entry. It waits until the first
 * farm model has a second crop level of zero or more and the crop popup is closed. The arrow is
 * hidden again on exit, and on reset when a popup is held.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Waits until crop 2 is built")]
	public class WaitUntilCrop2Built : FsmStateAction {
		private CropPopup _cropPopup;
		private FarmSystem _farmSystem;

		public override void Reset() {
			base.Reset();
			if (this._cropPopup != null) {
				this._cropPopup.HideTutorialArrow();
			}
			this._cropPopup = null;
			this._farmSystem = null;
		}

		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			this._cropPopup = ownerReference.menuProvider.GetMenuNow<CropPopup>("CropPopup");
			this._cropPopup.ShowTutorialArrow();
			this._farmSystem = ownerReference.farmSystem;
		}

		public override void OnUpdate() {
			FarmModel farmModel = this._farmSystem.modelManager.models[0];
			// The Count check keeps index 1 in range; e.g. levels {2, 0} with the popup closed
			// finishes, while {2} or an open popup keeps waiting.
			if (farmModel.dynamicModel.cropLevels.Count >= 2 && farmModel.dynamicModel.cropLevels[1] >= 0 && !this._cropPopup.isVisible) {
				this.Finish();
			}
		}

		public override void OnExit() {
			this._cropPopup.HideTutorialArrow();
			this._cropPopup = null;
			this._farmSystem = null;
		}
	}
}
