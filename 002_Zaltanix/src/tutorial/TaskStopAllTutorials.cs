/*
 * Stops and resets the tutorial of every active TaskInitTutorial object, then completes straight
 * away.
 */
using zaltanix.taskmanager;
using zaltanix.tutorial;
using UnityEngine;

namespace zaltanix.tutorial
{
	public class TaskStopAllTutorials : Task
    {
		protected override void DoStart()
		{
			TaskInitTutorial[] tutorialTasks = GameObject.FindObjectsOfType<TaskInitTutorial>();
			if (tutorialTasks != null)
			{
				foreach (TaskInitTutorial tutorialTask in tutorialTasks)
				{
					tutorialTask.StopTutorial();
				}
			}
			Complete();
		}
	}
}
