using UnityEngine;
using zaltanix.taskmanager;
using HutongGames.PlayMaker;
using Zenject;
using zaltanix.input;
using zaltanix.tutorial.actions;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Core.Analytics;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.progress;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Core.Game.Base.Model.Progress;

namespace zaltanix.tutorial
{
	/// <summary>
	/// Drives one tutorial through a PlayMakerFSM. Progress is stored under progressId and
	/// analytics tracking under trackingProgressId.
	/// </summary>
	public class TutorialController : MonoBehaviour
	{
		// The tutorial will be disabled when this is reached
		public const int COMPLETED_PROGRESS_LEVEL = 100000;

		[Inject(Id = "localplayer"), HideInInspector] public UserModel userModel;
		[Inject, HideInInspector] public FilteredInputModule inputModule;
		[Inject, HideInInspector] public IAnalyticsProvider analyticsProvider;
		[Inject(Id = "localplayer"), HideInInspector] public IGameDynamicModel gameDynamicModel;
		[Inject, HideInInspector] public CallFactory callFactory;
		[Inject, HideInInspector] public AudioSystem audioSystem;

		public PlayMakerFSM fsm;

		// Id the will be used to store progress and track events for this tutorial
		public string tutorialId;

		// getters for progress id's that should be used to store progress and track events for this tutorial
		// "Progress Id" for external storage is tutorial_[tutorial_id]
		public string progressId {
			get {
				return "tutorial_" + tutorialId;
			}
		}
		// "Progress Id" for tracking is tutorial_track_[tutorial_id]
		public string trackingProgressId {
			get {
				return "tutorial_track_" + tutorialId;
			}
		}

		public delegate void OnTutorialFinished();
		public OnTutorialFinished finishCallback;

		[Inject] private GameSettings _gameSettings;

		public bool isRunning { get; private set;}

		// Tutorial can only be enabled if the PlayMakerFSM is set, the game tutorial cheat is not enabled and if the tutorial has
		// not been completed
		public bool CanBeEnabled()
		{
			if (fsm == null)
				return false;

			// The cheat setting has no effect outside debug builds.
			if (Debug.isDebugBuild && _gameSettings.TUTORIAL_DISABLED)
				return false;

			// An optional ITutorialCondition on the same GameObject can veto enabling.
			ITutorialCondition customConditionGameObject = gameObject.GetComponent<ITutorialCondition>();
			if ((customConditionGameObject != null && !customConditionGameObject.CanEnableTutorial()) || IsTutorialCompleted())
				return false;

			return true;
		}

		// This and the Disable() method are the most dangerous methods in the class as they try to "manually" parse the tutorial states to find the tutorial start in case
		// the player restarted the game in the middle of a tutorial - tutorial progress ought to be stored by ResumableTutorialStep actions
		public void Enable()
		{
			if (isRunning)
				return;

			// A state qualifies as the resume point only if it has actions and every action is a
			// ResumableTutorialStep that should resume with a lower index than the best found so
			// far. Among qualifying states, the last one found is kept, and its index is always
			// the lowest seen.
			FsmState finalStep = null;
			ResumableTutorialStep resumeStep = null;

			foreach (FsmState state in fsm.Fsm.States)
			{
				bool goodState = true;
				ResumableTutorialStep stateResumeStep = null;

				if (state.Actions == null || state.Actions.Length == 0)
					goodState = false;

				// Search for finish condition or a resumable step, we accept the state if either one is present
				foreach (FsmStateAction action in state.Actions)
				{
					// Finish callbacks are wired during this scan, and only for a FinishTutorial
					// reached before a rejecting action in its state. Enable must therefore run
					// before the FSM gets there.
					FinishTutorial finish = action as FinishTutorial;
					if (finish != null)
					{
						goodState = false;
						finish.SetFinishCallback(new FinishTutorial.OnTutorialFinished(() =>
						{
							fsm.Fsm.Stop();
							fsm.enabled = false;
							isRunning = false;
							if (finishCallback != null)
								finishCallback();
						}));
						break;
					}

					ResumableTutorialStep resumableTutorialStep = action as ResumableTutorialStep;
					// A strictly lower index is required, so of two states sharing an index the
					// first one seen wins.
					if (!IsEarlierValidResumableStep(resumableTutorialStep, resumeStep))
					{
						goodState = false;
						break;
					}
					stateResumeStep = resumableTutorialStep;
				}

				if (goodState)
				{
					resumeStep = stateResumeStep;
					finalStep = state;
				}
			}

			// With no resumable state, the tutorial counts as finished. It is marked completed and
			// the caller is notified without starting the FSM.
			if (finalStep != null)
			{
				isRunning = true;
				userModel.isTutorialRunning = true;
				if (tutorialId == "Main")
				{
					userModel.wasMainTutorialShownThisSession = true;
				}
				userModel.currentTutorialId = tutorialId;

				fsm.enabled = true;
				fsm.Fsm.Start();
				// Start is followed by SwitchState, so the FSM jumps straight to the chosen resume
				// state.
				fsm.Fsm.SwitchState(finalStep);
			}
			else
			{
				// Completion is tracked only when SetProgress actually sends a new level.
				bool progressWasChanged = SetProgress(COMPLETED_PROGRESS_LEVEL);
				if (progressWasChanged)
				{
					TrackTutorialCompletion();
				}
				if (finishCallback != null)
					finishCallback();
			}
		}

