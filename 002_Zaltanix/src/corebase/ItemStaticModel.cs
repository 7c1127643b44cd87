/*
 * Item template populated from JSON into readonly and private fields. Array data is exposed only
 * as clones, so callers cannot change the template. FindInLevels turns a missing array into an
 * empty one, and SellPrice uses only the first price.
 */
using Newtonsoft.Json;

namespace zaltanix.corebase
{
	public class ItemStaticModel
	{
		[JsonProperty]
		public readonly string id;
		[JsonProperty]
		public readonly string type;
		[JsonProperty]
		public readonly bool is_stackable;
		[JsonProperty]
		public readonly int stack_size;
		[JsonProperty]
		private string[] categories;
		[JsonProperty]
		public readonly string definition_key;
		[JsonProperty]
		private string[] stats_modified;
		[JsonProperty]
		private string[] stats_modified_values;

		[JsonProperty]
		private string[] crafting_materials;
		[JsonProperty]
		private int[] crafting_amount;
		[JsonProperty]
		private string[] crafting_stats;
		[JsonProperty]
		private int[] crafting_stats_amount;

		[JsonProperty]
		public readonly string crafting_currency;

		[JsonProperty]
		public readonly int crafting_cost;

		[JsonProperty]
		private string[] find_in_levels;

		[JsonProperty]
		private int[] sell_price;

		[JsonIgnore]
		public string[] Categories {
			get {
				return (string[])categories.Clone();
			}
		}

		[JsonIgnore]
		public string[] StatsModified {
			get {
				return (string[])stats_modified.Clone();
			}
		}

		[JsonIgnore]
		public string[] StatsModifiedValues {
			get {
				return (string[])stats_modified_values.Clone();
			}
		}

		[JsonIgnore]
		public string[] CraftingMaterials {
			get {
				return (string[])crafting_materials.Clone();
			}
		}

		[JsonIgnore]
		public int[] CraftingAmount {
			get {
				return (int[])crafting_amount.Clone();
			}
		}

		[JsonIgnore]
		public string[] CraftingStats {
			get {
				return (string[])crafting_stats.Clone();
			}
		}

		[JsonIgnore]
		public int[] CraftingStatsAmount {
			get {
				return (int[])crafting_stats_amount.Clone();
			}
		}

		[JsonIgnore]
		public string[] FindInLevels {
			get {
				// A missing array is replaced once with an empty array and cached before it is
				// cloned.
				if( find_in_levels == null )
				{
					find_in_levels = new string[0];
				}

				return (string[])find_in_levels.Clone();
			}
		}

		[JsonIgnore]
		public int SellPrice {
			get {
				// Returns the first price, or 0 when the array is missing or empty.
				if( sell_price != null && sell_price.Length > 0 )
				{
					return sell_price[0];
				}

				return 0;
			}
		}
	}
}
