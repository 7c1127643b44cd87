/*
 * JSON-mapped tuning data for one drone type, looked up by the type's enum name.
 */
using Zaltanix.Frameworks.MVC;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    public class DroneStaticModel
    {
        [JsonProperty]
        public string id;
        [JsonProperty]
        public float cash_probability;
        /// <summary>
        /// Index-aligned with min_amount and max_amount; each entry is a chance out of 100 for that
        /// prize interval.
        /// </summary>
        [JsonProperty]
        public float[] probabilities;
        [JsonProperty]
        public float[] min_amount;
        [JsonProperty]
        public float[] max_amount;
        [JsonProperty]
        public float min_wait_time;
        [JsonProperty]
        public float max_wait_time;
        [JsonProperty]
        public float start_time;
    }
}
