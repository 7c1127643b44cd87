/*
 * Binds Character as transient and maps the three-parameter character factory interface to
 * CharacterFactory.
 */
using zaltanix.corebase;
using zaltanix.core.model.character;
using UnityEngine;
using Zenject;

namespace zaltanix.game
{
	public class DICharacterInstaller : MonoInstaller<DICharacterInstaller>
	{
		public override void InstallBindings()
		{
			Container.Bind<Character>();
			// No scope is given, so a new CharacterFactory is built for each consumer.
			Container.Bind<ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>>().To<CharacterFactory>();
		}
	}
}
