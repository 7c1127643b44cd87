/*
 * Closes the core static model over this game's concrete static model types. All static data for
 * the game is typed through this one empty subclass.
 */
using zaltanix.buildings;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Model.Quests;
using zaltanix.core.model.character;
using zaltanix.corebase;
using zaltanix.resources;

namespace Zaltanix.Game
{
    /// <summary>
    /// Adds no members. It exists so the container and FromResolve can bind a concrete, non-generic
    /// type.
    /// </summary>
    public class GameStaticModel :
        zaltanix.corebase.GameStaticModel
        <
        InAppStaticModel,
        InGameStaticModel,
        ResourceStaticModel,
        CharacterStaticModel,
        LevelingStaticModel,
        ItemStaticModel,
        BuildingStaticModel,
        InventoryStaticModel,
        ConfigurationStaticModel,
        GachaSpinStaticModel,
        BundleModel,
        ArenaStaticModel,
        QuestStaticModel,
        QuestGroupStaticModel
        >
    {
    }
}
