/*
 * Tutorial action that waits until the first farm model's plant count reaches targetPlants.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Unfilters the select system")]
	public class WaitUntilPlants : FsmStateAction {
		public FsmInt targetPlants;

		private FarmSystem _farmSystem;

		public override void Reset() {
			base.Reset();
			this._farmSystem = null;
		}

		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();

			this._farmSystem = ownerReference.farmSystem;
		}

		public override void OnUpdate() {
			// Uses >=, so a farm already at or above the target finishes on the first update; e.g.
			// target 5 with 7 plants ends at once.
			if (this._farmSystem.modelManager.models[0].plants >= this.targetPlants.Value) {
				this.Finish();
			}
		}

		public override void OnExit() {
			this._farmSystem = null;
		}
	}
}
