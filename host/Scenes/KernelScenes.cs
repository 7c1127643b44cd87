// Scene builders for the kernel (what the scene files would hold): the project context with the kernel, its restart
// manager and settings, and scenes whose SceneController's enterTasks hold the scene's entry tasks; and the parts the
// games' builders (IdleCatsGame, TemplateGame) share.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Zaltanix.Core.Analytics;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.inapp;
using zaltanix.kernel;
using zaltanix.taskmanager;
using zaltanix.video;
using Object = UnityEngine.Object;

namespace Host
{
    public static class KernelScenes
    {
        // Two scenes: "Boot" (initial, its entry task starts the kernel) and "Second" (a wait, then a task after it).
        public static void Register()
        {
            var settings = ScriptableObject.CreateInstance<KernelSettings>();
            settings.scenes = new List<SceneModel> { Scene(0, "Boot"), Scene(1, "Second") };
            SceneManager.Register("Boot", 0, () => BuildScene("BootSceneController", typeof(TaskStartKernel)));
            SceneManager.Register("Second", 1, () => BuildScene("SecondSceneController", typeof(TaskWait), typeof(Task)));
            BuildProjectContext(settings);
        }

        internal static SceneModel Scene(int id, string name) => new SceneModel { id = id, sceneName = name, sceneControllerName = name + "SceneController" };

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

        // A game's project context: the kernel's, with the server stand-in's address (also the game data's bundle CDN), the
        // analytics and store settings, the Android store, the debug settings and the game's funnel settings asset (Resources/Settings).
        internal static DIKernelInstaller BuildGameProjectContext(KernelSettings kernelSettings, string game, string serverAddress)
        {
            var installer = BuildProjectContext(kernelSettings, game);
            installer.coreServerSettings = ScriptableObject.CreateInstance<CoreServerSettings>();
            installer.coreServerSettings.serverAddress = serverAddress;
            installer.coreServerSettings.S3URL = serverAddress + "s3/";
            UnityEngine.Networking.UnityWebRequest.redirects["cdn.zaltanix.invalid"] = new Uri(serverAddress).Authority;
            installer.analyticsSettings = ScriptableObject.CreateInstance<AnalyticsSettings>();
            installer.inAppSettings = ScriptableObject.CreateInstance<InAppSettings>();
            installer.nativeInAppSystem = Child<NativeInAppSystemGooglePlay>(installer.gameObject, "NativeInAppSystem");
            var context = installer.GetComponent<ProjectContext>();
            var debug = ScriptableObject.CreateInstance<Zaltanix.Core.Game.DebugSettings>();
            debug.WebCallEngineSettings ??= new Zaltanix.Core.Game.Server.Engine.WebCallJsonEngineSettings();
            debug.AssertionSystem ??= new Zaltanix.Frameworks.Assertion.Systems.AssertionSystemSettings();
            context.ScriptableObjectInstallers.Add(debug);
            var funnel = ScriptableObject.CreateInstance<Zaltanix.Core.Game.Funnel.FunnelSystemInstaller>();
            funnel.GetType().GetField("_settings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(funnel, Newtonsoft.Json.JsonConvert.DeserializeObject<Zaltanix.Core.Game.Funnel.FunnelSettings>(Resources.Load<TextAsset>("Settings/" + game + "/FunnelSettings").text));
            context.ScriptableObjectInstallers.Add(funnel);
            return installer;
        }

        // The installers of a game's project context, then what their placeholders lack: the rewarded video provider of the
        // ads service and its settings, the user controller's first view.
        internal static void AddInstallers(ProjectContext context, params Type[] types)
        {
            var go = context.gameObject;
            foreach (var type in types) context.Installers.Add((MonoInstaller)go.AddComponent(type));
            var video = go.GetComponent<DIVideoAdInstaller>();
            video.IronSourceSettings = ScriptableObject.CreateInstance<IronSourceSettings>();
            video.videoAdSystem.adProviders = new VideoAdProvider[] { Child<IronSourceVideoProvider>(video.videoAdSystem.gameObject, "IronSourceVideoProvider") };
            var user = go.GetComponent<DIUserControllerInstaller>().userController;
            user.InitialView = Child<UserView>(user.gameObject, "UserView");
        }

        // Runs frames until done (at most 3000 frames: a minute of game time), letting the server stand-in's answers arrive.
        internal static void RunUntil(Func<bool> done)
        {
            for (int i = 0; i < 3000 && !done(); i++)
            {
                PlayerLoop.Step();
                System.Threading.Thread.Sleep(1);
            }
        }

        internal static SceneController Controller(string scene) => new GameObject(scene + "SceneController").AddComponent<SceneController>();

        // A scene's context, inactive until its installers are added.
        internal static SceneContext Context()
        {
            var go = new GameObject("SceneContext");
            go.SetActive(false);
            return go.AddComponent<SceneContext>();
        }

        // A boot task under the container, after its dependencies (inactive until Activate, so that its references are set first).
        internal static T Add<T>(GameObject container, params Task[] dependencies) where T : Task
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            go.transform.SetParent(container.transform);
            var task = go.AddComponent<T>();
            task.isBoot = true;
            task.dependencies = dependencies;
            return task;
        }

        internal static void Activate(GameObject container)
        {
            foreach (Transform task in container.transform) task.gameObject.SetActive(true);
        }

        internal static Transform Child(Transform parent, string name, Vector3 position = default)
        {
            var child = new GameObject(name).transform;
            child.SetParent(parent, false);
            child.localPosition = position;
            return child;
        }

        internal static T Child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        // Sets a serialized reference the scene file holds, in place of the blank placeholder made for it.
        internal static void Set<T>(ref T field, T value) where T : Object
        {
            if (field != null && field != value) Object.DestroyImmediate(field is Component c ? c.gameObject : field);
            field = value;
        }
    }
}
