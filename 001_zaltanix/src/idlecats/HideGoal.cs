/*
 * Tutorial action that gets the tutorial goal menu from the owner's menu provider, hides it, and
 * finishes in the same frame.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Hides the goal popup")]
	public class HideGoal : FsmStateAction {
		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			TutorialGoalMenu tutorialGoal = ownerReference.menuProvider.GetMenuNow<TutorialGoalMenu>("TutorialGoalMenu");
			tutorialGoal.Hide();
			Finish();
		}
	}
}
