/*
 * Registers the friends feature with the container. FriendsSystem is a single instance created as
 * soon as the container is built. The server call types are bound without a scope, and each has a
 * factory, so every Create returns a fresh call object.
 */
using zaltanix.coreserver.calls.friends;
using zaltanix.corebase;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.Assets.Game.Scripts.Installers
{
    internal class DIFriendSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // NonLazy builds the one FriendsSystem at install time instead of on first injection.
            Container.Bind<FriendsSystem>().AsSingle().NonLazy();

            Container.Bind<CallInvite>();
            Container.Bind<CallAccept>();
            Container.Bind<CallRemove>();
            Container.Bind<CallRefresh>();

            // Each call is single-use state, so the factories are how other code gets a new
            // instance per request.
            Container.BindFactory<CallInvite, CallInvite.Factory>().NonLazy();
            Container.BindFactory<CallAccept, CallAccept.Factory>().NonLazy();
            Container.BindFactory<CallRemove, CallRemove.Factory>().NonLazy();
            Container.BindFactory<CallCancel, CallCancel.Factory>().NonLazy();
            Container.BindFactory<CallRefresh, CallRefresh.Factory>().NonLazy();
        }
    }
}
