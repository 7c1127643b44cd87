using Zenject;

namespace zaltanix.ui
{
	// Binds the UI's MenuProvider and MenuController instances, which the menus, the game and its tasks inject.
	public class DIMenuInstaller : MonoInstaller
	{
		public MenuProvider menuProvider;
		public MenuController menuController;

		public override void InstallBindings()
		{
			Container.Bind<MenuProvider>().FromInstance(menuProvider);
			Container.Bind<MenuController>().FromInstance(menuController);
		}
	}
}
