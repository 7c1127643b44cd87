// Scene builders for the kernel (what the scene files would hold): the project context with the kernel, its restart
// manager and settings, and scenes whose SceneController's enterTasks hold the scene's entry tasks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using zaltanix.corebase;
using zaltanix.kernel;
using zaltanix.taskmanager;

namespace Host
{
    public static class KernelScenes
    {
        // Two scenes: "Boot" (initial, its entry task starts the kernel) and "Second" (a wait, then a task after it).
        public static void Register()
        {
            var settings = ScriptableObject.CreateInstance<KernelSettings>();
            settings.scenes = new List<SceneModel> { Scene(0, "Boot"), Scene(1, "Second") };
            SceneManager.Register("Boot", 0, () => BuildScene("BootController", typeof(TaskStartKernel)));
            SceneManager.Register("Second", 1, () => BuildScene("SecondController", typeof(TaskWait), typeof(Task)));
            BuildProjectContext(settings);
        }

        static SceneModel Scene(int id, string name)
        {
            return new SceneModel { id = id, sceneName = name, sceneControllerName = name + "Controller" };
        }

        // The project context: its installers bind the message bus, the kernel and restart manager (placeholder
        // children made by the serialized-field stand-in) and the settings assets (a game's GameSettings from Resources/Settings).
        public static DIKernelInstaller BuildProjectContext(KernelSettings kernelSettings, string game = null)
        {
            var context = new GameObject("ProjectContext").AddComponent<ProjectContext>();
            var installer = context.gameObject.AddComponent<DIKernelInstaller>();
            installer.kernelSettings = kernelSettings;
            installer.taskManagerSettings = ScriptableObject.CreateInstance<TaskManagerSettings>();
            installer.gameSettings = ScriptableObject.CreateInstance<GameSettings>();
            if (game != null) // the game's settings asset
                Newtonsoft.Json.JsonConvert.PopulateObject(Resources.Load<TextAsset>("Settings/" + game + "/GameSettings").text, installer.gameSettings);
            context.Installers.Add(context.gameObject.AddComponent<DIMessageBusInstaller>());
            context.Installers.Add(installer);
            return installer;
        }

        // A scene: its SceneController (enterTasks and their container are placeholders) holding the given boot tasks,
        // each depending on the one before, then its SceneContext, which injects them.
        public static void BuildScene(string controllerName, params Type[] taskTypes)
        {
            var controller = new GameObject(controllerName).AddComponent<SceneController>();
            Task previous = null;
            foreach (var type in taskTypes)
            {
                var go = new GameObject(type.Name);
                go.transform.SetParent(controller.enterTasks.taskContainer.transform);
                var task = (Task)go.AddComponent(type);
                task.isBoot = true;
                task.dependencies = previous == null ? new Task[0] : new[] { previous };
                previous = task;
            }
            new GameObject("SceneContext").AddComponent<SceneContext>();
        }
    }
}
