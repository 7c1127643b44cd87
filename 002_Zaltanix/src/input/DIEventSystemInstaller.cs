using Zenject;

namespace zaltanix.input
{
	// Binds a FilteredInputModule instance to Zenject. This allows
	// it to be used in the Event System as a regular event input module
	// while being usable as an injectable dependency
	public class DIEventSystemInstaller : MonoInstaller
	{
		public FilteredInputModule inputModule;

		public override void InstallBindings()
		{
			// This binds the instance assigned in the scene, so the Event System and injected
			// users share one module.
			Container.Bind<FilteredInputModule>().FromInstance(inputModule);
		}
	}
}
