/*
 * Tutorial action that removes the select system's filter and then finishes at once.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Unfilters the select system")]
	public class UnfilterSelect : FsmStateAction {
		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			ownerReference.selectSystem.Unfilter();
			Finish();
		}
	}
}
