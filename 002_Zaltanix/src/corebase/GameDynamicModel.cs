/*
 * Holds a game's changing state in memory, as string-keyed dictionaries for players, characters,
 * items, buildings, inventories, progress, quests, quest groups, statistics, sales, incremental
 * sales and two chest sets. Callers work through the IGameDynamicModel members, which take and
 * return base model types. Lookups use TryGetValue, so a missing id gives null; GetPlayer is the
 * exception. Setters downcast with "as", so an object of another concrete type is stored as null
 * under its id. During JSON population most dictionary setters call the injected _jsonSystem, so
 * injection has to happen before a payload is read into this object.
 */
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Model.Quests;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Base.Model.Statistics;
using Newtonsoft.Json;
using UnityEngine;
using System.Collections.Generic;
using Zenject;
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.coreserver.friends;
using zaltanix.json;

namespace zaltanix.corebase
{
	/// <summary>
	/// Each type parameter picks the concrete class stored in one collection, and its constraint
	/// ties it to the base type the interface returns. TCharacter needs new() because the class
	/// creates the main-player character itself, in the field initializer and in Clear.
	/// </summary>
	public class GameDynamicModel<TPlayer, TCharacter, TItems, TBuilding, TInventory, TProgress, TQuest, TQuestGroup, TStatisticsModel, TInbox, TSale, TIncrementalSale, TFriend, TSuggestedFriends> 
		: IGameDynamicModel 
		where TPlayer : PlayerDynamicModel 
		where TCharacter : CharacterDynamicModel, new() 
		where TItems : ItemDynamicModel 
		where TBuilding : BuildingDynamicModel 
		where TInventory : InventoryDynamicModel 
		where TProgress : ProgressDynamicModel 
		where TQuest : QuestDynamicModel 
		where TQuestGroup : QuestGroupDynamicModel 
		where TStatisticsModel : StatisticsDynamicModel
		where TInbox : InBoxModel
		where TSale : SaleDynamicModel
		where TIncrementalSale : IncrementalSaleDynamicModel
		where TFriend : FriendModel
		where TSuggestedFriends : SuggestedFriendsModel
	{
		/// <summary>
		/// GetMainCharacter looks up this key. The seeded entry, the Characters filter and Clear
		/// use the literal "MAIN_PLAYER" and do not read this field.
		/// </summary>
		public string main_player_id = "MAIN_PLAYER";

		/// <summary>
		/// The dictionary setters below do not reassign these fields. They pass the incoming
		/// dictionary to PopulateDictionary with the field as target, so the field keeps the same
		/// dictionary object. The sales and incremental-sales setters assign directly instead.
		/// </summary>
		protected Dictionary<string, TPlayer> _players = new Dictionary<string, TPlayer>();
		/// <summary>
		/// Seeding a default character means GetMainCharacter and main_player return a non-null
		/// value on a fresh model before any data is loaded.
		/// </summary>
		protected Dictionary<string, TCharacter> _characters = new Dictionary<string, TCharacter>() { { "MAIN_PLAYER", new TCharacter() } };
		protected Dictionary<string, TItems> _items = new Dictionary<string, TItems>();
		protected Dictionary<string, TBuilding> _buildings = new Dictionary<string, TBuilding>();
		protected Dictionary<string, TInventory> _inventories = new Dictionary<string, TInventory>();
		protected Dictionary<string, TProgress> _progress = new Dictionary<string, TProgress>();
		protected Dictionary<string, TQuest> _quests = new Dictionary<string, TQuest>();
		protected Dictionary<string, TQuestGroup> _questGroups = new Dictionary<string, TQuestGroup>();
		protected Dictionary<string, TStatisticsModel> _statistics = new Dictionary<string, TStatisticsModel>();
		protected Dictionary<string, TSale> _sales = new Dictionary<string, TSale>();
		protected Dictionary<string, TIncrementalSale> _incrementalSales = new Dictionary<string, TIncrementalSale>();
		protected Dictionary<string, ChestDynamicModel> _playerChests = new Dictionary<string, ChestDynamicModel>();
		protected Dictionary<string, ChestDynamicModel> _freeChests = new Dictionary<string, ChestDynamicModel>();

		/// <summary>
		/// With Replace, Json.NET builds a new object from the payload and assigns it, rather than
		/// filling the existing instance.
		/// </summary>
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public TInbox inbox;
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public TFriend friends;
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public TSuggestedFriends suggested_friends;

		/// <summary>
		/// The property is get-only, so with Reuse Json.NET fills the existing object the getter
		/// returns, which is the characters entry under main_player_id. On serialization the same
		/// character is written here and again inside characters.
		/// </summary>
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse)]
		public TCharacter main_player => GetMainCharacter() as TCharacter;

		/// <summary>
		/// This accessor assigns the backing field directly and bypasses PopulateDictionary, so a
		/// setter call swaps in the given dictionary object. JsonIgnore keeps it from duplicating
		/// quests in JSON.
		/// </summary>
		[JsonIgnore]
		public Dictionary<string, TQuest> tempQuests
		{
			get => _quests;
			set => _quests = value;
		}

		[JsonIgnore]
		public Dictionary<string, TQuestGroup> tempQuestGroups
		{
			get => _questGroups;
			set => _questGroups = value;
		}

		/// <summary>
		/// Replace makes Json.NET build a fresh dictionary and call this setter with it. The setter
		/// then hands that dictionary and the field to _jsonSystem.PopulateDictionary, so it throws
		/// if injection has not yet happened.
		/// </summary>
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TPlayer> players { get => _players; set => _jsonSystem.PopulateDictionary(_players, value); }
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TCharacter> characters { get => _characters; set => _jsonSystem.PopulateDictionary(_characters, value); }
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TItems> items { get => _items; set => _jsonSystem.PopulateDictionary(_items, value); }
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TBuilding> buildings { get => _buildings; set => _jsonSystem.PopulateDictionary(_buildings, value); }
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TInventory> inventories { get => _inventories; set => _jsonSystem.PopulateDictionary(_inventories, value); }
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TProgress> progress { get => _progress; set => _jsonSystem.PopulateDictionary(_progress, value); }
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TStatisticsModel> statistics { get => _statistics; set => _jsonSystem.PopulateDictionary(_statistics, value); }
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TQuest> quests { get => _quests; set => _jsonSystem.PopulateDictionary(_quests, value); }
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TQuestGroup> questGroups { get => _questGroups; set => _jsonSystem.PopulateDictionary(_questGroups, value); }
		/// <summary>
		/// Unlike the other collections, deserialization replaces the sales dictionary object, and
		/// the same applies to incrementalSales.
		/// </summary>
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TSale> sales { get => _sales; set => _sales = value; }
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, TIncrementalSale> incrementalSales { get => _incrementalSales; set => _incrementalSales = value; }
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, ChestDynamicModel> playerChests { get => _playerChests; set => _jsonSystem.PopulateDictionary(_playerChests, value); }
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, ChestDynamicModel> freeChests { get => _freeChests; set => _jsonSystem.PopulateDictionary(_freeChests, value); }

		[JsonIgnore] public IEnumerable<string> Players => players.Keys;
		/// <summary>
		/// Builds a new list on each call and skips the seeded main entry. For example, keys
		/// {MAIN_PLAYER, c1} give [c1]. GetCharacterCount still counts MAIN_PLAYER.
		/// </summary>
		[JsonIgnore] public IEnumerable<string> Characters 
		{ 
			get
			{
				var result = new List<string>();
				foreach (var characterId in characters.Keys)
				{
					if (characterId == "MAIN_PLAYER")
						continue;
					result.Add(characterId);
				}
				return result; 
			}
		}
		[JsonIgnore] public IEnumerable<string> Items => items.Keys;
		[JsonIgnore] public IEnumerable<string> Buildings => buildings.Keys;
		[JsonIgnore] public IEnumerable<string> Inventories => inventories.Keys;
		[JsonIgnore] public IEnumerable<string> Progress => progress.Keys;
		[JsonIgnore] public IEnumerable<string> Quests => quests.Keys;
		[JsonIgnore] public IEnumerable<string> QuestsGroups => questGroups.Keys;
		[JsonIgnore] public IEnumerable<string> Statistics => statistics.Keys;
		[JsonIgnore] public IEnumerable<string> Sales => sales.Keys;
		[JsonIgnore] public IEnumerable<string> IncrementalSales => incrementalSales.Keys;
		[JsonIgnore] public IEnumerable<string> PlayerChests => playerChests.Keys;
		[JsonIgnore] public IEnumerable<string> FreeChests => freeChests.Keys;

		/// <summary>
		/// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException instead of
		/// returning null like the other getters.
		/// </summary>
		public PlayerDynamicModel GetPlayer(string id)
		{
			return players[id];
		}

		public Zaltanix.Core.Game.Base.Model.Sales.SaleDynamicModel GetSale(string id)
		{
			// Starts as null, so an id that is absent returns null.
			TSale item = null;
			sales.TryGetValue(id, out item);
			return (Zaltanix.Core.Game.Base.Model.Sales.SaleDynamicModel) item;
		}
		
		public Zaltanix.Core.Game.Base.Model.IncrementalSales.IncrementalSaleDynamicModel GetIncrementalSale(string id)
		{
			TIncrementalSale item = null;
			incrementalSales.TryGetValue(id, out item);
			return (Zaltanix.Core.Game.Base.Model.IncrementalSales.IncrementalSaleDynamicModel) item;
		}

		public CharacterDynamicModel GetMainCharacter()
		{
			return GetCharacter(main_player_id);
		}
		
		public CharacterDynamicModel GetCharacter(string id)
		{
			TCharacter character = null;
			characters.TryGetValue(id, out character);
			return (CharacterDynamicModel)character;
		}

		public ItemDynamicModel GetItem(string id)
		{
			TItems item = null;
			items.TryGetValue(id, out item);
			return (ItemDynamicModel) item;
		}

		public BuildingDynamicModel GetBuilding(string id)
		{
			TBuilding result;
			buildings.TryGetValue(id, out result);
			return (BuildingDynamicModel)result;
		}
		
		public InventoryDynamicModel GetInventory(string id)
		{
			TInventory result;
			inventories.TryGetValue(id, out result);
			return (InventoryDynamicModel)result;
		}
		
		/// <summary>
		/// Scans every inventory in order and returns the first whose templateId matches, or null
		/// if none match. When several match, dictionary enumeration order decides which one is
		/// returned.
		/// </summary>
		public InventoryDynamicModel GetInventoryByTemplateId(string templateId)
		{
			foreach (var eachInventory in inventories)
			{
				var inventory = (InventoryDynamicModel) eachInventory.Value;
				if (inventory.templateId == templateId)
				{
					return (InventoryDynamicModel) eachInventory.Value;
				}
			}

			return null;
		}
		
		/// <summary>
		/// Uses the template id as the dictionary key, so progress entries are only found if they
		/// are stored under their template id.
		/// </summary>
		public ProgressDynamicModel GetProgressByTemplateId(string templateId)
		{
			TProgress result;
			progress.TryGetValue(templateId, out result);
			return (ProgressDynamicModel)result;
		}

		/// <summary>
		/// Returns -1 when no progress entry exists, so a missing entry can be told apart from a
		/// real level 0.
		/// </summary>
		public int GetProgressLevel(string templateId)
		{
			var item = GetProgressByTemplateId(templateId);
			if(item != null)
				return item.currentLevel;
			else
				return -1;
		}

		public Zaltanix.Core.Game.Base.Model.Quests.QuestDynamicModel GetQuest(string id)
		{
			TQuest result;
			quests.TryGetValue(id, out result);
			return (Zaltanix.Core.Game.Base.Model.Quests.QuestDynamicModel)result;
		}

		public Zaltanix.Core.Game.Base.Model.Quests.QuestGroupDynamicModel GetQuestGroup(string id)
		{
			TQuestGroup value;
			questGroups.TryGetValue(id, out value);
			return (Zaltanix.Core.Game.Base.Model.Quests.QuestGroupDynamicModel)value;
		}
		
		public Zaltanix.Core.Game.Base.Model.Statistics.StatisticsDynamicModel GetStatistic(string id)
		{
			TStatisticsModel result;
			statistics.TryGetValue(id, out result);
			return (Zaltanix.Core.Game.Base.Model.Statistics.StatisticsDynamicModel)result;
		}
		
		public ChestDynamicModel GetPlayerChest(string id)
		{
			ChestDynamicModel result;
			playerChests.TryGetValue(id, out result);
			return result;
		}

		public ChestDynamicModel GetFreeChest(string id)
		{
			ChestDynamicModel result;
			freeChests.TryGetValue(id, out result);
			return result;
		}

		public InBoxModel GetInbox()
		{
			return inbox;
		}

		/// <summary>
		/// The indexer adds or overwrites the entry. If the argument is not a TPlayer, "as" yields
		/// null, so the key exists but holds null and is still counted. The other Set methods
		/// behave the same way.
		/// </summary>
		public void SetPlayer(string id, PlayerDynamicModel player)
		{
			players[id] = player as TPlayer;
		}

		public void SetCharacter(string id, CharacterDynamicModel character)
		{
			characters[id] = character as TCharacter;
		}

		public void SetItem(string id, ItemDynamicModel item)
		{
			items[id] = item as TItems;
		}

		public void SetBuilding(string id, BuildingDynamicModel building)
		{
			buildings[id] = building as TBuilding;
		}

		public void SetInventory(string id, InventoryDynamicModel inventory)
		{
			inventories[id] = inventory as TInventory;
		}

		public void SetProgress(string id, ProgressDynamicModel value)
		{
			progress[id] = value as TProgress;
		}
		
		public void SetQuest(string id, Zaltanix.Core.Game.Base.Model.Quests.QuestDynamicModel quest)
		{
			quests[id] = quest as TQuest;
		}

		public void SetQuestsGroup(string id, Zaltanix.Core.Game.Base.Model.Quests.QuestGroupDynamicModel questGroup)
		{
			questGroups[id] = questGroup as TQuestGroup;
		}

		public void SetStatistic(string id, Zaltanix.Core.Game.Base.Model.Statistics.StatisticsDynamicModel statistic)
		{
			statistics[id] = statistic as TStatisticsModel;
		}
		
		public void SetSale(string id, Zaltanix.Core.Game.Base.Model.Sales.SaleDynamicModel sale)
		{
			sales[id] = sale as TSale;
		}
		
		public void SetIncrementalSale(string id, Zaltanix.Core.Game.Base.Model.IncrementalSales.IncrementalSaleDynamicModel incrementalSale)
		{
			incrementalSales[id] = incrementalSale as TIncrementalSale;
		}
		
		/// <summary>
		/// Chest collections are not generic, so any ChestDynamicModel is stored as given with no
		/// cast.
		/// </summary>
		public void SetPlayerChest(string id, ChestDynamicModel chest)
		{
			playerChests[id] = chest;
		}

		public void SetFreeChest(string id, ChestDynamicModel chest)
		{
			freeChests[id] = chest;
		}

		/// <summary>
		/// Dictionary.Remove on an id that is not present does nothing and raises no error. The
		/// same holds for every Remove method.
		/// </summary>
		public void RemovePlayer(string id)
		{
			players.Remove(id);
		}

		public void RemoveCharacter(string id)
		{
			characters.Remove(id);
		}

		public void RemoveItem(string id)
		{
			items.Remove(id);
		}
		
		public void RemoveBuilding(string id)
		{
			buildings.Remove(id);
		}
		
		public void RemoveInventory(string id)
		{
			inventories.Remove(id);
		}
		
		public void RemoveProgress(string id)
		{
			progress.Remove(id);
		}
		
		public void RemoveQuest(string id)
		{
			quests.Remove(id);
		}

		public void RemoveQuestsGroup(string id)
		{
			questGroups.Remove(id);
		}

		public void RemoveStatistic(string id)
		{
			statistics.Remove(id);
		}
		
		public void RemoveSale(string id)
		{
			sales.Remove(id);
		}
		
		public void RemoveIncrementalSale(string id)
		{
			incrementalSales.Remove(id);
		}
		
		public void RemovePlayerChest(string id)
		{
			playerChests.Remove(id);
		}
		
		public void RemoveFreeChest(string id)
		{
			freeChests.Remove(id);
		}

		public int GetPlayerCount()
		{
			return players.Count;
		}

		/// <summary>
		/// Includes the seeded MAIN_PLAYER entry, so a fresh or cleared model reports 1 while
		/// Characters is empty.
		/// </summary>
		public int GetCharacterCount()
		{
			return characters.Count;
		}

		public int GetItemCount()
		{
			return items.Count;
		}
		
		public int GetBuildingCount()
		{
			return buildings.Count;
		}
		
		public int GetInventoryCount()
		{
			return inventories.Count;
		}
		
		public int GetProgressCount()
		{
			return progress.Count;
		}
		
		public int GetQuestsCount()
		{
			return quests.Count;
		}
		
		public int GetQuestsGroupsCount()
		{
			return questGroups.Count;
		}
		
		public int GetStatisticsCount()
		{
			return statistics.Count;
		}
		
		public int GetSalesCount()
		{
			return sales.Count;
		}
		
		public int GetIncrementalSalesCount()
		{
			return incrementalSales.Count;
		}
		
		public int GetPlayerChestsCount()
		{
			return playerChests.Count;
		}

		public int GetFreeChestsCount()
		{
			return freeChests.Count;
		}

		/// <summary>
		/// Copies the values into a new array sized from buildings.Count, in dictionary enumeration
		/// order. Adding or removing buildings later does not change an array that was already
		/// returned.
		/// </summary>
		public BuildingDynamicModel[] GetBuildingsArray()
		{
			var tempArray = new BuildingDynamicModel[buildings.Count];
			Dictionary<string, TBuilding>.ValueCollection valueColl = buildings.Values;

			var index = 0;
			foreach (TBuilding b in valueColl)
			{
				var building = (BuildingDynamicModel) b;
				tempArray[index] = building;
				index ++;
			}

			return tempArray;
		}

		/// <summary>
		/// Zenject injects this field. The dictionary property setters and every GetSerialized
		/// method use it, so it must be set before either is called.
		/// </summary>
		[Inject] protected IJsonSystem _jsonSystem;

		/// <summary>
		/// Serializes only this one dictionary through _jsonSystem. Each GetSerialized method does
		/// the same for its own collection.
		/// </summary>
		public string GetSerializedPlayerData()
		{
			return _jsonSystem.SerializeObject(players);
		}

		public string GetSerializedCharacterData()
		{
			return _jsonSystem.SerializeObject(characters);
		}

		public string GetSerializedItemsData()
		{
			return _jsonSystem.SerializeObject(items);
		}

		public string GetSerializedBuildingsData()
		{
			return _jsonSystem.SerializeObject(buildings);
		}
		
		public string GetSerializedInventoryData()
		{
			return _jsonSystem.SerializeObject(inventories);
		}
		
		public string GetSerializedProgressData()
		{
			return _jsonSystem.SerializeObject(progress);
		}
		
		public string GetSerializedQuestsData()
		{
			return _jsonSystem.SerializeObject(quests);
		}

		public string GetSerializedQuestsGroupsData()
		{
			return _jsonSystem.SerializeObject(questGroups);
		}

		public string GetSerializedStatisticsData()
		{
			return _jsonSystem.SerializeObject(statistics);
		}
		
		public string GetSerializedSalesData()
		{
			return _jsonSystem.SerializeObject(sales);
		}
		
		public string GetSerializedIncrementalSalesData()
		{
			return _jsonSystem.SerializeObject(incrementalSales);
		}
		
		public string GetSerializedPlayerChestData()
		{
			return _jsonSystem.SerializeObject(playerChests);
		}

		public string GetSerializedFreeChestData()
		{
			return _jsonSystem.SerializeObject(freeChests);
		}

		public void Save()
		{
		}

		/// <summary>
		/// Empties every dictionary but leaves inbox, friends and suggested_friends untouched. The
		/// main character is re-added after characters.Clear, so GetMainCharacter returns a fresh
		/// default character afterwards. Subclasses that override this need to call the base method
		/// to keep that entry.
		/// </summary>
		public virtual void Clear()
		{
			players.Clear();
			characters.Clear();
			// Must come after characters.Clear on the line above, or the new default character
			// would be cleared away too.
			characters["MAIN_PLAYER"] = new TCharacter();
			items.Clear();
			buildings.Clear();
			inventories.Clear();
			progress.Clear();
			quests.Clear();
			questGroups.Clear();
			statistics.Clear();
			sales.Clear();
			incrementalSales.Clear();
			playerChests.Clear();
			freeChests.Clear();
		}
	}
}
