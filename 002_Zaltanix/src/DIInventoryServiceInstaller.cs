/*
 * Binds three inventory call types with no scope, so Zenject builds a fresh call on each resolve.
 */
using zaltanix.coreserver.calls.inventoryService;
using UnityEngine;
using Zenject;

public class DIInventoryServiceInstaller : MonoInstaller
{
	public override void InstallBindings()
	{
		Container.Bind<CallSwap>();
		Container.Bind<CallMove>();
		Container.Bind<CallRemove>();
	}
}
