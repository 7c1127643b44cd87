/*
 * Binds Player as transient, so each injection or resolve yields a new Player.
 */
using zaltanix.kernel;
using zaltanix.taskmanager;
using zaltanix.corebase;
using Zaltanix.Kernel;
using UnityEngine;
using Zenject;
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
