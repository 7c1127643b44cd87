using System;
using System.Collections;
using zaltanix.corebase;
using zaltanix.taskmanager;
using Zaltanix.Core.Game.Kernel.Event;
using Zaltanix.Messaging;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace zaltanix.kernel
{
    /// <summary>
    /// Scene flow: runs its own boot tasks (it is a TaskManager), loads each scene and starts that scene's enterTasks.
    /// </summary>
    public class Kernel : TaskManager
    {
        [Inject] public new KernelSettings settings { get; private set; }
        [Inject] private IMessageBus _bus;
        [Inject] private DiContainer _container;

        public SceneModel currentScene { get; private set; }
        public bool isLoadingScreenShown { get; private set; }

        public IGameStaticModel gameData
        {
            get { return _container.Resolve<IGameStaticModel>(); }
        }

        private void Start()
        {
            EnterScene(settings.initialSceneId);
        }

        public void EnterScene(int sceneId)
        {
            EnterScene(settings.GetSceneById(sceneId));
        }

        public void EnterScene(SceneModel scene, Action onEntered = null)
        {
            StartCoroutine(DoEnterScene(scene, LoadSceneMode.Additive, onEntered));
        }

        /// <summary>
        /// Stops the kernel tasks and loads the initial scene alone again (its tasks start the kernel again).
        /// </summary>
        public void Restart()
        {
            StopTasks();
            StartCoroutine(DoEnterScene(settings.GetSceneById(settings.initialSceneId), LoadSceneMode.Single, null));
        }

        public void MarksLoadingScreenAsShown()
        {
            isLoadingScreenShown = true;
        }

        private IEnumerator DoEnterScene(SceneModel scene, LoadSceneMode mode, Action onEntered)
        {
            if (currentScene != null)
            {
                _bus.Notify(new ExitSceneEvent());
                TaskManager exitTasks = currentScene.sceneController != null ? currentScene.sceneController.exitTasks : null;
                if (exitTasks != null)
                {
                    exitTasks.StartTasks();
                    while (!exitTasks.bootCompleted)
                    {
                        yield return null;
                    }
                }
            }
            currentScene = scene;
            isLoadingScreenShown = false;
            scene.loadProgress = 0;

            if (mode == LoadSceneMode.Single || !SceneManager.GetSceneByName(scene.sceneName).isLoaded)
            {
                AsyncOperation loadOp = SceneManager.LoadSceneAsync(scene.sceneName, mode);
                while (!loadOp.isDone)
                {
                    scene.loadProgress = loadOp.progress;
                    yield return null;
                }
            }
            scene.loadProgress = 1;

            scene.sceneController = GameObject.Find(scene.sceneControllerName).GetComponent<SceneController>();
            TaskManager enterTasks = scene.sceneController.enterTasks;
            enterTasks.StartTasks();
            while (!enterTasks.bootCompleted)
            {
                yield return null;
            }
            if (onEntered != null)
            {
                onEntered();
            }
        }
    }
}
