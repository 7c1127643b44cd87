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
