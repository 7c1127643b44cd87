/*
 * Collects the Task components on the direct children of taskContainer, links each one to this
 * manager and starts its dependency wait, then polls until every task flagged isBoot is completed.
 * Loading start and end are announced on the injected message bus; the end event carries the
 * elapsed time since StartTasks and the active scene name. GetBootProgress reports the fraction of
 * boot progress done. StopTasks halts the boot poll and every collected task.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Messaging;
using UnityEngine.SceneManagement;
using Zenject;


namespace zaltanix.taskmanager
{
    public struct LoadingStartEvent : IMessageBusEvent
    {
        public float startTime;

        public LoadingStartEvent(float startTime)
        {
            this.startTime = startTime;
        }
    }

    public struct LoadingEndEvent : IMessageBusEvent
    {
        public float endTime;
        public float delta;
        public string scene;

        public LoadingEndEvent(float endTime, float delta)
        {
            this.endTime = endTime;
            this.delta = delta;
            // The scene name is read when the event is built, which is when boot completion is
            // detected.
            this.scene = SceneManager.GetActiveScene().name;
        }
    }

    public class TaskManager : MonoBehaviour, ITaskManager
    {
        [Inject]
        private IMessageBus bus;
        public float startTime { get; protected set; }
        public bool bootCompleted { get; set; }
        public GameObject taskContainer;
        [HideInInspector]
        [Inject]
        public TaskManagerSettings settings;

        protected List<Task> tasks = new List<Task>();

        public void StartTasks()
        {
            bootCompleted = false;
            startTime = Time.realtimeSinceStartup;
            bus.Notify(new LoadingStartEvent(startTime));

            // Clearing keeps repeated StartTasks calls from piling up tasks from earlier runs.
            tasks.Clear();
            if (taskContainer != null)
            {
                foreach (Transform tsk in taskContainer.transform)
                {
                    tasks.Add(tsk.GetComponent<Task>());
                }
            }
            foreach (var task in tasks)
            {
                task.taskManager = this;
                task.WaitDependencies();
            }

            // Polling for boot completion starts only after every task has begun waiting on its
            // dependencies.
            StartCoroutine(WaitBootCompleted());
        }

        public void StopTasks()
        {
            StopAllCoroutines();
            for (var i = 0; i < tasks.Count; i++)
            {
                tasks[i].StopTask();
            }
        }

        private IEnumerator WaitBootCompleted()
        {
            while (true)
            {
                var tasksRunning = false;
                // The check runs only after the first interval, so with no boot tasks the end
                // event still comes one interval after the start.
                yield return new WaitForSeconds(settings.checkCompletedTaskInterval);
                foreach (var task in tasks)
                {
                    if (task.isBoot && !task.completed)
                    {
                        tasksRunning = true;
                    }
                }
                if (!tasksRunning)
                {
                    break;
                }
            }
            bootCompleted = true;
            bus.Notify(new LoadingEndEvent(Time.realtimeSinceStartup, Time.realtimeSinceStartup - startTime));
            // Subclass hook that runs after bootCompleted is set and the end event is sent.
            OnBootTasksCompleted();
        }

        public float GetBootProgress()
        {
            var progress = 0f;
            var maxProgress = 0f;
            foreach (var task in tasks)
            {
                if (!task.isBoot) continue;
                progress += task.valueProgress;
                maxProgress += task.valueMaxProgress;
            }
            // With no boot tasks, or all of them at zero, this avoids dividing 0 by 0; for
            // example, boot tasks at 1 and 0.5 with a maximum of 1 each give 1.5 / 2 = 0.75.
            if (progress == 0)
            {
                return 0f;
            }
            return progress / maxProgress;
        }

        protected virtual void OnBootTasksCompleted()
        {

        }
    }
}
