using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.resources;
using Zaltanix.Core.Game.Arenas;

namespace zaltanix.corebase
{
    // The game's static data (definitions), as the systems read it; GameStaticModel<...> holds it.
    public interface IGameStaticModel
    {
        string LocalUserId { get; set; }

        IEnumerable<string> Resources { get; }
        IEnumerable<string> Buildings { get; }
        IEnumerable<string> InApps { get; }
        IEnumerable<string> InGames { get; }
        IEnumerable<string> Bundles { get; }
        IEnumerable<string> Arenas { get; }

        InAppStaticModel GetInApp(string id);
        InGameStaticModel GetInGame(string id);
        ResourceStaticModel GetResource(string id);
        ResourceStaticModel[] GetResourcesArray();
        CharacterStaticModel GetCharacter(string id);
        Dictionary<string, LevelingStaticModel> GetLeveling();
        ItemStaticModel GetItem(string id);
        BuildingStaticModel GetBuilding(string id);
        InventoryStaticModel GetInventory(string id);
        ConfigurationStaticModel GetConfiguration();
        BundleModel GetBundleModel(string id);
        ArenaStaticModel GetArena(string id);
        ChestStaticModel GetChest(string id);
        Zaltanix.Core.Game.Base.Model.Quests.QuestStaticModel GetQuest(string id);
        Zaltanix.Core.Game.Base.Model.Quests.QuestGroupStaticModel GetQuestGroup(string id);
        bool UseBundleInCache(object target, string bundleName, string crc);
    }
}
