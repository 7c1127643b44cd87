/*
 * JSON-mapped static data for one farm type, read through FarmModel.staticModel.
 */
using Newtonsoft.Json;

namespace zaltanix.idlecats
{
    public class FarmStaticModel
    {
         [JsonProperty]
        public string id;
        [JsonProperty]
        public int type_index;
        [JsonProperty]
        public string icon;
        [JsonProperty]
        public string mesh_infix;
        [JsonProperty]
        public string plant_view;
        [JsonProperty]
        public string tap_fx;
        [JsonProperty]
        public double farm_price;
        [JsonProperty]
        public double farm_seeds;
        /// <summary>
        /// Per-level table read by FarmModel.GetFruitValueMultiplier; levels past the end use the
        /// last value.
        /// </summary>
        [JsonProperty]
        public float[] fruit_values;
        [JsonProperty]
        public double[] discover_prices;
        [JsonProperty]
        public double[] evolve_prices;
        [JsonProperty]
        public int max_crops;
        [JsonProperty]
        public float fruits_per_plant;
        /// <summary>
        /// Plant thresholds per farmer, scanned from the end by FarmModel.GetNumFarmers, so they
        /// must rise from first to last.
        /// </summary>
        [JsonProperty]
        public int[] plants_per_farmer;
        /// <summary>
        /// One entry per crop level, clamped to the last entry by FarmModel.GetMaxPlants.
        /// </summary>
        [JsonProperty]
        public double[] crop_max_plants;
        [JsonProperty]
        public double[][] crop_prices;
        [JsonProperty]
        public float farmer_resistance_regen_time;
        [JsonProperty]
        public int max_farmer_resistance;
        /// <summary>
        /// Base vehicle limit, to which FarmModel.GetMaxVehicles adds maxVehiclesIncrease.
        /// </summary>
        [JsonProperty]
        public int max_vehicles;
        /// <summary>
        /// One entry per vehicle level, clamped to the last entry by FarmModel.GetVehicleMaxFruits.
        /// </summary>
        [JsonProperty]
        public double[] vehicle_max_fruits;
        [JsonProperty]
        public double[][] vehicle_prices;

        [JsonProperty]
        public float tap_bonus;
        [JsonProperty]
        public float tap_bonus_per_tap;
        [JsonProperty]
        public float tap_bonus_decay;
        [JsonProperty]
        public float resistance_regen_wait;
    }
}
