/*
 * Static definition of a purchasable in-app item. It has up to three resource and amount slots,
 * where "-" marks an empty slot, and lists the warehouses it fills.
 */
namespace zaltanix.corebase
{
    public class InAppStaticModel
    {
        public string id;
        public int pseudoprice;
        public string code;
        public string sku;		// item id in appstore/googleplay
        public string resource1;
        public int amount1;
        public string resource2;
        public int amount2;
        public string resource3;
        public int amount3;
        public string gacha;
        public string event_name;
        public bool show_in_shop;
        public string[] fill_warehouses;
        public string featured;
        public string icon;
        public int category_id;

		/// <summary>
		/// Returns the position of the last slot not equal to "-". For example, resource1="gold"
		/// with resource2 and resource3 set to "-" gives 1. Any slot before the last used one also
		/// counts, even if it holds "-".
		/// </summary>
		public int GetResourcesCount()
		{
			if (resource3 != "-")
				return 3;
			else if (resource2 != "-")
				return 2;
			else if (resource1 != "-")
				return 1;
			return 0;
		}
		
		/// <summary>
		/// Index is zero-based, so 0 maps to resource1. Indexes outside 0..2 give null here and 0
		/// in GetResourceAmount.
		/// </summary>
		public string GetResourceType(int index)
		{
			switch (index)
			{
			case 0:
				return resource1;
			case 1:
				return resource2;
			case 2:
				return resource3;
			}
			
			return null;
		}
		
		public int GetResourceAmount(int index)
		{
			switch (index)
			{
			case 0:
				return amount1;
			case 1:
				return amount2;
			case 2:
				return amount3;
			}
			
			return 0;
		}

        /// <summary>
        /// Linear scan of fill_warehouses for an exact name match.
        /// </summary>
        public bool IsWarehouseFilled(string resourceName)
        {
            foreach (string warehouseName in fill_warehouses)
            {
                if (warehouseName == resourceName) { return true; }
            }

            return false;
        }
    }
}
