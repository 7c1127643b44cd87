/*
 * Tutorial action that calls ResumeDrones on the owner's drone system and then finishes at once.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Enables the drone system")]
	public class ResumeDrones : FsmStateAction {
		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			ownerReference.droneSystem.ResumeDrones();
			Finish();
		}
	}
}
