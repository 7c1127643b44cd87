using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Sales;

namespace zaltanix.corebase
{
    // The player's state, as the systems read and change it; GameDynamicModel<...> holds it.
    public interface IGameDynamicModel
    {
        IEnumerable<string> Players { get; }
        IEnumerable<string> Characters { get; }
        IEnumerable<string> Items { get; }
        IEnumerable<string> Buildings { get; }
        IEnumerable<string> Inventories { get; }
        IEnumerable<string> Sales { get; }
        IEnumerable<string> IncrementalSales { get; }
        IEnumerable<string> PlayerChests { get; }
        IEnumerable<string> FreeChests { get; }
        IEnumerable<string> Quests { get; }
        IEnumerable<string> QuestsGroups { get; }

        PlayerDynamicModel GetPlayer(string id);
        CharacterDynamicModel GetMainCharacter();
        CharacterDynamicModel GetCharacter(string id);
        ItemDynamicModel GetItem(string id);
        BuildingDynamicModel GetBuilding(string id);
        BuildingDynamicModel[] GetBuildingsArray();
        InventoryDynamicModel GetInventory(string id);
        InventoryDynamicModel GetInventoryByTemplateId(string templateId);
        ProgressDynamicModel GetProgressByTemplateId(string templateId);
        int GetProgressLevel(string templateId);
        SaleDynamicModel GetSale(string id);
        IncrementalSaleDynamicModel GetIncrementalSale(string id);
        ChestDynamicModel GetPlayerChest(string id);
        ChestDynamicModel GetFreeChest(string id);
        InBoxModel GetInbox();
        Zaltanix.Core.Game.Base.Model.Quests.QuestDynamicModel GetQuest(string id);
        Zaltanix.Core.Game.Base.Model.Quests.QuestGroupDynamicModel GetQuestGroup(string id);

        void SetItem(string id, ItemDynamicModel item);
        void SetBuilding(string id, BuildingDynamicModel building);

        void RemoveItem(string id);
        void RemoveSale(string id);
        void RemovePlayerChest(string id);
        void RemoveFreeChest(string id);

        void Clear();
    }
}
