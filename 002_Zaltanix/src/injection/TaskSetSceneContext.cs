/*
 * Task that pushes its serialized SceneContext into InjectionSystem and completes at once. A null
 * field clears the static container.
 */
using UnityEngine;
using zaltanix.taskmanager;
using Zenject;

namespace zaltanix.injection
{
	public class TaskSetSceneContext : Task
	{
		public SceneContext sceneContext;

		protected override void DoStart()
		{
			InjectionSystem.UpdateContext(sceneContext);
			Complete();
		}
	}
}
