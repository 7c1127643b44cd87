/*
 * Tutorial action that asks the game controller to hide its in-world tutorial arrows, then
 * finishes at once.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Hides the tutorial game arrows")]
	public class HideTutorialArrows : FsmStateAction {
		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			ownerReference.gameController.HideTutorialArrows();
			Finish();
		}
	}
}
