using zaltanix.buildings;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Statistics;
using Zaltanix.Core.Game.Base.Model.Sales;
using zaltanix.coreserver.friends;
using zaltanix.core.model.character;
using zaltanix.corebase;

namespace Zaltanix.Game
{
    public class GameDynamicModel :
        zaltanix.corebase.GameDynamicModel
        <
        PlayerDynamicModel,
        CharacterDynamicModel,
        ItemDynamicModel,
        BuildingDynamicModel,
        InventoryDynamicModel,
        ProgressDynamicModel,
        QuestDynamicModel,
        QuestGroupDynamicModel,
        StatisticsDynamicModel,
        InBoxModel,
        SaleDynamicModel,
        IncrementalSaleDynamicModel,
        FriendModel,
        SuggestedFriendsModel
        >
    {
    }
}
