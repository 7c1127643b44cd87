using zaltanix.gacha;
using Zenject;

namespace zaltanix.game
{
	/// <summary>
	/// 
	/// Check the gacha system's bindings.
	/// 
	/// </summary>
	public class DIGachaInstaller : MonoInstaller<DIGachaInstaller>
	{
		public override void InstallBindings()
		{	
			// A single GachaSpinSystem is shared by every class that injects it.
			Container.Bind<GachaSpinSystem>().AsSingle();
		}
	}
}
