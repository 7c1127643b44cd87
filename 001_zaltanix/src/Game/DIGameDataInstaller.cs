/*
 * Binds the static and dynamic game models. Interfaces are forwarded to the concrete bindings. A
 * "localplayer" id separates the single local model from freshly created ones.
 */
using zaltanix.corebase;
using Zenject;

namespace Zaltanix.Game
{
    public class DIGameDataInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // FromResolve makes IGameStaticModel return whatever the GameStaticModel binding
            // yields, which is the single instance below.
            Container.Bind<IGameStaticModel>().To<GameStaticModel>().FromResolve();
            
            Container.Bind<GameStaticModel>().AsSingle().NonLazy();
            
            Container.Bind<GameDynamicModel>().WithId("localplayer").AsSingle().NonLazy();
            // Without an id or scope, this unnamed binding gives a new GameDynamicModel per
            // request, unlike the shared "localplayer" one.
            Container.Bind<GameDynamicModel>();

            Container.Bind<IGameDynamicModel>().WithId("localplayer").To<GameDynamicModel>().AsSingle().NonLazy();
            
            // An unnamed IGameDynamicModel forwards to the unnamed GameDynamicModel binding, so it
            // is also a new object each time.
            Container.Bind<IGameDynamicModel>().To<GameDynamicModel>().FromResolve();

            Container.Bind<zaltanix.idlecats.MusicSystem>().AsSingle();
        }
    }
}
