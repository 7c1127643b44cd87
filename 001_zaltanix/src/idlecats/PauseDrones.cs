/*
 * Tutorial action that calls PauseDrones on the owner's drone system and then finishes at once.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Disables the drone system")]
	public class PauseDrones : FsmStateAction {
		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			ownerReference.droneSystem.PauseDrones();
			Finish();
		}
	}
}
