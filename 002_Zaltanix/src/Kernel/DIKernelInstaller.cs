using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.downloader;
using zaltanix.coreserver.engine;
using zaltanix.inapp;
using zaltanix.json;
using zaltanix.security;
using zaltanix.taskmanager;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game.Audio;
using Zaltanix.Core.Game.Authentication;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using Zaltanix.Frameworks.Assertion.Systems;
using Zaltanix.Frameworks.Clans.Calls;
using Zenject;

namespace zaltanix.kernel
{
    /// <summary>
    /// Project-level bindings: the kernel, the restart manager and the settings assets.
    /// </summary>
    public class DIKernelInstaller : MonoInstaller
    {
        public Kernel kernel;
        public RestartManager restartManager;
        public KernelSettings kernelSettings;
        public TaskManagerSettings taskManagerSettings;
        public GameSettings gameSettings;
        public CoreServerSettings coreServerSettings;
        public WebCallEngine webCallEngine;
        public GenericDownloader genericDownloader;
        public AnalyticsSettings analyticsSettings;
        public InAppSettings inAppSettings;
        public InAppSystem inAppSystem;
        public NativeInAppSystem nativeInAppSystem;

        public override void InstallBindings()
        {
            Container.Bind<Kernel>().FromInstance(kernel).AsSingle();
            Container.Bind<RestartManager>().FromInstance(restartManager).AsSingle();
            Container.BindInstance(kernelSettings);
            Container.BindInstance(taskManagerSettings);
            Container.BindInstance(gameSettings);

            // The game server: its settings, the call engine and the services around it, and the framework's calls.
            Container.BindInstance(coreServerSettings);
            Container.Bind<IWebCallEngine>().FromInstance(webCallEngine).AsSingle();
            Container.Bind<IWebCallScheduler>().To<WebCallScheduler>().AsSingle();
            Container.Bind<IGenericDownloader>().FromInstance(genericDownloader).AsSingle();
            Container.Bind<JsonSystem>().AsSingle();
            Container.Bind<IJsonSystem>().To<JsonSystem>().FromResolve();
            Container.Bind<ISecuritySigner>().To<SecuritySigner>().AsSingle();
            Container.Bind<ServerTimeController>().AsSingle();
            Container.Bind<CallFactory>().AsSingle();
            Container.Bind<ICallUserController>().To<CallUserController>().AsSingle();
            Container.Bind<ICallGeoIp>().To<CallGeoIp>().AsSingle();
            Container.BindFactory<CallUserGeoIp, CallUserGeoIp.Factory>();
            Container.BindFactory<CallUserRegister, CallUserRegister.Factory>();
            Container.BindFactory<CallUserLogin, CallUserLogin.Factory>();
            Container.Bind<CallEcho>();
            Container.Bind<CallInApp>();
            Container.Bind<CallInGame>();
            Container.Bind<CallTestTid>();
            Container.BindFactory<CallTestTid, CallTestTid.Factory>();
            Container.BindFactory<CallRefreshSales, CallRefreshSales.Factory>();
            Container.BindFactory<CallPurchaseSale, CallPurchaseSale.Factory>();
            Container.BindFactory<CallCreateClan, CallCreateClan.Factory>();
            Container.BindFactory<CallFindClan, CallFindClan.Factory>();
            Container.BindFactory<CallFindClanSuggestions, CallFindClanSuggestions.Factory>();
            Container.BindFactory<CallGetClanInfo, CallGetClanInfo.Factory>();
            Container.BindFactory<CallJoinClan, CallJoinClan.Factory>();
            Container.BindFactory<CallKickPlayerFromClan, CallKickPlayerFromClan.Factory>();
            Container.BindFactory<CallLeaveClan, CallLeaveClan.Factory>();
            Container.BindFactory<CallUpdateClanDetails, CallUpdateClanDetails.Factory>();

            // The local player, analytics, the stores (the platform's native store is a component of the context), sign-in,
            // audio and assertions: the services the game and the framework inject and no other installer binds.
            var localPlayer = new UserModel();
            Container.Bind<UserModel>().WithId("localplayer").FromInstance(localPlayer);
            Container.Bind<UserModel>().FromInstance(localPlayer);
            Container.BindInstance(analyticsSettings);
            Container.Bind<IAnalyticsProvider>().To<GameAnalyticsProvider>().AsSingle();
            Container.BindInstance(inAppSettings);
            Container.Bind<INativeInAppSystem>().FromInstance(nativeInAppSystem);
            Container.Bind<NativeInAppSystem>().FromInstance(nativeInAppSystem);
            Container.Bind<IInAppSystem>().FromInstance(inAppSystem);
            Container.Bind<InAppSystem>().FromInstance(inAppSystem);
            Container.Bind<InGameSystem>().AsSingle();
            Container.Bind<IInGameSystem>().To<InGameSystem>().FromResolve();
            Container.Bind<IAuthenticationSystem>().To<GooglePlayAuthenticationSystem>().AsSingle();
            Container.Bind<AudioSystem>().AsSingle();
            Container.Bind<IAssertionSystem>().To<AssertionSystem>().AsSingle();
        }
    }
}
