/*
 * Tutorial action that passes its configured select type and the current farm type index value to
 * the select system's Filter, then finishes.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Filters the select system")]
	public class FilterSelect : FsmStateAction {
		public SelectController.eType type;
		public FsmInt farmTypeIndex;

		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			// The FsmInt is read on entry, so a later change to the variable has no effect until
			// the state is entered again.
			ownerReference.selectSystem.Filter(this.type, this.farmTypeIndex.Value);
			Finish();
		}
	}
}
