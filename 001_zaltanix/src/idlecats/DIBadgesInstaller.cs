/*
 * Binds IBadges to AndroidBadges and BadgesDispatcher as single instances, both created eagerly
 * when the container starts.
 */
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
	public class DIBadgesInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<IBadges>().To<AndroidBadges>().AsSingle().NonLazy();
			Container.Bind<BadgesDispatcher>().AsSingle().NonLazy();
		}
	}
}
