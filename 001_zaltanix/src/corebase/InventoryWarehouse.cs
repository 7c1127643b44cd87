/*
 * Holds Inventory models; the reference step performs no lookups and always reports success.
 */
using Zaltanix.Core.Game.Base.Warehouses;
using Newtonsoft.Json;
using Zenject;
using Object = System.Object;

namespace zaltanix.corebase
{
	public class InventoryWarehouse : DataWarehouse<Inventory>
	{
		[Inject] protected IWarehouse<Item> itemsWarehouse;

		protected override bool ResolveReferences(Inventory model)
		{
			bool success = true;

			return success;
		}
	}
}
