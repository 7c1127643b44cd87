/*
 * Creates characters by resolving each inventory id in the save data through the injected
 * warehouse. Found inventories are keyed by their template id, and ids that resolve to nothing are
 * skipped. The result is passed, with the game's leveling tables, to the Character constructor.
 * Both dependencies are injected fields, so Create works only after Zenject has filled them.
 */
namespace zaltanix.core.model.character
{
    using zaltanix.corebase;
    using Zaltanix.Core.Game.Base.Warehouses;
    using System.Collections.Generic;
    using Zenject;

    public class CharacterFactory : ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>
    {
        [Inject]
        private IGameStaticModel gameModel;
        [Inject]
        private IWarehouse<Inventory> inventoryWarehouse;

        public CharacterFactory()
        {
        }

        public Character Create(CharacterStaticModel template, CharacterDynamicModel data)
        {
            Dictionary<string, Inventory> inventories = new Dictionary<string, Inventory>();
            //templates and stored data could be a problem when having more than 1 inventory per character, better make lookup by guid.id
            foreach (string id in data.inventories)
            {
                Inventory inventory = inventoryWarehouse.Find(id);
                if (inventory != null)
                    inventories.Add(inventory.TemplateId, inventory);
            }

            Character character = new Character(template, data, gameModel.GetLeveling(), inventories);
            return character;
        }
    }
}
