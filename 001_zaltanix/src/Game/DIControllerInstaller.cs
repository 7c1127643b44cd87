using zaltanix.corebase;
using zaltanix.kernel;
using Zaltanix.Frameworks.MVC;
using zaltanix.gifts;
using Zenject;
using Zaltanix.Game;
using Zaltanix.Game.pusher;
using Zaltanix.Game.user;

namespace zaltanix.game
{
	public class DIControllerInstaller : MonoInstaller<DIControllerInstaller>
	{
		public PooledByTypeController pooledByTypeController;
		public override void InstallBindings()
		{
			Container.Bind<PooledByTypeController>().FromInstance(pooledByTypeController);
		}
	}
}
