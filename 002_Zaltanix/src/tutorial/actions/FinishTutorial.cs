/*
 * Ends a tutorial: it clears the input filters and the user's running-tutorial fields, stores the
 * completed progress level, sends the completion event, and then calls the callback set by
 * TutorialController.Enable, which stops the FSM.
 */
using HutongGames.PlayMaker;
using zaltanix.input;

namespace zaltanix.tutorial.actions
{
	[ActionCategory("Tutorial")]
	[Tooltip("Finishes the tutorial execution")]
	public class FinishTutorial : FsmStateAction
	{
		public delegate void OnTutorialFinished();
		private TutorialController _tutorialController;

		private OnTutorialFinished _finishCallback;

		public void SetFinishCallback(OnTutorialFinished finishCallback)
		{
			_finishCallback = finishCallback;
		}

		public override void OnEnter()
		{
			_tutorialController = Owner.GetComponent<TutorialController>();
			Finish();
			DoFinishTutorial();
		}

		public override void OnExit()
		{
			_tutorialController = null;
		}

		public virtual void DoFinishTutorial()
		{
			// The controller is looked up again here, so this also works when called directly, as
			// SkipTutorial does, without OnEnter having run.
			TutorialController tutorialController = Owner.GetComponent<TutorialController>();
			FilteredInputModule inputModule = tutorialController.inputModule;
			UnfilterInput.Unfilter(inputModule);

			var userModel = tutorialController.userModel;
			userModel.isTutorialRunning = false;
			userModel.currentTutorialId = null;
			tutorialController.SetProgress(TutorialController.COMPLETED_PROGRESS_LEVEL);
			tutorialController.TrackTutorialCompletion();
			if (_finishCallback != null)
				_finishCallback();
		}
	}
}
