/*
 * Registers buildings. Building is transient, BuildingSystem is shared, and BuildingsController is
 * one instance created by this installer.
 */
using zaltanix.corebase;
using zaltanix.inapp;
using zaltanix.kernel;
using Zaltanix.Kernel;
using zaltanix.taskmanager;
using Zaltanix.Core.Game.Utils;
using DG.Tweening;
using UnityEngine;
using Zenject;
using Task = zaltanix.taskmanager.Task;

namespace zaltanix.buildings
{
	public class DIBuildingInstaller : MonoInstaller<DIBuildingInstaller>
	{
		/// <summary>
		/// Constructed with the installer object itself, before InstallBindings runs.
		/// </summary>
		BuildingsController _buildings = new BuildingsController();
		public override void InstallBindings()
		{
			Container.Bind<Building>();
			// FromInstance means every consumer of BuildingsController receives this field's
			// object, not one built by the container.
			Container.Bind<BuildingsController>().FromInstance(_buildings).AsSingle();
			Container.Bind<BuildingSystem>().AsSingle();
		}
	}
}
