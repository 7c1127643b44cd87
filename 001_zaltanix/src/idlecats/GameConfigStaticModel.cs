/*
 * Holds game tuning values that Newtonsoft.Json fills from a JSON document, matching each public
 * field by its snake_case name. The class carries no logic and no defaults, so any key missing
 * from the JSON leaves its field at zero or, for the two arrays, at null.
 */
using System;
using Newtonsoft.Json;

namespace zaltanix.idlecats
{
    /// <summary>
    /// Serializable also lets Unity store and show these fields.
    /// </summary>
    [Serializable]
    public class GameConfigStaticModel
    {
        [JsonProperty]
        public int[] max_silos;
        
        [JsonProperty]
        public double[] silo_prices;
        
        [JsonProperty]
        public float silo_duration;
        
        [JsonProperty]
        public float infinity_seed_bonus;
        
        [JsonProperty]
        public double prestige_earned_divider;
        
        [JsonProperty]
        public float prestige_earned_exponent;
        
        [JsonProperty]
        public int video_power_up;
        
        [JsonProperty]
        public int video_power_up_duration;
        
        [JsonProperty]
        public int max_video_power_up_duration;
        
        [JsonProperty]
        public int tutorial_infinity_seeds;
        [JsonProperty]
        public int tutorial_extra_infinity_seeds;
        
        [JsonProperty]
        public double app_review_total_money;
        
        [JsonProperty]
        public float ancient_seed_bonus;
    }
}
