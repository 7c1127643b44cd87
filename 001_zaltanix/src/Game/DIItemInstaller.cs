/*
 * Registers the item types: models, items and inventories are transient, and ItemSystem is shared.
 */
using zaltanix.corebase;
using UnityEngine;
using Zenject;

namespace zaltanix.game
{
	public class DIItemInstaller : MonoInstaller<DIItemInstaller>
	{
		public override void InstallBindings()
		{
			Container.Bind<ItemDynamicModel>();
			Container.Bind<Item>();
			// ItemSystem is the only single-scoped binding here.
			Container.Bind<ItemSystem>().AsSingle();
			Container.Bind<Inventory>();
		}
	}
}
