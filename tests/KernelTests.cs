using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using zaltanix.kernel;
using zaltanix.taskmanager;
using Xunit;

namespace Tests
{
    public class KernelTests
    {
        [Fact]
        public void EnteringASceneRunsItsEntryTasks()
        {
            PlayerLoop.Reset();
            KernelScenes.Register();
            SceneManager.LoadScene("Boot");
            var kernel = ProjectContext.Instance.Container.Resolve<Kernel>();
            PlayerLoop.Step(30);
            Assert.True(kernel.currentScene.sceneController.enterTasks.bootCompleted); // the boot scene started the kernel
            Assert.True(kernel.bootCompleted);

            kernel.EnterScene(1);
            PlayerLoop.Step(8); // the boot scene's exit tasks, then the load
            Assert.Equal("Second", kernel.currentScene.sceneName);
            Assert.True(SceneManager.GetSceneByName("Second").isLoaded);
            var enterTasks = kernel.currentScene.sceneController.enterTasks;
            Assert.False(enterTasks.bootCompleted);
            PlayerLoop.Step(30);
            var tasks = enterTasks.taskContainer.GetComponentsInChildren<Task>();
            Assert.Equal(2, tasks.Length);
            Assert.All(tasks, task => Assert.True(task.completed));
            Assert.True(enterTasks.bootCompleted);
        }

        [Fact]
        public void RestartReloadsTheInitialSceneAloneAndTheKernel()
        {
            PlayerLoop.Reset();
            KernelScenes.Register();
            SceneManager.LoadScene("Boot");
            var kernel = ProjectContext.Instance.Container.Resolve<Kernel>();
            PlayerLoop.Step(30);
            kernel.EnterScene(1);
            PlayerLoop.Step(30);
            var firstStart = kernel.startTime;
            var exitTask = new GameObject("ExitTask").AddComponent<Task>(); // the scene's exit tasks run when the kernel leaves it
            exitTask.transform.SetParent(kernel.currentScene.sceneController.exitTasks.taskContainer.transform);
            exitTask.isBoot = true;
            exitTask.dependencies = new Task[0];
            ProjectContext.Instance.Container.Inject(exitTask);

            ProjectContext.Instance.Container.Resolve<RestartManager>().Restart();
            PlayerLoop.Step(30);
            Assert.True(exitTask.completed);
            Assert.False(SceneManager.GetSceneByName("Second").isLoaded);
            Assert.Equal("Boot", kernel.currentScene.sceneName);
            Assert.True(kernel.currentScene.sceneController.enterTasks.bootCompleted);
            Assert.True(kernel.startTime > firstStart); // the boot scene's task started the kernel again
            Assert.True(kernel.bootCompleted);
        }
    }
}
