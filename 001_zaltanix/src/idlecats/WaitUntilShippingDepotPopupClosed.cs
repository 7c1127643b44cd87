/*
 * Tutorial action that waits for the shipping depot popup to open and then close, finishing on the
 * first frame after it was seen visible and is hidden again.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Waits until ShippingDepotPopup is closed")]
	public class WaitUntilShippingDepotPopupClosed : FsmStateAction {
		private ShippingDepotPopup _shippingDepotPopup;
		private bool _wasVisible;

		public override void Reset() {
			base.Reset();
			this._shippingDepotPopup = null;
		}

		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			this._shippingDepotPopup = ownerReference.menuProvider.GetMenuNow<ShippingDepotPopup>("ShippingDepotPopup");
			this._wasVisible = false;
		}

		public override void OnUpdate() {
			// Requiring a visible frame first keeps a popup that has not opened yet from ending
			// the wait at once; e.g. hidden, visible, hidden finishes on the third frame.
			if (!this._wasVisible && this._shippingDepotPopup.isVisible) {
				this._wasVisible = true;
			}
			else if (this._wasVisible && !this._shippingDepotPopup.isVisible) {
				this.Finish();
			}
		}

		public override void OnExit() {
			this._shippingDepotPopup = null;
		}
	}
}
