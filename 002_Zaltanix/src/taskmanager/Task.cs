/*
 * A MonoBehaviour unit of work that polls every settings.checkCompletedTaskInterval seconds until
 * each task in its dependencies array reports completed, then runs DoStart, which subclasses
 * override and which must end by calling Complete. Complete sets progress to 1 and the completed
 * flag that other tasks' polling and the TaskManager read. StopTask clears progress and completion
 * and halts polling, so WaitDependencies calls it first to restart cleanly. AddDependency and
 * RemoveDependency edit the dependency list by rebuilding the array one element larger or smaller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Zenject;

namespace zaltanix.taskmanager
{
		public class Task : MonoBehaviour
		{
				
				[SerializeField]
				private bool _completed;
				public Task[] dependencies;

				public TaskManager taskManager { get; set; }
        
				public bool completed {
						get {
								return _completed;
						}
						
						private set {
								_completed = value;
						}
				}

				[HideInInspector]
				[Inject]
				public TaskManagerSettings settings;

				protected bool dontRunAgain;

				private float startTime;
				/**
				 * used in getu <boot progress value="..">
				 * */
				protected float _valueProgress;
				protected float _valueMaxProgress = 1.0f;
				public float valueProgress
				{
						get { return _valueProgress; }
						set { _valueProgress = value; }
				}
				public float valueMaxProgress
				{
						get { return _valueMaxProgress; }
						set { _valueMaxProgress = value; }
				}

				public bool isBoot;

				[Space]
				[Header("Editor")]
				public int Depth;

#pragma warning disable 0414

				// In the Editor we will set the Node's position here
				[HideInInspector]
				public Vector2 NodePosition = Vector2.zero;
#pragma warning restore 0414

				/// <summary>
				/// Called by TaskManager.StartTasks after it sets taskManager; any earlier
				/// completion is cleared before waiting begins again.
				/// </summary>
				public void WaitDependencies()
				{
						StopTask();
						StartCoroutine(DoWaitDependencies());
				}

				public void StopTask()
				{
						_valueProgress = 0;
						completed = false;
						StopAllCoroutines();
						DoStop();
				}

				private IEnumerator DoWaitDependencies()
				{
						while (true) {
								// The wait comes before the check, so even a task with an empty
								// dependencies array starts only after one interval.
								yield return new WaitForSeconds(settings.checkCompletedTaskInterval);
								var foundActiveTask = false;

								foreach (var task in dependencies) {
										if (!task.completed) {
												foundActiveTask = true;
												break;
										}
								}

								if (!foundActiveTask) {
										break;
								}
						}

						// startTime is taken after the dependencies finish, so the logged
						// durations leave out the waiting time.
						startTime = Time.realtimeSinceStartup;
						TryStart();
				}

				private void TryStart()
				{
						if (settings.enableTaskLogs) {
								Debug.Log("#Task# " + name + " started at " + startTime);
						}

						// With dontRunAgain set, the task's work is skipped and it is marked
						// completed directly.
						if (!dontRunAgain) {
								DoStart();
						} else {
								Complete();
						}
				}

				protected virtual void DoStart()
				{
						Complete();
				}

				protected virtual void DoStop()
				{

				}

				/**
				 * must be called on overrided classes after it is completed
				 * */

				public virtual void Complete()
				{
						_valueProgress = 1;
						completed = true;
						if (settings.enableTaskLogs) {
								// This log line reads taskManager.startTime, so with logs enabled
								// the task must have been started through a TaskManager.
								Debug.Log("#Task# " + name + ";" + startTime + ";" + (Time.realtimeSinceStartup - startTime) + ";"+isBoot+";"+(Time.realtimeSinceStartup - taskManager.startTime));
						}
				}

				public override string ToString()
				{
						var str = new StringBuilder();
						str.Append(name);

						return str.ToString();
				}

				public bool HasDependency(Task task)
				{
						foreach (var dependency in dependencies)
						{
								if(dependency == task)
										return true;
						}
						return false;
				}

				public bool AddDependency(Task task)
				{
						if (HasDependency(task))
						{
								Debug.LogWarning("#Tasks Editor# Task "+this+" already depends on "+task+". Ignoring dependency addition");
								return false;	
						}
						// Copies into a new array with the task appended last; for example, two
						// dependencies become three, with the new task at index 2.
						var newDependencies = new Task[dependencies.Length + 1];
						for (var j = 0; j < dependencies.Length; j++)
						{
								newDependencies[j] = dependencies[j];
						}
						newDependencies[newDependencies.Length-1] = task;
						dependencies = newDependencies;

						Debug.Log("#Task# Task "+this+" now depends on "+task);
						return true;
				}

				public bool RemoveDependency(Task task)
				{
						if (!HasDependency(task))
						{
								Debug.LogWarning("#Tasks Editor# Task " + this + " does not depend on " + task + ". Ignoring remove.");
								return false;	
						}
		        
						// Builds an array one shorter, copying the entries other than task in
						// their existing order.
						var newDependencies = new Task[dependencies.Length - 1];
						var index = 0;

						for (var j = 0; j < dependencies.Length; j++)
						{
								if(dependencies[j] == task)
										continue;
								newDependencies[index] = dependencies[j];
								index++;
						}
						dependencies = newDependencies;

						Debug.Log("#Task# Task " + this + " no longer depends on " + task+"");
						return true;
				}

		}
}
