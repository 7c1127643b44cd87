using HutongGames.PlayMaker;

namespace zaltanix.tutorial.actions
{
	[ActionCategory("Tutorial")]
	[Tooltip("Allows the tutorial to resume from this step")]
	public class ResumableTutorialStep : FsmStateAction
	{

		[Tooltip("Tutorial step index (the lowest valid index will be chosen to resume the tutorial")]
		public FsmInt tutorialStep;

		public override void Reset()
		{
			tutorialStep = -1;
		}

		public override void OnEnter()
		{
			Finish();
		}

		public virtual bool ShouldResume()
		{
			return false;
		}

		// Used for always setting the final step in order to quickly finish the tutorial - be careful when using this with resource changes, that can cause a player to have
		// some situations in which he moves on with empty balance by quickly restarting the game during/after a tutorial that ends with some resources being granted
		public virtual void SkipTutorialStep()
		{
		}
	}
}
