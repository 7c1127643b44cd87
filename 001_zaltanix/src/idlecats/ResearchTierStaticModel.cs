/*
 * JSON-mapped research tier definition with its required research count.
 */
using Newtonsoft.Json;

namespace zaltanix.idlecats
{
    public class ResearchTierStaticModel
    {
        [JsonProperty]
        public string id;

        [JsonProperty]
        public int required_researches;
    }
}
