/*
 * Static game-design data for the farm game, adding farm, research, drone, booster and sale tables
 * to the generic core static model. Each table is a dictionary keyed by template id and filled
 * through its public field. The key-only properties are marked JsonIgnore, so they are not written
 * out. Getters by id use TryGetValue and return null for unknown ids. The game config is read from
 * one fixed entry, and farms can also be found by their type index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.corebase;
using zaltanix.resources;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Model.Quests;

namespace zaltanix.idlecats
{
    public class GameStaticModel : zaltanix.corebase.GameStaticModel<InAppStaticModel, InGameStaticModel, ResourceStaticModel, CharacterStaticModel,
        LevelingStaticModel, ItemStaticModel, BuildingStaticModel, InventoryStaticModel, ConfigurationStaticModel, GachaSpinStaticModel, BundleModel, ArenaStaticModel, QuestStaticModel,
        QuestGroupStaticModel>
    {
        /// <summary>
        /// The key is the farm template id. Each FarmStaticModel carries the type_index that
        /// MapSystem uses to pick the matching map slot.
        /// </summary>
        public Dictionary<string, FarmStaticModel> farms = new Dictionary<string, FarmStaticModel>();
        public Dictionary<string, ResearchStaticModel> researches = new Dictionary<string, ResearchStaticModel>();
        public Dictionary<string, ResearchTierStaticModel> researchTiers = new Dictionary<string, ResearchTierStaticModel>();
        /// <summary>
        /// Kept separate from researches: GetPremiumResearch resolves a template id against this
        /// table, and GetResearch resolves it against the other.
        /// </summary>
        public Dictionary<string, ResearchStaticModel> premiumResearches = new Dictionary<string, ResearchStaticModel>();
        public Dictionary<string, GameConfigStaticModel> gameConfig = new Dictionary<string, GameConfigStaticModel>();
        public Dictionary<string, DroneStaticModel> drones = new Dictionary<string, DroneStaticModel>();
        public Dictionary<string, SaleInfoStaticModel> salesInfo = new Dictionary<string, SaleInfoStaticModel>();
        public Dictionary<string, BoosterStaticModel> boosters = new Dictionary<string, BoosterStaticModel>();
        public Dictionary<string, SaleStaticModel> sales = new Dictionary<string, SaleStaticModel>();
        public Dictionary<string, SaleTierStaticModel> saleTiers = new Dictionary<string, SaleTierStaticModel>();

		#region keys
		/// <summary>
		/// Exposes only the keys, so callers can enumerate ids without touching the models. These
		/// views reflect later changes to the dictionaries.
		/// </summary>
		[JsonIgnore]
		public IEnumerable<string> Farms => farms.Keys;

        [JsonIgnore]
        public IEnumerable<string> Researches => researches.Keys;

        [JsonIgnore]
        public IEnumerable<string> ResearchTiers => researchTiers.Keys;

        [JsonIgnore]
        public IEnumerable<string> PremiumResearches => premiumResearches.Keys;

        [JsonIgnore]
        public IEnumerable<string> GameConfig => gameConfig.Keys;

        [JsonIgnore]
        public IEnumerable<string> SalesInfo => salesInfo.Keys;

        [JsonIgnore]
        public IEnumerable<string> Boosters => boosters.Keys;

        [JsonIgnore]
        public IEnumerable<string> Sales => sales.Keys;

        [JsonIgnore]
        public IEnumerable<string> SaleTiers => saleTiers.Keys;

        #endregion

		#region methods
		/// <summary>
		/// Returns null when templateId is not a key. A null templateId makes TryGetValue throw
		/// ArgumentNullException.
		/// </summary>
		public FarmStaticModel GetFarm(string templateId)
		{
			FarmStaticModel staticModel;
			farms.TryGetValue(templateId, out staticModel);
			return staticModel;
		}

		/// <summary>
		/// Linear scan that returns the first farm whose type_index equals typeIndex, or null. If
		/// two farms shared a type index, which one is returned would depend on the dictionary's
		/// enumeration order.
		/// </summary>
		public FarmStaticModel GetFarmByTypeIndex(int typeIndex)
		{
			foreach (var pair in farms)
			{
				var model = pair.Value;
				if (model.type_index == typeIndex)
					return model;
			}
			return null;
		}
        public ResearchStaticModel GetResearch(string templateId)
        {
            researches.TryGetValue(templateId, out var staticModel);
            return staticModel;
        }

        public ResearchTierStaticModel GetResearchTier(string templateId)
        {
            researchTiers.TryGetValue(templateId, out var staticModel);
            return staticModel;
        }
        public ResearchStaticModel GetPremiumResearch(string templateId)
        {
            premiumResearches.TryGetValue(templateId, out var staticModel);
            return staticModel;
        }

        /// <summary>
        /// Reads the entry stored under "default". Unlike the TryGetValue getters, this indexer
        /// throws KeyNotFoundException when that key is absent instead of returning null.
        /// </summary>
        public GameConfigStaticModel GetGameConfig()
        {
            return gameConfig["default"];
        }

        public DroneStaticModel GetDrone(string templateId)
        {
            drones.TryGetValue(templateId, out var staticModel);
            return staticModel;
        }

        public SaleInfoStaticModel GetSaleInfo(string templateId)
        {
            salesInfo.TryGetValue(templateId, out var staticModel);
            return staticModel;
        }

        public BoosterStaticModel GetBooster(string templateId)
        {
            boosters.TryGetValue(templateId, out var staticModel);
            return staticModel;
        }

        public SaleStaticModel GetSale(string templateId)
        {
            sales.TryGetValue(templateId, out var staticModel);
            return staticModel;
        }

        public SaleTierStaticModel GetSaleTier(string templateId)
        {
            saleTiers.TryGetValue(templateId, out var staticModel);
            return staticModel;
        }

		#endregion
    }
}
