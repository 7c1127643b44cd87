using Zaltanix.Game.Notifications;
using zaltanix.kernel;
using zaltanix.server;
using zaltanix.taskmanager;
using zaltanix.corebase;
using Zaltanix.Kernel;
using Zaltanix.Kernel.Storage;
using UnityEngine;
using Zenject;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;
using Task = zaltanix.taskmanager.Task;

namespace zaltanix.game
{
	public class DIPlayerInstaller : MonoInstaller<DIPlayerInstaller>
	{
		public override void InstallBindings()
		{
			Container.Bind<Player>();
		}
	}
}
