// Scene builders for Idle Cats: what the scene files and the project context prefab would hold, and no more.
// Scenes (id = build index): 0 "Splash" (the splash screen and the kernel's boot tasks), 1 "UI" (the UI camera),
// 2 "Game" (its scene context, GameController, MapController and its farms, NewClientsController, the pools, the menus
// and the game's entry tasks). Art is blank placeholders; counts of map spots follow the game's static data.
// Tests use these same builders: IdleCatsGame.Boot(serverAddress), then IdleCatsGame.RunUntilSettled().
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Zaltanix.Core.Analytics;
using Zaltanix.Game.Installers;
using zaltanix.buildings;
using zaltanix.corebase.user;
using zaltanix.game;
using zaltanix.game.ui;
using zaltanix.idlecats;
using zaltanix.inapp;
using zaltanix.injection;
using zaltanix.input;
using zaltanix.kernel;
using zaltanix.ui;
using zaltanix.video;
using static Host.KernelScenes;

namespace Host
{
    public static class IdleCatsGame
    {
        // The game data bundle the server stand-in hands out at login (Resources/Bundles/<name>.json; a new user starts
        // from Resources/Data/<name>/).
        public const string GameData = "IdleCats";

        public static void Boot(string serverAddress)
        {
            Register(serverAddress);
            SceneManager.LoadScene("Splash");
        }

        public static void Register(string serverAddress)
        {
            var settings = ScriptableObject.CreateInstance<KernelSettings>();
            settings.scenes = new List<SceneModel> { Scene(0, "Splash"), Scene(1, "UI"), Scene(2, "Game") };
            SceneManager.Register("Splash", 0, BuildSplash);
            SceneManager.Register("UI", 1, BuildUi);
            SceneManager.Register("Game", 2, BuildGame);
            BuildProjectContext(settings, serverAddress);
        }

        // Runs frames until the game's entry tasks are done or a popup waits for the player (at most a minute of game time).
        public static void RunUntilSettled()
        {
            RunUntil(Settled);
            PlayerLoop.Step(5); // the menus shown on the frames after
        }

        static bool Settled()
        {
            var kernel = ProjectContext.Instance.Container.Resolve<Kernel>();
            return kernel.currentScene?.id == 2 && kernel.currentScene.sceneController?.enterTasks.bootCompleted == true
                || Object.FindObjectsOfType<BasicMenu>().Any(m => m.isVisible && !(m is zaltanix.idlecats.MainMenu) && !(m.transform.parent?.GetComponentInParent<BasicMenu>()?.isVisible ?? false));
        }

