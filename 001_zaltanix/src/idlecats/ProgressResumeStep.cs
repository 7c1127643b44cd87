/*
 * Resume check for the main tutorial, driven by the owner's TutorialController progress.
 */
using HutongGames.PlayMaker;
using zaltanix.tutorial;
using zaltanix.tutorial.actions;

namespace zaltanix.idlecats {
	[ActionCategory("MainTutorialResume")]
	public class ProgressResumeStep : ResumableTutorialStep {
		public FsmInt maxProgressLevel;

		public override bool ShouldResume() {
			TutorialController tutorialController = Owner.GetComponent<TutorialController>();
			int progress = tutorialController.GetProgress();
            // Resumes only while progress is at most maxProgressLevel and not the terminal 100000;
            // e.g. with max 5, progress 4 resumes and 6 does not.
            if (progress > this.maxProgressLevel.Value || progress == 100000) {
				return false;
			}
			return true;
		}
	}
}
