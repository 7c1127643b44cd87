/*
 * Binds the craft and improve item calls transient, so each resolve yields a new call object.
 */
using zaltanix.coreserver.calls.buildingservice;
using UnityEngine;
using Zenject;

public class DIItemServiceInstaller : MonoInstaller
{
	public override void InstallBindings()
	{
		Container.Bind<CallImproveItem>();
		Container.Bind<CallCraftItem>();
	}
}
