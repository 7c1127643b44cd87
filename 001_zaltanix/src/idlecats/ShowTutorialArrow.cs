using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Shows the tutorial game arrow")]
	public class ShowTutorialArrow : FsmStateAction {
		public FsmVector3 arrowPosition;

		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			// The position is passed as set on the action. HideTutorialArrows removes the arrow.
			ownerReference.gameController.ShowTutorialArrow(arrowPosition.Value);
			Finish();
		}
	}
}
