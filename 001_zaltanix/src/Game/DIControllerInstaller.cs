/*
 * Exposes a scene-assigned pool controller and this installer's own container to the rest of the
 * graph.
 */
using zaltanix.corebase;
using zaltanix.kernel;
using Zaltanix.Frameworks.MVC;
using Zenject;
using Zaltanix.Game;

namespace zaltanix.game
{
	public class DIControllerInstaller : MonoInstaller<DIControllerInstaller>
	{
		/// <summary>
		/// Assigned in the Unity inspector. TaskInitControllers later injects this same object and
		/// initializes it.
		/// </summary>
		public PooledByTypeController pooledByTypeController;
		public override void InstallBindings()
		{
			Container.Bind<PooledByTypeController>().FromInstance(pooledByTypeController);
			// The id lets consumers pick this exact container by name rather than any DiContainer
			// in scope.
			Container.Bind<DiContainer>().WithId("MainContainer").FromInstance(Container); // the pools' container (Pool<T>)
		}
	}
}
