/*
 * Registers the serialized funnel settings and one shared FunnelSystem, which resolves both by its
 * own type and by each interface it implements.
 */
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game.Funnel
{
	[CreateAssetMenu(fileName = "FunnelSettingsInstaller", menuName = "Installers/FunnelSettingsInstaller")]
	public class FunnelSystemInstaller : ScriptableObjectInstaller<FunnelSystemInstaller>
	{
		[SerializeField]
		FunnelSettings _settings;

		public override void InstallBindings()
		{
			Container.BindInstance(_settings).AsSingle();

			// Resolving FunnelSystem also needs a UserModel bound under the id "localplayer".
			Container.BindAllInterfacesAndSelf<FunnelSystem>().To<FunnelSystem>().AsSingle();
		}
	}
}
