/*
 * Holds IIncrementalSale models; the reference step links nothing and reports every sale as
 * resolved.
 */
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Warehouses;
using Newtonsoft.Json;
using Zenject;
using zaltanix.corebase;

namespace Zaltanix.Assets.Game.Scripts.Warehouses
{
	public class IncrementalSalesWarehouse : DataWarehouse<IIncrementalSale>
	{
		protected override bool ResolveReferences(IIncrementalSale model)
		{
			return true;
		}
	}
}
