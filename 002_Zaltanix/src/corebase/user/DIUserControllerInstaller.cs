/*
 * Registers a scene-assigned UserController instance under all its interfaces and its own type,
 * and binds its InitialView as the UserView with id "localUserView".
 */
using Zenject;

namespace zaltanix.corebase.user
{
    public class DIUserControllerInstaller: MonoInstaller<DIUserControllerInstaller>
    {
        public UserController userController;
        
        public override void InstallBindings()
        {
            Container.BindAllInterfacesAndSelf<UserController>().To<UserController>().FromInstance( userController ).AsSingle();
            Container.Bind<UserView>().WithId("localUserView")
                .FromInstance(userController.InitialView)
                .AsSingle();
        }
    }
}
