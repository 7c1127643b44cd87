/*
 * Per-instance item state: level, quantity, stat modifier pairs and owner inventory.
 */
namespace zaltanix.corebase
{
	public class ItemDynamicModel
	{
		public string id;
		public string templateId;
		public int level;
		public int quantity;

		public string[] stats_modified;
		public string[] stats_modified_values;

		public string inventory;
	}
}
