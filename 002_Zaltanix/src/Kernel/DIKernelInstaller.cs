using zaltanix.corebase;
using zaltanix.taskmanager;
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

        public override void InstallBindings()
        {
            Container.Bind<Kernel>().FromInstance(kernel).AsSingle();
            Container.Bind<RestartManager>().FromInstance(restartManager).AsSingle();
            Container.BindInstance(kernelSettings);
            Container.BindInstance(taskManagerSettings);
            Container.BindInstance(gameSettings);

            // [G] server and store services (helper "calls"): bind here IWebCallEngine, IWebCallScheduler, CallFactory,
            // CoreServerSettings, IJsonSystem, ISecuritySigner, ServerTimeController, ICallUserController, ICallGeoIp,
            // INativeInAppSystem, IInAppSystem, IInGameSystem, IAnalyticsProvider (each to the class implementing it).
        }
    }
}
