// Replacement for Zenject (MonoInstaller, ScriptableObjectInstaller and their generic forms): installers that add their bindings to the Container of the context they are listed on.
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstallerBase : MonoBehaviour
    {
        [Inject] protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();
    }

    public abstract class MonoInstaller : MonoInstallerBase { }

    public abstract class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived> { }

    public abstract class ScriptableObjectInstallerBase : ScriptableObject
    {
        [Inject] protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();
    }

    public abstract class ScriptableObjectInstaller : ScriptableObjectInstallerBase { }

    public abstract class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived> { }
}
