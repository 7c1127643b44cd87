/*
 * Tutorial action that waits for the game controller to turn off and then on again. It flags the
 * first frame where isEnabled is false, then finishes on the first later frame where isEnabled is
 * true.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Waits until the farm has done prestige")]
	public class WaitUntilPrestige : FsmStateAction {
		private GameController _gameController;
		private bool _wasDisabled;

		public override void Reset() {
			base.Reset();
			this._gameController = null;
		}

		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			this._gameController = ownerReference.gameController;
			this._wasDisabled = false;
		}

		public override void OnUpdate() {
			// Both states must be seen in order; a controller that stays enabled the whole time
			// never finishes this action.
			if (!this._wasDisabled && !this._gameController.isEnabled) {
				this._wasDisabled = true;
			}
			else if (this._wasDisabled && this._gameController.isEnabled) {
				this.Finish();
			}
		}

		public override void OnExit() {
			this._gameController = null;
		}
	}
}
