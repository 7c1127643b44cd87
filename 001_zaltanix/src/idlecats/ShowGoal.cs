/*
 * Tutorial action that fills the goal popup with a localized title and description from the
 * TUTORIAL table, shows it, and finishes without waiting for it to close.
 */
using HutongGames.PlayMaker;

namespace zaltanix.idlecats {
	[ActionCategory("Tutorial")]
	[Tooltip("Shows goal popup")]
	public class ShowGoal : FsmStateAction {
		[Tooltip("Goal title")]
		public FsmString titleKey;

		[Tooltip("Goal description")]
		public FsmString descriptionKey;

		public override void Reset() {
			this.titleKey = null;
			this.descriptionKey = null;
		}

		public override void OnEnter() {
			IdleCatsTutorialController ownerReference = Owner.GetComponent<IdleCatsTutorialController>();
			TutorialGoalMenu tutorialGoal = ownerReference.menuProvider.GetMenuNow<TutorialGoalMenu>("TutorialGoalMenu");
			// Both keys are read on each entry, so one action instance can be reused for different
			// goals.
			tutorialGoal.SetTitle(Language.Get(this.titleKey.Value, "TUTORIAL"));
			tutorialGoal.SetDescription(Language.Get(this.descriptionKey.Value, "TUTORIAL"));
			tutorialGoal.Show();
			Finish();
		}
	}
}
