/*
 * Holds the game's static definitions in dictionaries keyed by id, one dictionary per kind, with
 * typed getters, setters and JSON export. When an id is missing, a getter reports a critical
 * MISSING_STATIC analytics event, logs an error, and returns null (or an empty string for CRCs).
 * Loading goes through UseBundleInCache. It tries a bundle cached in ObscuredPrefs first, then a
 * text asset from Resources, and uses each only if its MD5 equals the expected crc. SetAndSave
 * fills the target from JSON and persists the content only after that succeeds.
 */
namespace zaltanix.corebase
{
    using CodeStage.AntiCheat.ObscuredTypes;
    using Zaltanix.Core.Analytics;
    using Zaltanix.Core.Game.Arenas;
    using Zaltanix.Core.Game.Base.Model.Quests;
    using zaltanix.core.model.character;
    using coreserver;
    using json;
    using UnityEngine;
    using security;
    using System;
    using System.Collections.Generic;
    using zaltanix.buildings;
    using zaltanix.resources;
    using Newtonsoft.Json;
    using Zenject;

    /// <summary>
    /// The generic parameters let a game store subclasses of each definition type while callers
    /// work through the base types. The setters cast incoming base objects to these parameters.
    /// </summary>
    public class GameStaticModel<TInApps,
        TInGames,
        TResources,
        TCharacters,
        TLeveling,
        TItems,
        TBuildings,
        TInventory,
        TConfig,
        TGachaSpin,
        TBundle,
        TArena,
        TQuest,
        TQuestGroup> : IGameStaticModel
        where TInApps : InAppStaticModel
        where TInGames : InGameStaticModel
        where TResources : ResourceStaticModel
        where TCharacters : CharacterStaticModel
        where TLeveling : LevelingStaticModel
        where TItems : ItemStaticModel
        where TBuildings : BuildingStaticModel
        where TInventory : InventoryStaticModel
        where TConfig : ConfigurationStaticModel
        where TGachaSpin : GachaSpinStaticModel
        where TBundle : BundleModel
        where TArena : ArenaStaticModel
        where TQuest : QuestStaticModel
        where TQuestGroup : QuestGroupStaticModel
    {
        /// <summary>
        /// Zenject injects these fields after construction. The JSON, MD5 and analytics paths below
        /// need them to be set first.
        /// </summary>
        [Inject] private IJsonSystem _jsonSystem;
        [Inject] private CoreServerSettings settings;
        [Inject] private ISecuritySigner _security;
        [Inject] private IAnalyticsProvider _analyticsProvider;

        /// <summary>
        /// Maps an id to its CRC string. GetCrc returns an empty string, not null, when an id is
        /// missing.
        /// </summary>
        public Dictionary<string, string> crcList = new Dictionary<string, string>();
        public Dictionary<string, TInApps> inApps = new Dictionary<string, TInApps>();
        public Dictionary<string, TInGames> inGames = new Dictionary<string, TInGames>();
        public Dictionary<string, TResources> resources = new Dictionary<string, TResources>();
        public Dictionary<string, TCharacters> characters = new Dictionary<string, TCharacters>();
        /// <summary>
        /// Unlike the other dictionaries, this one is typed to the base LevelingStaticModel. That
        /// lets GetLeveling return it directly as Dictionary&lt;string, LevelingStaticModel&gt;.
        /// </summary>
        public Dictionary<string, LevelingStaticModel> leveling = new Dictionary<string, LevelingStaticModel>();
        public Dictionary<string, TItems> items = new Dictionary<string, TItems>();
        public Dictionary<string, TBuildings> buildings = new Dictionary<string, TBuildings>();
        public Dictionary<string, TInventory> inventories = new Dictionary<string, TInventory>();
        public Dictionary<string, TConfig> config = new Dictionary<string, TConfig>();
        public Dictionary<string, TGachaSpin> spins = new Dictionary<string, TGachaSpin>();
        public Dictionary<string, TBundle> bundles = new Dictionary<string, TBundle>();
        public Dictionary<string, TArena> arenas = new Dictionary<string, TArena>();
        public Dictionary<string, TQuestGroup> questGroups = new Dictionary<string, TQuestGroup>();
        public Dictionary<string, TQuest> quests = new Dictionary<string, TQuest>();
        public Dictionary<string, ChestStaticModel> chests = new Dictionary<string, ChestStaticModel>();

        /// <summary>
        /// Persisted in ObscuredPrefs. Reads as an empty string while nothing is stored.
        /// </summary>
        public string LocalUserId
        {
            get { return ObscuredPrefs.GetString("lpid", string.Empty); }
            set { ObscuredPrefs.SetString("lpid", value); }
        }

        /// <summary>
        /// Together with the crc and content below, this describes the last bundle that SetAndSave
        /// stored. UseBundleInCache uses the cached content only if the name and crc match and the
        /// content's MD5 equals the crc.
        /// </summary>
        protected string cacheBundleName
        {
            get { return ObscuredPrefs.GetString("gdbn", string.Empty); }
            set { ObscuredPrefs.SetString("gdbn", value); }
        }

        protected string cacheBundleCrc
        {
            get { return ObscuredPrefs.GetString("gdc", string.Empty); }
            set { ObscuredPrefs.SetString("gdc", value); }
        }

        protected string cacheBundleContent
        {
            get { return ObscuredPrefs.GetString("gdf", string.Empty); }
            set { ObscuredPrefs.SetString("gdf", value); }
        }

        /// <summary>
        /// Empties in place the dictionaries listed below, so any other references to them also see
        /// them empty.
        /// </summary>
        public void Clear()
        {
            crcList.Clear();
            inApps.Clear();
            inGames.Clear();
            resources.Clear();
            characters.Clear();
            leveling.Clear();
            items.Clear();
            buildings.Clear();
            inventories.Clear();
            config.Clear();
            spins.Clear();
            bundles.Clear();
            questGroups.Clear();
            quests.Clear();
            chests.Clear();
        }

        /// <summary>
        /// Dictionary.Keys are live views over the dictionaries. JsonIgnore keeps these views out
        /// of Newtonsoft output, so only the dictionaries themselves are serialized.
        /// </summary>
        [JsonIgnore] public IEnumerable<string> Crcs => crcList.Keys;
        [JsonIgnore] public IEnumerable<string> InApps => inApps.Keys;
        [JsonIgnore] public IEnumerable<string> InGames => inGames.Keys;
        [JsonIgnore] public IEnumerable<string> Resources => resources.Keys;
        [JsonIgnore] public IEnumerable<string> Characters => characters.Keys;
        [JsonIgnore] public IEnumerable<string> Levelings => leveling.Keys;
        [JsonIgnore] public IEnumerable<string> Items => items.Keys;
        [JsonIgnore] public IEnumerable<string> Buildings => buildings.Keys;
        [JsonIgnore] public IEnumerable<string> Inventories => inventories.Keys;
        [JsonIgnore] public IEnumerable<string> Configurations => config.Keys;
        [JsonIgnore] public IEnumerable<string> GachaSpins => spins.Keys;
        [JsonIgnore] public IEnumerable<string> Bundles => bundles.Keys;
        [JsonIgnore] public IEnumerable<string> Arenas => arenas.Keys;
        [JsonIgnore] public IEnumerable<string> QuestGroups => questGroups.Keys;
        [JsonIgnore] public IEnumerable<string> Quests => quests.Keys;
        [JsonIgnore] public IEnumerable<string> Chests => chests.Keys;

        #region IGameStaticModel implementation

        /// <summary>
        /// A miss is reported like any other missing definition, but the result is an empty string
        /// rather than null.
        /// </summary>
        public string GetCrc(string id)
        {
            string ret;

            if (!crcList.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("Crc", id);
                return string.Empty;
            }

            return ret;
        }

        /// <summary>
        /// Each typed getter follows this pattern: TryGetValue, then report and return null on a
        /// miss. A null id makes the Dictionary throw ArgumentNullException.
        /// </summary>
        public InAppStaticModel GetInApp(string id)
        {
            TInApps ret;

            if (!inApps.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("InApp", id);
                return null;
            }

            return ret;
        }

        /// <summary>
        /// Scans every in-app in dictionary enumeration order and returns the first one whose sku
        /// matches. If none matches, it returns null without reporting a missing definition.
        /// </summary>
        public InAppStaticModel GetInAppBySku(string sku)
        {
            foreach (var inApp in inApps)
            {
                InAppStaticModel value = inApp.Value;
                if (value.sku == sku)
                {
                    return value;
                }
            }

            return null;
        }

        public InGameStaticModel GetInGame(string id)
        {
            TInGames ret;

            if (!inGames.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("InGame", id);
                return null;
            }

            return ret;
        }

        public ResourceStaticModel GetResource(string id)
        {
            TResources ret;

            if (!resources.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("Resource", id);
                return null;
            }

            return ret;
        }

        public CharacterStaticModel GetCharacter(string id)
        {
            TCharacters ret;

            if (!characters.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("Character", id);
                return null;
            }

            return ret;
        }

        /// <summary>
        /// Returns the dictionary itself, not a copy, so a caller's changes show up in this model.
        /// </summary>
        public Dictionary<string, LevelingStaticModel> GetLeveling()
        {
            return leveling;
        }

        public ItemStaticModel GetItem(string id)
        {
            TItems ret;

            if (!items.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("Item", id);
                return null;
            }

            return ret;
        }

        public BuildingStaticModel GetBuilding(string id)
        {
            TBuildings ret;

            if (!buildings.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("Building", id);
                return null;
            }

            return ret;
        }

        public InventoryStaticModel GetInventory(string id)
        {
            TInventory ret;

            if (!inventories.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("Inventory", id);
                return null;
            }

            return ret;
        }

        /// <summary>
        /// The configuration is one entry stored under the fixed key "config".
        /// </summary>
        public ConfigurationStaticModel GetConfiguration()
        {
            TConfig ret;

            if (!config.TryGetValue("config", out ret))
            {
                SendMissingDefinitionError("Configuration", "config");
                return null;
            }

            return ret;
        }

        public GachaSpinStaticModel GetGachaSpin(string id)
        {
            TGachaSpin ret;

            if (!spins.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("Spin", id);
                return null;
            }

            return ret;
        }

        public BundleModel GetBundleModel(string id)
        {
            TBundle ret;

            if (!bundles.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("Bundle", id);
                return null;
            }

            return ret;
        }

        public ArenaStaticModel GetArena(string id)
        {
            TArena ret;
            if (!arenas.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("Arena", id);
                return null;
            }

            return ret;
        }

        public QuestGroupStaticModel GetQuestGroup(string id)
        {
            TQuestGroup ret;
            if (!questGroups.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("QuestGroup", id);
                return null;
            }

            return ret;
        }

        public QuestStaticModel GetQuest(string id)
        {
            TQuest ret;
            if (!quests.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("Quest", id);
                return null;
            }

            return ret;
        }

        public ChestStaticModel GetChest(string id)
        {
            ChestStaticModel ret;
            if (!chests.TryGetValue(id, out ret))
            {
                SendMissingDefinitionError("Chest", id);
                return null;
            }
            
            return ret;
        }

        /// <summary>
        /// Copies the values into a new array of exactly resources.Count slots, in dictionary
        /// enumeration order. The array is new, but its elements are the same objects as in the
        /// dictionary.
        /// </summary>
        public ResourceStaticModel[] GetResourcesArray()
        {
            ResourceStaticModel[] ret = new ResourceStaticModel[resources.Count];
            var resValues = resources.Values;

            int i = 0;
            foreach (TResources res in resValues)
            {
                ResourceStaticModel m = res;
                ret[i] = m;
                i++;
            }

            return ret;
        }

        /// <summary>
        /// Returns the id of the first resource flagged premium, in enumeration order. If none is
        /// flagged, it returns null.
        /// </summary>
        public string GetPremiumResourceId()
        {
            foreach (var res in resources)
            {
                ResourceStaticModel m = res.Value;
                if (m.premium)
                    return m.id;
            }

            return null;
        }

        public void SetCrc(string id, string value)
        {
            crcList[id] = value;
        }

        /// <summary>
        /// Overwrites any existing entry. Because of the 'as' cast, an object that is not a TInApps
        /// is stored as null. A later GetInApp then returns null without reporting, since the key
        /// exists. The other setters that cast behave the same way.
        /// </summary>
        public void SetInApp(string id, InAppStaticModel inApp)
        {
            inApps[id] = inApp as TInApps;
        }

        public void SetInGame(string id, InGameStaticModel inGame)
        {
            inGames[id] = inGame as TInGames;
        }

        public void SetResource(string id, ResourceStaticModel resource)
        {
            resources[id] = resource as TResources;
        }

        public void SetCharacter(string id, CharacterStaticModel character)
        {
            characters[id] = character as TCharacters;
        }

        /// <summary>
        /// 'this.' is needed because the parameter shadows the field of the same name.
        /// </summary>
        public void SetLeveling(string id, LevelingStaticModel leveling)
        {
            this.leveling[id] = leveling as TLeveling;
        }

        public void SetItem(string id, ItemStaticModel item)
        {
            items[id] = item as TItems;
        }

        public void SetBuilding(string id, BuildingStaticModel building)
        {
            buildings[id] = building as TBuildings;
        }

        public void SetInventory(string id, InventoryStaticModel inventory)
        {
            inventories[id] = inventory as TInventory;
        }

        public void SetGachaSpin(string id, GachaSpinStaticModel gachaSpin)
        {
            spins[id] = gachaSpin as TGachaSpin;
        }

        public void SetArena(string id, ArenaStaticModel arena)
        {
            arenas[id] = arena as TArena;
        }

        public void SetQuestGroup(string id, QuestGroupStaticModel questGroup)
        {
            questGroups[id] = questGroup as TQuestGroup;
        }

        public void SetQuest(string id, QuestStaticModel quest)
        {
            quests[id] = quest as TQuest;
        }

        /// <summary>
        /// Stored without a cast, because chests holds the base ChestStaticModel type.
        /// </summary>
        public void SetChest(string id, ChestStaticModel chest)
        {
            chests[id] = chest;
        }

        /// <summary>
        /// Each of these serializes the whole id-keyed dictionary for one kind through the injected
        /// JSON system.
        /// </summary>
        public string GetSerializedInAppData()
        {
            return _jsonSystem.SerializeObject(inApps);
        }

        public string GetSerializedInGameData()
        {
            return _jsonSystem.SerializeObject(inGames);
        }

        public string GetSerializedResourceData()
        {
            return _jsonSystem.SerializeObject(resources);
        }

        public string GetSerializedCharacterData()
        {
            return _jsonSystem.SerializeObject(characters);
        }

        public string GetSerializedLevelingData()
        {
            return _jsonSystem.SerializeObject(leveling);
        }

        public string GetSerializedItemData()
        {
            return _jsonSystem.SerializeObject(items);
        }

        public string GetSerializedBuildingData()
        {
            return _jsonSystem.SerializeObject(buildings);
        }

        public string GetSerializedInventoryData()
        {
            return _jsonSystem.SerializeObject(inventories);
        }

        public string GetSerializedConfigurationData()
        {
            return _jsonSystem.SerializeObject(config);
        }

        public string GetSerializedGachaSpinData()
        {
            return _jsonSystem.SerializeObject(spins);
        }

        public string GetSerializedArenaData()
        {
            return _jsonSystem.SerializeObject(arenas);
        }

        public string GetSerializedQuestGroupData()
        {
            return _jsonSystem.SerializeObject(questGroups);
        }

        public string GetSerializedQuestData()
        {
            return _jsonSystem.SerializeObject(quests);
        }

        public string GetSerializedChestData()
        {
            return _jsonSystem.SerializeObject(chests);
        }
        #endregion

        /// <summary>
        /// For example, kind "Item" and id "sword_01" produce "Missing static of type Item with id
        /// sword_01". That text is sent as a Critical analytics error event and then logged.
        /// </summary>
        private void SendMissingDefinitionError(string elementType, string templateId)
        {
            string message = string.Format("Missing static of type {0} with id {1}", elementType, templateId);
            ErrorEvent evt = new ErrorEvent("MISSING_STATIC", ErrorEvent.ESeverity.Critical, message);
            _analyticsProvider.SendEvent(evt);
            Debug.LogError(message);
        }

        /// <summary>
        /// Returns true only when the target was filled from content whose MD5 equals crc. Returns
        /// false when neither the cache nor the Resources asset gives such content.
        /// </summary>
        public bool UseBundleInCache(object target, string bundleName, string crc)
        {
            // The cheap name and crc comparison comes first, so the cached content is read and
            // hashed only when it could be a match.
            if (cacheBundleName == bundleName && cacheBundleCrc == crc)
            {
                var cacheContent = cacheBundleContent;
                var cacheCrc = _security.Md5(cacheContent);
                if (cacheCrc == crc)
                {
                    Debug.Log("Using GameData from cache! " + bundleName);
                    // If filling from the cache throws, Set returns false and so does this method,
                    // without trying the Resources asset.
                    return Set(target, cacheContent);
                }

                Debug.Log("GameData cache file wrong CRC. Local=" + cacheCrc + " Remote=" + crc +
                          " Requesting a new file.");
            }

            Debug.Log("Trying bundle data from resources " + bundleName);
            // Looks for a TextAsset at Resources path "Bundles/<bundleName>". The 'as' cast gives
            // null when the asset is missing or is not text.
            var bundleRes = UnityEngine.Resources.Load("Bundles/" + bundleName) as TextAsset;

            if (bundleRes == null)
                return false;

            string contentRes = bundleRes.text;
            var cacheResCrc = _security.Md5(contentRes);
            if (cacheResCrc == crc)
            {
                // Saving here replaces the cache with this asset, so the next start with the same
                // name and crc takes the cache path.
                if (SetAndSave(target, bundleName, crc, contentRes))
                    return true;
                else
                {
                    Debug.LogError("Error populating bundle contents from resources, bad json or bad types in target.");
                }
            }

            return false;
        }

        /// <summary>
        /// Fills the existing target object in place from JSON. Any exception is caught and logged,
        /// and the method returns false.
        /// </summary>
        protected bool Set(object target, string content)
        {
            try
            {
                _jsonSystem.PopulateObject(content, target);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError("UNABLE TO DESERIALIZE GAME STATIC DATA CONTENT. FORCING RELOAD. " + e);
            }

            return false;
        }

        /// <summary>
        /// The cache entries are written only after Set succeeds, so content that fails to
        /// deserialize never replaces a working cache. The crc is stored exactly as given, not
        /// recomputed.
        /// </summary>
        public bool SetAndSave(object target, string bundleName, string crc, string content)
        {
            if (Set(target, content))
            {
                cacheBundleName = bundleName;
                cacheBundleCrc = crc;
                cacheBundleContent = content;

                Debug.Log("New game data used and saved for next boot ups " + bundleName);
                return true;
            }

            return false;
        }
    }
}
