/*
 * Holds Statistic models; resolution links nothing and always reports success.
 */
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.Statistics;
using Newtonsoft.Json;
using zaltanix.corebase;

namespace Zaltanix.Game.Warehouses
{
	public class StatisticsWarehouse : DataWarehouse<Statistic>
	{
        protected override bool ResolveReferences(Statistic model)
        {
            return true;
        }
    }
}