        // The project context: the game's (KernelScenes.BuildGameProjectContext), the game's and the framework's installers, the
        // UI root (menu controller and provider, input module, back button), the atlases and the store's products.
        static void BuildProjectContext(KernelSettings kernelSettings, string serverAddress)
        {
            var context = BuildGameProjectContext(kernelSettings, GameData, serverAddress).GetComponent<ProjectContext>();
            var go = context.gameObject;
            go.AddComponent<NativeBackButtonController>();
            IdleCatsServices.Add(context); // push token, local notifications
            AddInstallers(context, typeof(DIGameProjectInstaller), typeof(DIBadgesInstaller), typeof(DIUserControllerInstaller),
                typeof(DIQuestsSystemInstaller), typeof(DISalesInstaller), typeof(DIColorLibraryInstaller), typeof(DIBundleInstaller),
                typeof(DIVideoAdInstaller), typeof(DIEventSystemInstaller), typeof(DIMenuInstaller), typeof(DIBuildingInstaller), typeof(Game.Scripts.Installers.DIWarehousesInstaller));
            go.GetComponent<DIEventSystemInstaller>().inputModule.gameObject.AddComponent<UnityEngine.EventSystems.EventSystem>();
            var save = go.GetComponent<DIGameProjectInstaller>().saveSystem;
            Set(ref save.gameController, null); // [HideInInspector]: set by the game, not by the scene
            var atlases = ScriptableObject.CreateInstance<CustomAtlasSettings>();
            atlases.Atlases ??= new CustomAtlasSettings.Settings();
            atlases.Atlases.BuildAtlases ??= new UnityEngine.U2D.SpriteAtlas[0];
            atlases.Atlases.BundleAtlasesNames ??= new string[0];
            context.ScriptableObjectInstallers.Add(atlases);
            // The store's products, as its console lists them: the shipped in-app data's skus at their prices (in dollars).
            Prime31.IAP.Catalogue.Clear();
            foreach (var inApp in Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(Resources.path, "Bundles", GameData + ".json")))["inApps"].Select(p => ((Newtonsoft.Json.Linq.JProperty)p).Value))
                Prime31.IAP.Catalogue.Add(new Prime31.IAPProduct { productId = (string)inApp["sku"], title = (string)inApp["id"], description = (string)inApp["id"],
                    price = "$" + (int)inApp["pseudoprice"], priceValue = (int)inApp["pseudoprice"], currencySymbol = "$", currencyCode = "USD" });
        }

        // Splash: the splash screen (its login-fail and force-update popups are its children) and the boot tasks the
        // kernel runs on entering it, each after what it needs.
        static void BuildSplash()
        {
            var splash = new GameObject("SplashScreen").AddComponent<SplashScreen>();
            splash.loginFailPopup.name = "LoginFailPopup";
            splash.forceUpdatePopup.name = "ForceUpdatePopup";
            var tasks = Controller("Splash").enterTasks.taskContainer;
            var start = Add<TaskStartKernel>(tasks);
            var graphics = Add<TaskSetupGraphics>(tasks);
            var authenticate = Add<TaskAuthenticate>(tasks, graphics);
            var login = Add<TaskIdleCatsLoginOrRegister>(tasks, graphics);
            var warehouses = Add<zaltanix.idlecats.TaskInitWarehouses>(tasks, login);
            var sale = Add<TaskCreateLocalSale>(tasks, warehouses);
            var save = Add<TaskLoadSave>(tasks, login);
            var inApps = Add<TaskInitNativeInApps>(tasks, warehouses);
            var video = Add<TaskInitVideoAds>(tasks, login);
            var analytics = Add<TaskInitAnalytics>(tasks);
            var bundles = Add<TaskLoadBundles>(tasks, login);
            Set(ref bundles.splashScreen, splash);
            var refresh = Add<TaskRefreshSplashScreen>(tasks, start, authenticate, sale, save, inApps, video, analytics, bundles);
            Set(ref refresh.splashScreen, splash);
            Add<TaskDemandToken>(tasks, login).isBoot = false; // it asks for the push token and never completes
            Activate(tasks);
            Context().gameObject.SetActive(true);
        }

        // UI: the camera Doozy's UI manager hands out.
        static void BuildUi()
        {
            Controller("UI");
            new GameObject("UICamera").AddComponent<Camera>();
            Context().gameObject.SetActive(true);
        }

        static void BuildGame()
        {
            var data = ProjectContext.Instance.Container.Resolve<GameStaticModel>();
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.position = new Vector3(0, IdleCatsMap.CameraHeight, 0); // over the map's ground (XZ), looking down
            camera.transform.rotation = Quaternion.Euler(90, 0, 0);
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraZoomController>();
            var cameraMovement = camera.AddComponent<CameraMovementController>();
            var gameController = new GameObject("GameController").AddComponent<GameController>();
            gameController.referenceLibrary.pooledAssetReferenceModels = IdleCatsPrefabs.CharacterPrefabs();
            foreach (var (tutorial, id) in new[] { (gameController.mainTutorial, "Main"), (gameController.discoverTutorial, "Discover"),
                (gameController.evolveTutorial, "Evolve"), (gameController.prestigeTutorial, "Prestige"), (gameController.endPrestigeTutorial, "EndPrestige") })
                tutorial.tutorialId = id;
            IdleCatsPrefabs.Register(data);
            IdleCatsTutorials.Build(gameController, IdleCatsMap.Build(data, cameraMovement)); // the tutorials' FSMs
            var clients = new GameObject("NewClientsController").AddComponent<NewClientsController>();
            int landingAreas = (data.farms.Values.Max(f => f.max_vehicles) + 1) / 2;
            IdleCatsAirport.Build(clients, landingAreas);
            new GameObject("GameObjectPool").AddComponent<GameObjectPool>();
            new GameObject("WidgetPool").AddComponent<WidgetPool>();
            IdleCatsMenus.Build(data);

            var context = Context();
            var installer = context.gameObject.AddComponent<DIGameSceneInstaller>();
            Set(ref installer.gameController, gameController);
            context.Installers.Add(installer);
            var controller = Controller("Game");
            var tasks = controller.enterTasks.taskContainer;
            var setContext = Add<TaskSetSceneContext>(tasks);
            setContext.sceneContext = context;
            var startGame = Add<TaskStartGame>(tasks, setContext);
            var initTutorial = Add<zaltanix.tutorial.TaskInitTutorial>(tasks, startGame);
            Set(ref initTutorial.tutorial, gameController.mainTutorial);
            var welcomeBack = Add<TaskShowWelcomeBackPopup>(tasks, initTutorial);
            var dailyReward = Add<TaskShowDailyRewardPopup>(tasks, welcomeBack);
            Add<TaskShowSalePopup>(tasks, dailyReward);
            Add<TaskShowQuitDialog>(tasks, startGame);
            Activate(tasks);
            var exitTasks = controller.exitTasks.taskContainer; // run when the kernel leaves the scene (a restart)
            Add<TaskEndGame>(exitTasks, Add<zaltanix.tutorial.TaskStopAllTutorials>(exitTasks));
            Activate(exitTasks);
            context.gameObject.SetActive(true);
        }
    }
}
