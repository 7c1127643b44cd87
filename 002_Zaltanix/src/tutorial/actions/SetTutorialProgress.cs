/*
 * Stores progressLevel through TutorialController.SetProgress, which ignores levels not above the
 * current one unless the level is the completed level, then finishes.
 */
using HutongGames.PlayMaker;

namespace zaltanix.tutorial.actions
{
	[ActionCategory("Tutorial")]
	[Tooltip("Sets the tutorial persistente progress level")]
	public class SetTutorialProgress : FsmStateAction
	{

		[Tooltip("New progress level to set")]
		public FsmInt progressLevel;

		public override void OnEnter()
		{
			TutorialController tutorialController = Owner.GetComponent<TutorialController>();
			tutorialController.SetProgress(progressLevel.Value);
			Finish();
		}
	}
}
