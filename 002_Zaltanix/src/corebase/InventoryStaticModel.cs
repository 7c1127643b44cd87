/*
 * Inventory template: per-level sizes and upgrade costs, the upgrade resource and slot category
 * groups.
 */
namespace zaltanix.corebase
{
	public class InventoryStaticModel
	{
		public string id;
		public bool affect_owner;
		public int[] size;
		public string upgrade_resource;
		public int[] upgrade_cost;
		public string[] slot_groups;
	}
}
