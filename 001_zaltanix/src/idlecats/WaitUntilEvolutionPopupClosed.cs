/*
 * Tutorial action that fetches the evolution popup on entry and finishes on the first update where
 * the popup is not visible.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Waits until EvolutionPopup is closed")]
	public class WaitUntilEvolutionPopupClosed : FsmStateAction {
		private EvolutionPopup _evolutionPopup;

		public override void Reset() {
			base.Reset();
			this._evolutionPopup = null;
		}

		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			this._evolutionPopup = ownerReference.menuProvider.GetMenuNow<EvolutionPopup>("EvolutionPopup");
		}

		public override void OnUpdate() {
			// There is no seen-open step here, so a popup that is already closed on entry ends the
			// action on the first update.
			if (!this._evolutionPopup.isVisible) {
				this.Finish();
			}
		}

		public override void OnExit() {
			this._evolutionPopup = null;
		}
	}
}
