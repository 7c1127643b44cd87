using UnityEngine;
using Xunit;
using Zaltanix.Kernel;
using Zenject;
using zaltanix.idlecats;
using zaltanix.kernel;
using zaltanix.taskmanager;

// The Unity stand-in is one engine per process (static objects, scenes, time): tests that use it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class TaskManagerTests
    {
        [Fact]
        public void BootTasksRunInDependencyOrderThroughFrames()
        {
            PlayerLoop.Reset();
            var go = new GameObject("SceneContext");
            go.SetActive(false);
            var context = go.AddComponent<SceneContext>();
            context.Installers.Add(go.AddComponent<DIMessageBusInstaller>());
            go.SetActive(true);
            context.Container.BindInstance(ScriptableObject.CreateInstance<TaskManagerSettings>());
            var manager = new GameObject("TaskManager").AddComponent<TaskManager>(); // its taskContainer is a placeholder child
            var wait = new GameObject("TaskWait").AddComponent<TaskWait>();
            var graphics = new GameObject("TaskSetupGraphics").AddComponent<TaskSetupGraphics>();
            wait.transform.SetParent(manager.taskContainer.transform);
            graphics.transform.SetParent(manager.taskContainer.transform);
            wait.secondsToWait = 1;
            wait.isBoot = graphics.isBoot = true;
            graphics.dependencies = new Task[] { wait };

            context.Container.InjectGameObject(manager.gameObject);

            manager.StartTasks();
            int waitDone = 0, graphicsDone = 0;
            for (var frame = 1; frame <= 200 && !manager.bootCompleted; frame++)
            {
                PlayerLoop.Step();
                if (waitDone == 0 && wait.completed) waitDone = frame;
                if (graphicsDone == 0 && graphics.completed) graphicsDone = frame;
            }
            Assert.True(manager.bootCompleted);
            Assert.InRange(waitDone * PlayerLoop.FrameDelta, 1f, 1.3f); // the first check after 0.1 s, then 1 s of waiting
            Assert.True(graphicsDone > waitDone);
            Assert.Equal(60, Application.targetFrameRate);
        }
    }
}
