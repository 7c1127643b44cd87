/*
 * Describes an asset bundle entry loaded from JSON. URL joins the stored base url and the bundle
 * name with a slash. HASH and CRC parse their stored strings into Unity's Hash128 and a uint on
 * every access.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace zaltanix.corebase
{
    public class BundleModel
    {
        [JsonProperty]
        public readonly string name;
        [JsonProperty]
        private string url;
        [JsonProperty]
        public readonly string hash;
        [JsonProperty]
        private string crc;
        [JsonProperty]
        public readonly string gameVersion;
        [JsonProperty]
        public readonly int size;
        [JsonProperty]
        public readonly int priority;

        public BundleModel() { }

        protected BundleModel(string name, string url, string hash, string crc)
        {
            this.name = name;
            this.url = url;
            this.hash = hash;
            this.crc = crc;
        }

        [JsonIgnore]
        public string URL
        {
            get
            {
                return url + "/" + name;
            }
        }

        public Hash128 HASH
        {
            get
            {
                return Hash128.Parse(hash);
            }
        }

        [JsonIgnore]
        public uint CRC
        {
            get
            {
                // uint.Parse throws on text that is not a number or does not fit in 32 bits.
                return uint.Parse(crc);
            }
        }
    }
}
