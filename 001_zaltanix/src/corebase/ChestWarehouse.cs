using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Resources;
using Newtonsoft.Json;

namespace zaltanix.corebase
{
	public class ChestWarehouse : DataWarehouse<ChestModel>
	{
	}
}
