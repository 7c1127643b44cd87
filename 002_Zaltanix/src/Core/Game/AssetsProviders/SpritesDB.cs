using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Newtonsoft.Json;

namespace Zaltanix.Core.Game.AssetsProviders
{
    public class SpritesDB
    {
		public const string PATH = "Assets/Resources/Atlas.json";

        [JsonProperty] private Dictionary<string, AtlasData> atlases = new Dictionary<string, AtlasData>();

        public int AtlasCount
        {
            get
            {
                return this.atlases.Count;
            }
        }

        public int SpritesCount
        {
            get
            {
                int count = 0;
                foreach(AtlasData item in this.atlases.Values)
                {
                    count += item.Count;
                }
                return count;
            }
        }

        internal void Add(string packingTag, string name, string guid)
        {
			if(!this.atlases.ContainsKey(packingTag))
            {
                AtlasData atlasData = new AtlasData(packingTag);
                this.atlases.Add(packingTag, atlasData);
            }

            this.atlases[packingTag].AddSprite(name, guid);
        }

        internal List<string> GetAllPackingTags()
        {
            return new List<string>(atlases.Keys);
        }

        public void Save()
        {
            string json = JsonConvert.SerializeObject(this);

			if (File.Exists(PATH))
            {
				File.Delete(PATH);
            }

            using (FileStream fs = new FileStream(PATH, FileMode.Create))
            {
                fs.Position = 0;
                using (StreamWriter writer = new StreamWriter(fs))
                {
                    writer.Write(json);
                }
            }
        }

        internal Dictionary<string, AtlasData> GetAllSprites()
        {
            return this.atlases;
        }

        internal AtlasData GetAtlasAt(int index)
        {
            try
            {
                return this.atlases.Values.ElementAt(index);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }

            return null;
        }

        internal void DeleteAtlas(int index)
        {
			string key = this.atlases.Keys.ElementAt(index);
            this.atlases.Remove(key);
        }
    }
}
