/*
 * Starts its tutorial and completes only when the tutorial's finish callback fires; if the
 * tutorial cannot be enabled, the task completes at once.
 */
using zaltanix.taskmanager;
using UnityEngine;
using zaltanix.corebase;
using zaltanix.tutorial;
using Zaltanix.Core.Analytics;
using Zenject;
using zaltanix.coreserver;

namespace zaltanix.tutorial
{
	public class TaskInitTutorial : Task
    {
		public TutorialController tutorial;

		protected override void DoStart()
		{
			if (!tutorial.CanBeEnabled())
			{
				Complete();
				return;
			}

			tutorial.finishCallback = new TutorialController.OnTutorialFinished(()=>{
				Complete();
			});
			// An already running tutorial keeps running, and only its finish callback is replaced.
			if (tutorial.isRunning)
				return;
			tutorial.Enable();
		}

		public void StopTutorial()
		{
			tutorial.ResetTutorial();
			tutorial.Disable();
		}
	}
}
