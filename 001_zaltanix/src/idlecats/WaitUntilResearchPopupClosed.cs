/*
 * Tutorial action that waits for the research popup to open and then close, finishing on the first
 * frame after it was seen visible and is hidden again.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Waits until ResearchPopup is closed")]
	public class WaitUntilResearchPopupClosed : FsmStateAction {
		private ResearchPopup _researchPopup;
		private bool _wasVisible;

		public override void Reset() {
			base.Reset();
			this._researchPopup = null;
		}

		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			this._researchPopup = ownerReference.menuProvider.GetMenuNow<ResearchPopup>("ResearchPopup");
			this._wasVisible = false;
		}

		public override void OnUpdate() {
			// A popup that is already closed on entry does not count; it must first be seen
			// visible, or the action keeps waiting.
			if (!this._wasVisible && this._researchPopup.isVisible) {
				this._wasVisible = true;
			}
			else if (this._wasVisible && !this._researchPopup.isVisible) {
				this.Finish();
			}
		}

		public override void OnExit() {
			this._researchPopup = null;
		}
	}
}
