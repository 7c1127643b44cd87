/*
 * Creates the single CoreInBoxSystem eagerly when the container is built.
 */
using Zaltanix.Core.Game.Base.Systems;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIInboxSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<CoreInBoxSystem>().AsSingle().NonLazy();
        }
    }
}
