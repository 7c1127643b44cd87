/*
 * Holds the static definition of a research read from JSON: type, tier, icon, level cap, per-level
 * bonus, price table, menu visibility and in-app data. ResearchModel reads type, tier,
 * bonus_per_level and prices from it.
 */
using Newtonsoft.Json;

namespace zaltanix.idlecats
{
    public class ResearchStaticModel
    {
        [JsonProperty]
        public string id;

        [JsonProperty]
        public eResearchType type;

        [JsonProperty]
        public int tier;
        
        [JsonProperty]
        public string icon;
        [JsonProperty]
        public int max_level;
        /// <summary>
        /// ResearchModel multiplies this by the level for most types and raises it to the level's
        /// power for the _IT types.
        /// </summary>
        [JsonProperty]
        public double bonus_per_level;
        
        /// <summary>
        /// Indexed [price type][level]. ResearchModel.GetPrice clamps the level to the last entry
        /// of the chosen row.
        /// </summary>
        [JsonProperty]
        public double[][] prices;

        [JsonProperty]
        public bool show_in_menu;
        [JsonProperty]
        public bool is_in_app;
        [JsonProperty]
        public string in_app;

        public enum eResearchType
        {
            FRUITS_MULT,
            FRUIT_VALUE_MULT,
            TAP_VALUE_MULT,
            MAX_TAP_VALUE_INCR,
            MAX_PLANTS_MULT,
            RESISTANCE_REGEN_MULT,
            MAX_RESISTANCE,
            PLANTS_INCR_PER_MIN,
            VEHICLE_CAPACITY_MULT,
            MAX_VEHICLES,
            HOLD_TAP_PLANTS,
            PLANTS_PER_MIN_MULT,
            VIDEO_POWER_UP_TIME_INCR,
            MAX_VIDEO_POWER_UP,
            BUILDING_COST_MULT,
            VEHICLE_COST_MULT,
            RESEARCH_COST_MULT,
            SILO_DURATION_INCR,
            PLANTS_PER_MIN_MULT_NOT_PLAYING,
            INFINITY_SEED_BONUS_INCR,
            INFINITY_SEED_EARNED_MULT,
            CROW_REWARD_BONUS_MULT,
            MAX_TAP_VALUE_MULT_IT,
            FRUIT_VALUE_MULT_IT,
            PRO_LICENSE,
            MULTI_FARM_TAP,

            /// <summary>
            /// Equals the number of real types above it (26).
            /// </summary>
            MAX_TYPE,
        }
    }
}
