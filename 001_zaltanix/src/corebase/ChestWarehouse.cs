/*
 * Stores ChestModel entries in a DataWarehouse with no overrides of its own.
 */
using Zaltanix.Core.Game.Base.Warehouses;
using Newtonsoft.Json;

namespace zaltanix.corebase
{
	public class ChestWarehouse : DataWarehouse<ChestModel>
	{
	}
}
