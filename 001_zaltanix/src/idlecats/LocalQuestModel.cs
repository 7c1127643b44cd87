/*
 * Holds one quest or challenge entry as JSON: its id, template, progress, highest progress reached
 * and tier, plus group-name constants. The enum field type is excluded from JSON, so only the
 * string serializedType is written and read.
 */
using Newtonsoft.Json;

namespace zaltanix.idlecats
{
    public class LocalQuestModel
    {
        public const string QUEST_GROUP = "DEFAULT_QUEST";
        public const string CHALLENGE_GROUP = "CHALLENGES";

        [JsonProperty]
        public string id;

        [JsonProperty]
        public string templateId;

        [JsonProperty]
        public string serializedType;

        /// <summary>
        /// Not serialized, so it keeps its default (FARM_PLANTS) after deserialization unless
        /// something assigns it.
        /// </summary>
        [JsonIgnore] 
        public eType type;
        
        [JsonProperty]
        public double progressValue;

        [JsonProperty]
        public double highestProgressValue;

        [JsonProperty]
        public int tier;

        public enum eType
        {
            FARM_PLANTS,
            RESEARCH_AMOUNT,
            MONEY_SECOND,
            TOMATO_EVOLUTION,
            BIRD_CATCH_1,
            TRANSPORT_CAPACITY,
            FARM_TIER,
            EPIC_AMOUNT,
            LIFETIME_MONEY,
            UNLOCK_BANANA_FARM,
            BANANA_EVOLUTION,
            CASH_MONEY,
            INFINITY_SEEDS,
            COCONUT_EVOLUTION,
            UNLOCK_COCONUT_FARM,
            WATERMELON_EVOLUTION,
            UNLOCK_WATERMELON_FARM,
            FARM_CHALLENGE,

            /// <summary>
            /// MAX_TYPE equals 18, the number of entries above it, so it can serve as a count or
            /// loop bound.
            /// </summary>
            MAX_TYPE,
        }
    }
}
