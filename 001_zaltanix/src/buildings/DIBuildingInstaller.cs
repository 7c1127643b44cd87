using zaltanix.corebase;
using zaltanix.inapp;
using zaltanix.kernel;
using Zaltanix.Kernel;
using zaltanix.taskmanager;
using zaltanix.user;
using zaltanix.utils;
using Zaltanix.Chests;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Frameworks.Analytics;
using Zaltanix.Kernel.Storage;
using Zaltanix.Ranking;
using DG.Tweening;
using UnityEngine;
using Zenject;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;
using Task = zaltanix.taskmanager.Task;

namespace zaltanix.buildings
{
	public class DIBuildingInstaller : MonoInstaller<DIBuildingInstaller>
	{
		BuildingsController _buildings = new BuildingsController();
		public override void InstallBindings()
		{
			Container.Bind<Building>();
			Container.Bind<BuildingsController>().FromInstance(_buildings).AsSingle();
			Container.Bind<BuildingSystem>().AsSingle();
		}
	}
}
