/*
 * Registers BuildingsEventsDispatcher so the container's kernel calls its Initialize once and its
 * Tick every frame.
 */
using Zaltanix.Core.Game.Base.Events;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIBuildingsEventsDispatcher : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<BuildingsEventsDispatcher>().AsSingle();
            // Binding IInitializable and ITickable is how Zenject's kernel discovers objects to
            // initialize and tick.
            Container.Bind<IInitializable>().To<BuildingsEventsDispatcher>().AsSingle();
            Container.Bind<ITickable>().To<BuildingsEventsDispatcher>().AsSingle();
        }
    }
}