		public void TrackTutorialCompletion()
		{
			TutorialCompletionEvent trackingEvent = new TutorialCompletionEvent(tutorialId.ToString());
			analyticsProvider.SendEvent(trackingEvent);
		}

		public bool IsTutorialCompleted()
		{
			// Only the exact value 100000 counts as completed. Any other stored level, higher or
			// lower, does not.
			return GetProgress() == COMPLETED_PROGRESS_LEVEL;
		}

		// Returns the current tutorial progress level
		public virtual int GetProgress()
		{
			return gameDynamicModel.GetProgressLevel(progressId);
		}

		// Returns true if the progress is increased
		public virtual bool SetProgress(int progressLevel)
		{
			// A completed tutorial never changes. Otherwise the level only rises, except that
			// COMPLETED_PROGRESS_LEVEL is always accepted. For example, a stored 5 ignores 3 and
			// accepts 7. A missing entry always sends.
			ProgressDynamicModel progress = gameDynamicModel.GetProgressByTemplateId(progressId);
			if (progress != null)
			{
				if (progress.currentLevel != COMPLETED_PROGRESS_LEVEL && (progress.currentLevel < progressLevel || progressLevel == COMPLETED_PROGRESS_LEVEL))
				{
					DoSetProgress(progressLevel, progressId);
					return true;
				}
			}
			else
			{
				DoSetProgress(progressLevel, progressId);
				return true;
			}
			return false;
		}

		private void DoSetProgress(int progressLevelToSend, string progressIdToSend)
		{
			// The level is sent with no result or error handlers.
			CallProgressSet callSellSet = callFactory.Create<CallProgressSet>();
			callSellSet.chapter = progressIdToSend;
			callSellSet.currentLevel = progressLevelToSend;
			callSellSet.Call(null, null);
		}

		public int GetTrackingProgress()
		{
			return gameDynamicModel.GetProgressLevel(trackingProgressId);
		}

		// Stores tutorial tracking progress - this does NOT depend on game events but is a "straight" storage of the progress to be tracked
		// Returns true if the progress is increased
		public bool SetTrackingProgress(int progressLevel)
		{
			// Unlike SetProgress there is no completion cap. The level only rises, e.g. a stored 4
			// ignores 4 and accepts 5.
			ProgressDynamicModel progress = gameDynamicModel.GetProgressByTemplateId(trackingProgressId);
			if (progress != null)
			{
				if (progress.currentLevel < progressLevel)
				{
					DoSetProgress(progressLevel, trackingProgressId);
					return true;
				}
			}
			else
			{
				DoSetProgress(progressLevel, trackingProgressId);
				return true;
			}
			return false;
		}

		// Can be called to manually stop a task
		public void Disable()
		{
			isRunning = false;
			// The user model is cleared only if this tutorial is the current one, so disabling
			// another tutorial leaves the current one's state intact.
			if (userModel.currentTutorialId == tutorialId)
			{
				userModel.isTutorialRunning = false;
				userModel.currentTutorialId = null;
			}

			// fsm may be unset, which CanBeEnabled also allows for.
			if (fsm != null)
			{
				fsm.Fsm.Stop();
				fsm.enabled = false;
			}
		}

		// Called by the tutorial task in case the tutorial has been disabled via cheat, can also be called on scene restarts for cleanup
		public virtual void ResetTutorial()
		{
		}

		// Skips the current tutorial by processing the stuck in the "deep" as state (the most "advanced in the tutorial as possible) via ResumableTutorialStep action
		// and calling its callback, then processes its "deep" as funcion
		public virtual void SkipTutorial()
		{
			ResumableTutorialStep deepStep = null;

			FinishTutorial finishTutorial = null;

			// deepStep ends as the resuming step with the lowest index. Scanning a state stops at
			// its first accepted step, so a FinishTutorial after it in that state is not picked
			// up.
			foreach (FsmState state in fsm.Fsm.States)
			{
				foreach (FsmStateAction action in state.Actions)
				{
					ResumableTutorialStep resumableTutorialStep = action as ResumableTutorialStep;
					if (IsEarlierValidResumableStep(resumableTutorialStep, deepStep))
					{
						deepStep = resumableTutorialStep;
						break;
					}

					if (finishTutorial == null)
					{
						finishTutorial = action as FinishTutorial;
					}
				}
			}

			// Every resumable step at or after deepStep is skipped; for example, deepStep 3 skips
			// steps 3, 4 and 5. Nothing is skipped when no step should resume.
			foreach (FsmState state in fsm.Fsm.States)
			{
				foreach (FsmStateAction action in state.Actions)
				{
					ResumableTutorialStep resumableTutorialStep = action as ResumableTutorialStep;
					if (resumableTutorialStep != null && deepStep != null && resumableTutorialStep.tutorialStep.Value >= deepStep.tutorialStep.Value)
					{
						resumableTutorialStep.SkipTutorialStep();
					}
				}
			}

			// This runs the completion path directly. finishCallback fires only if Enable wired
			// this FinishTutorial.
			finishTutorial.DoFinishTutorial();
		}

		private bool IsEarlierValidResumableStep(ResumableTutorialStep newStep, ResumableTutorialStep previousEarliestStep)
		{
			// True for a step that should resume with a strictly lower index than the current
			// best. Null or non-resumable actions give false.
			return newStep != null && newStep.ShouldResume() && (previousEarliestStep == null || newStep.tutorialStep.Value < previousEarliestStep.tutorialStep.Value);
		}
	}
}
