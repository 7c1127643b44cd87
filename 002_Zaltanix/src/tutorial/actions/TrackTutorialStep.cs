/*
 * Sends one analytics design event for each tutorial step passed since the stored tracking
 * progress, then stores the new step, so each step is reported once even across restarts.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;
using Zaltanix.Core.Analytics;

namespace zaltanix.tutorial.actions
{
	[ActionCategory("Tutorial")]
	[Tooltip("Sends the tutorial step analytics event")]
	public class TrackTutorialStep : FsmStateAction
	{
		[Tooltip("Current tutorial step")]
		public FsmInt tutorialStep;

		public override void OnEnter()
		{
			TutorialController tutorialController = Owner.GetComponent<TutorialController>();
			int progressLevel = tutorialController.GetTrackingProgress();
			// A step at or below the stored level has already been tracked and sends nothing.
			if (progressLevel >= tutorialStep.Value)
			{
				Finish();
				return;
			}
			IAnalyticsProvider analyticsProvider = tutorialController.analyticsProvider;
			List<string> tags = new List<string>() { "Tutorial", tutorialController.tutorialId.ToString() };
			// Issues events to make sure no tutorial was "overkipped" when the tutorial step value is increased by more than one
			for (int i = progressLevel + 1; i <= tutorialStep.Value; i++)
			{
				// For example, a stored level of 2 and a step of 5 send events named 3, 4 and 5.
				analyticsProvider.SendEvent(new DesignEvent(i.ToString(), null, tags, 0f));
			}
			tutorialController.SetTrackingProgress(tutorialStep.Value);
			Finish();
		}
	}
}
