using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json;

namespace Zaltanix.Core.Game.AssetsProviders
{
    [Serializable]
    public class AtlasData 
    {
        [JsonProperty]public Dictionary<string, string> spriteAtlas = new Dictionary<string, string>();

        public AtlasData(string name)
        {
            this.Name = name;
        }

        public int Count
        {
            get
            {
                return this.spriteAtlas.Count;
            }
        }
        public string Name
        {
            get;
            private set;
        }


        public void AddSprite(string name, string guid)
        {
            if (!this.spriteAtlas.ContainsKey(name))
            {
                try
                {
                    this.spriteAtlas.Add(name, guid);
                }
                catch (Exception e)
                {
					Debug.Log(e.Message);
                }
            }          
        }

        public List<string> GetAllGUID()
        {
            return new List<string>(this.spriteAtlas.Values);
        }

        internal string GetGUIDAt(int index)
        {
            return this.spriteAtlas.Values.ElementAt(index);
        }

        internal void DeleteGUID(string GUID)
        {

        }

        internal void Delete(string itemToDelete)
        {
            if (this.spriteAtlas.ContainsKey(itemToDelete))
            {
                this.spriteAtlas.Remove(itemToDelete);
            }
        }

        internal void Delete(List<string> itemsToDelete)
        {
            foreach(string item in itemsToDelete)
            {
                this.Delete(item);
            }
        }
    }
}
