/*
 * Builds a runtime character from a read-only template and a saved per-player record, exposing
 * both through properties. The constructor computes max HP by placing the character's level on the
 * leveling curve named by the template's hp_curve. It starts current HP at that maximum and holds
 * both stats in one stats collection. It then runs the SetupStats hook and equips every item from
 * inventories flagged as affecting their owner. Equipping adds an item's modifiers to the
 * collection and records the item in equipedItems. Unequipping removes both.
 */
namespace zaltanix.core.model.character
{
    using zaltanix.corebase;
    using Zaltanix.Core.Game.Utils.ExtensionMethods;
    using Zaltanix.RPG.Stats;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Stats are derived from Template and Data, so both must be set before any stat is calculated.
    /// </summary>
    public class Character 
    {
        /// <summary>
        /// dictionary holding all the level template per type
        /// </summary>
        protected Dictionary<string, LevelingStaticModel> leveling;
        /// <summary>
        /// Holds MAX_HP, HP and the modifiers of every equipped item, so item bonuses reach stat
        /// values through this collection.
        /// </summary>
        protected StatsCollection statsCollection;
        protected IStat HP, MAX_HP;
        protected Dictionary<string, Inventory> inventories = new Dictionary<string, Inventory>();
        /// <summary>
        /// Mirrors the modifiers added to statsCollection. An item in this list has its modifiers
        /// applied, and removing it must also remove them.
        /// </summary>
        public List<Item> equipedItems = new List<Item>();
        #region Creation Methods

        public Character(CharacterStaticModel template, CharacterDynamicModel data, Dictionary<string, LevelingStaticModel> leveling, Dictionary<string, Inventory> inventories)
        {
            Template = template;
            Data = data;
            this.leveling = leveling;
            // Data and Template must already be assigned here because CalculateStatValue reads
            // Data.level and Template.max_level. A missing hp_curve key in leveling makes the
            // dictionary lookup throw.
            MAX_HP = new Stat(StatType.MAX_HP, CalculateStatValue(template.HP, leveling[template.hp_curve].Curve));
            // Current HP starts full, at the freshly computed maximum.
            HP = new Stat(StatType.HP, MAX_HP.GetCurrentValue());
            statsCollection = new StatsCollection(MAX_HP, HP);
            this.inventories = inventories;
            // Runs after the stats collection exists, so overrides can add stats to it.
            SetupStats();
            // Must follow the inventories assignment, since equipping reads them.
            EquipAllItems();
        }

        #endregion

        #region Properties

        public CharacterStaticModel Template { get; protected set; }
        public CharacterDynamicModel Data { get; private set; }
        public string Id { get { return Data.id; } }
        public string staticId { get { return Template.id; } }
        public int Level
        {
            get { return Data.level; }
            set { Data.level = value; }
        }
        public string TemplateId { get { return Template.id; } }
        public int ExperiencePoints
        {
            get { return Data.xp; }
            set { Data.xp = value; }
        }
        public int Fragments
        {
            get { return Data.fragments; }
            set { Data.fragments = value; }
        }
        public int HealthPoints
        {
            get { return Data.current_health; }
            set { Data.current_health = value; }
        }
        public string Name { get { return Template.name; } }
        public int Rarity { get { return Template.rarity; } }
        public int MaxLevel { get { return Template.max_level; } }
        public string[] InventoriesIDs { get { return Data.inventories; } }
        /// <summary>
        /// Target in case of evolution
        /// </summary>
        public Character EvolutionTarget { get; set; }
        #endregion

        #region API

        /// <summary>
        /// This method calculates the stats of characters for given level. This is basically the same function used to calculates
        /// the initial stat of character using initial template stats
        /// </summary>
        protected float CalculateStatValue(int[] statLimits, float[] curve)
        {
            float lowerHpLimit = statLimits[0];      //gets character minimum HP
            float upperHpLimit = statLimits[1];    //gets character maximum HP
            //char level parsed to template
            int characterCurveRange = UnityEngine.Mathf.Clamp(Data.level * curve.Length / Template.max_level, 0, curve.Length - 1);
            float val = (float)Math.Ceiling(lowerHpLimit + (upperHpLimit - lowerHpLimit) * curve[characterCurveRange]);

            return val;
        }

        /// <summary>
        /// method used to setup all basic status of character. Should be always implemented (in a virtual way)
        /// to allow stats setup based on each character type
        /// </summary>
        public virtual void SetupStats() { }

        /// <summary>
        /// Method used to equipment items in character. Should be overridable in order to allow
        /// characters reaction when equiping an item
        /// </summary>
        protected void EquipAllItems()
        {
            // Clears current equipment first so repeated calls do not stack modifiers. A snapshot
            // array is passed because unequipping removes entries from equipedItems.
            UnEquipItems(equipedItems.ToArray());

            foreach (Inventory inventory in inventories.Values)
            {
                // Only inventories flagged IsOwnerAffected contribute modifiers; items in other
                // inventories are held but not applied.
                if (inventory.IsOwnerAffected)
                    EquipItems(inventory.GetItems().ToArray());
            }
        }

