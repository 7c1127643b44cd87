/*
 * Holds Player models and appends to each player's OwnedCharacters the characters found by id in
 * the injected character warehouse.
 */
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.corebase
{

	public class PlayerWarehouse : DataWarehouse<Player>
	{
		[Inject] public IWarehouse<Character> CharactersWarehouse;
		
		protected override bool ResolveReferences(Player model)
		{
			bool success = true;
			// Wire dependent objects.
			for (int i = 0; i < model.Data.ownedCharactersId.Length; i++)
			{
				Character ownedCharacter = CharactersWarehouse.Find(model.Data.ownedCharactersId[i]);
				// An unknown id marks the player as failed, while the remaining characters are
				// still added in array order.
				if (ownedCharacter == null)
				{
					success = false;
					continue;
				}
				
				model.OwnedCharacters.Add(ownedCharacter);
			}

			return success;
		}
	}
}
