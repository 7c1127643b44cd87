/*
 * Holds the game's per-player state on top of the generic core model, adding premium research
 * entries and a statistics warehouse built from the inherited _statistics map. After loading,
 * callers clear the warehouse with Init and then call RefreshWarehouses to register a Statistic
 * for each stored statistic key. Items can also be found by template id rather than by their
 * dictionary key.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Zaltanix.Game.Warehouses;
using zaltanix.coreserver.friends;
using zaltanix.corebase;
using zaltanix.buildings;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Model.Statistics;

namespace zaltanix.idlecats
{
    public class GameDynamicModel : zaltanix.corebase.GameDynamicModel<PlayerDynamicModel, CharacterDynamicModel, ItemDynamicModel, BuildingDynamicModel,
        InventoryDynamicModel, ProgressDynamicModel, QuestDynamicModel, QuestGroupDynamicModel, StatisticsDynamicModel, InBoxModel, SaleDynamicModel, IncrementalSaleDynamicModel,
    FriendModel, SuggestedFriendsModel>
    {
        /// <summary>
        /// The same instance is kept for the model's lifetime, because the setter feeds incoming
        /// data into it instead of replacing the reference.
        /// </summary>
        protected Dictionary<string, ResearchDynamicModel> _premiumResearches = new Dictionary<string, ResearchDynamicModel>();
        StatisticsWarehouse _statisticsWarehouse = new StatisticsWarehouse();
        
        public GameDynamicModel()
        {
        }

        #region Premium researches
        /// <summary>
        /// With Replace, Json.NET builds a fresh dictionary and passes it to the setter, which
        /// hands it to _jsonSystem together with the held dictionary. Null values are skipped, so a
        /// null in the JSON leaves the held entries as they are.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, ResearchDynamicModel> premiumResearches
        {
            set { _jsonSystem.PopulateDictionary(_premiumResearches, value); }
            get { return _premiumResearches; }
        }
        #endregion
        #region Warehouses
        [JsonIgnore]
        public StatisticsWarehouse statisticsWarehouse =>  _statisticsWarehouse;
        #endregion
        public void Init()
        {
            // Empties the warehouse so that a following RefreshWarehouses registers statistics
            // from the current data only.
            _statisticsWarehouse.Clear();
        }

        public void RefreshWarehouses()
        {
            InitStatistics();
        }

        protected void InitStatistics()
        {
            foreach (var pair in _statistics)
            {
                // Keys that are already registered are left alone, so repeated calls add only the
                // statistics that appeared since the last call.
                if (_statisticsWarehouse.Find(pair.Key) == null)
                {
                    var statistic = new Zaltanix.Frameworks.Statistics.Statistic(pair.Value);
                    _statisticsWarehouse.Register(pair.Key, statistic);
                }
            }
        }

        /// <summary>
        /// Scans items in order and returns the first entry whose templateId matches, or null when
        /// none does, so the cost grows with the item count.
        /// </summary>
        public ItemDynamicModel GetItemByTemplateId(string templateId)
        {
            foreach (var pair in items)
            {
                var itemModel = pair.Value;
                if (itemModel.templateId == templateId)
                    return pair.Value;
            }
            return null;
        }
        
        /// <summary>
        /// Zenject factory binding, so instances can be created through the container.
        /// </summary>
        public class Factory : Zenject.Factory<GameDynamicModel> { }
    }
}
