/*
 * Holds the per-player save data. It closes the core dynamic model over this game's concrete model
 * types and adds a table of clans keyed by string id. Json.NET writes the clans through the
 * property setter, and the setter merges the incoming entries into the existing dictionary.
 * Lookups go through GetClan, which returns null for an unknown id.
 */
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
using Zaltanix.Frameworks.Clans.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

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
        >, IClansContainer
    {
        /// <summary>
        /// The setter never reassigns this field, so references taken to it stay valid after
        /// loading.
        /// </summary>
        protected Dictionary<string, ClanDynamicModel> _clans = new Dictionary<string, ClanDynamicModel>();

        /// <summary>
        /// Replace makes Json.NET build a new dictionary and pass it to the setter, instead of
        /// adding into the getter's result. That routes loading through PopulateDictionary.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, ClanDynamicModel> clans { get => _clans; set => _jsonSystem.PopulateDictionary(_clans, value); }

        /// <summary>
        /// JsonIgnore keeps this key view out of the serialized form, since the clans property
        /// already carries the data.
        /// </summary>
        [JsonIgnore] public IEnumerable<string> Clans => clans.Keys;

        public ClanDynamicModel GetClan(string clanId)
        {
            ClanDynamicModel clan = null;
            // When the id is absent, TryGetValue leaves clan null. A null clanId makes Dictionary
            // throw ArgumentNullException.
            clans.TryGetValue(clanId, out clan);
            return clan;
        }
    }
}