        public IStat GetStat(StatType type)
        {
            return statsCollection.GetStat(type);
        }

        public float GetStatValue(StatType type)
        {
            return statsCollection.GetStat(type).GetCurrentValue();
        }

        public override string ToString()
        {
            return string.Format("{0}[{1}]", Id, TemplateId);
        }

        public void EquipItems(params Item[] storedItems)
        {
            foreach (Item item in storedItems)
                EquipItem(item);
        }

        /// <summary>
        /// Null items are logged and skipped. No duplicate check is made, so equipping the same
        /// item twice lists it twice and adds its modifiers twice.
        /// </summary>
        public void EquipItem(Item item)
        {
            if (item.IsNull())
            {
                Debug.LogWarning("#Item# trying to add null item");
                return;
            }

            statsCollection.AddModifierList(item.Modifiers);
            equipedItems.Add(item);
        }

        public void UnEquipitem(Item item)
        {
            // Only listed items have their modifiers removed, which keeps the collection matched
            // to equipedItems. Remove drops just the first occurrence.
            if (equipedItems.Contains(item))
            {
                statsCollection.RemoveModifierList(item.Modifiers);
                equipedItems.Remove(item);
            }
            else
                Debug.LogError("#Item# trying to delete unequiped item");
        }

        public void UnEquipItems(List<Item> items)
        {
            foreach (Item item in items)
                UnEquipitem(item);
        }

        public void UnEquipItems(params Item[] items)
        {
            foreach (Item item in items)
                UnEquipitem(item);
        }

        /// <summary>
        /// used to get the character inventory to be used while it is upgrading
        /// implemented in order to increase pref settings
        /// </summary>
        protected Inventory GetInventoryByTemplate(string inventoryTemplateID)
        {
            Inventory inventory = null;
            inventories.TryGetValue(inventoryTemplateID, out inventory);
            return inventory;
        }

        #endregion
    }

    /// <summary>
    /// Saved per-player state. Level and xp live in reactive properties so changes can be observed,
    /// and those reactive fields themselves are excluded from JSON.
    /// </summary>
    public class CharacterDynamicModel
    {
        [JsonProperty]
        public string id;
        [JsonProperty]
        public string templateId;
        [JsonIgnore]
        public UniRx.ReactiveProperty<int> rxLevel = new UniRx.ReactiveProperty<int>();
        [JsonIgnore]
        public UniRx.ReactiveProperty<int> rxXp = new UniRx.ReactiveProperty<int>();
        [JsonProperty]
        public int fragments;
        [JsonProperty]
        public int current_health;
        [JsonProperty]
        public string[] equipped_items;
        [JsonProperty]
        public string[] inventories;

        public int level
        {
            get
            {
                return rxLevel.Value;
            }
            set
            {
                rxLevel.Value = value;
            }
        }

        public int xp
        {
            get
            {
                return rxXp.Value;
            }
            set
            {
                rxXp.Value = value;
            }
        }
    }

    /// <summary>
    /// Template data read from JSON. The array getters return clones so callers cannot alter the
    /// shared template. EvolutionResources falls back to an array of 10 nulls when the field is
    /// absent.
    /// </summary>
    public class CharacterStaticModel
    {
        [JsonProperty]
        public readonly string id;
        [JsonProperty]
        public readonly string name;
        [JsonProperty]
        public readonly string view;
        [JsonProperty]
        public readonly int rarity;
        [JsonProperty]
        public readonly int max_level;
        [JsonProperty]
        private string[] evolution_items;
        [JsonProperty]
        internal int[] evolution_quantity;
        [JsonProperty]
        internal string[] evolution_resources;
        [JsonProperty]
        internal int[] evolution_amounts;
        [JsonProperty]
        public readonly string evolution_target;
        [JsonProperty]
        private int[] experience_required;
        [JsonProperty]
        public readonly string exp_curve;
        [JsonProperty]
        private int[] hp;
        [JsonProperty]
        public readonly string hp_curve;

        public string[] EvolutionItems { get { return (string[])this.evolution_items.Clone(); } }
        public int[] EvolutionQuantity { get { return (int[])this.evolution_quantity.Clone(); } }
        public string[] EvolutionResources { get { return this.evolution_resources != null ? (string[])this.evolution_resources.Clone() : new string[10]; } }
        public int[] EvolutionAmount { get { return (int[])this.evolution_amounts.Clone(); } }
        public int[] ExperienceRequired { get { return (int[])this.experience_required.Clone(); } }
        public int[] HP { get { return (int[])this.hp.Clone(); } }
    }
}
