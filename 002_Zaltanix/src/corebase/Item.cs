/*
 * Item model built from a template and per-instance data. Init parses the type and categories and
 * builds stat modifiers. Stat modifiers come from the dynamic data's stats_modified and
 * stats_modified_values arrays, which are paired by index, and are rebuilt by Refresh. The
 * parameterless injectable constructor requires a later call to Init.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Zaltanix.RPG.Stats;
using Zaltanix.Frameworks.MVC;
using Zenject;

namespace zaltanix.corebase
{
	public class Item : IModel
	{
		protected List<StatModifier> modifiers;

		[Inject]
		public Item( ) { }
		public Item( ItemStaticModel template, ItemDynamicModel data )
		{
			Init( template, data );
		}

		public ItemStaticModel Template { get; protected set; }
		public ItemDynamicModel Data { get; protected set; }

		public string Id {
			get { return Data.id; }
			set { Data.id = value; }
		}
		public string TemplateId{ get { return Template.id; } }

		public int Level {
			get {
				// The stored level is zero-based, so a stored 0 reads as level 1.
				return Data.level + 1;
			}
			private set {
				Data.level = value;
			}
		}

		public int Quantity {
			get {
				return Data.quantity;
			}
			set {
				Data.quantity = value;
			}
		}

		public ItemType Type{ get; protected set; }

		public bool IsStackable{ get { return Template.is_stackable; } }
		public int StackSize{ get { return Template.stack_size; } }

		public ItemCategory[] Categories { get; protected set; }

		public string DescriptionKey { get { return Template.definition_key; } }

		public string[] StatsModified{ get { return Data.stats_modified; } }
		public string[] StatsModifiedValues{ get { return Data.stats_modified_values; } }

		public string[] StatsStaticModified{ get { return Template.StatsModified; } }
		public string[] StatsStaticModifiedValues{ get { return Template.StatsModifiedValues; } }

		public string[] CraftingMaterials{ get { return Template.CraftingMaterials; } }

		public int[] CraftingAmount{ get { return Template.CraftingAmount; } }

		public string[] CraftingStats{ get { return Template.CraftingStats; } }

		public int[] CraftingStatsAmount{ get { return Template.CraftingStatsAmount; } }

		public string GetCraftingCurrency()
		{
			return Template.crafting_currency;
		}

		public int GetCraftingCost()
		{
			return Template.crafting_cost;
		}
		public IEnumerable<StatModifier> Modifiers{ get { return modifiers; } }

		public virtual void Init( ItemStaticModel template, ItemDynamicModel data )
		{
			// A new list is created before CreateAndSetModifiers, which only clears it and adds to
			// it.
			modifiers = new List<StatModifier>();

			Template = template;
			Data = data;
			Type = Zaltanix.Lang.EnumBaseType.Parse<ItemType>( template.type );
			Categories = Zaltanix.Lang.EnumBaseType.Parse<ItemCategory>( template.Categories );
			CreateAndSetModifiers();
		}

		protected virtual void CreateAndSetModifiers()
		{
			StatModifierFactory statFactory = new StatModifierFactory();

			// Clearing first lets Refresh rebuild the list without duplicate modifiers.
			modifiers.Clear();

			var modifierStats = StatsModified;
			var modifierValues = StatsModifiedValues;
			for( int i = 0; i < modifierStats.Length; i++ )
			{
				// Empty stat names are skipped, and names that parse to NONE add nothing.
				if( string.IsNullOrEmpty( modifierStats[i] ) )
				{
					continue;
				}

				StatType modifierId = Zaltanix.Lang.EnumBaseType.Parse<StatType>( StatsModified[i] );
				if( modifierId != StatType.NONE )
				{
					StatModifier modifier = statFactory.Parse( modifierValues[i], modifierId, false, false, EStatValueType.Equipped );
					modifiers.Add( modifier );
				}
			}
		}

		public virtual void LevelUp()
		{
			// Changes the stored level only; modifiers stay the same until Refresh is called.
			Data.level++;
		}

		public virtual void Refresh()
		{
			CreateAndSetModifiers();
		}
	}
}
