/*
 * Holds ISeasonReward models; the reference step links nothing and reports every reward as
 * resolved.
 */
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Base.Warehouses;
using Newtonsoft.Json;
using zaltanix.corebase;

namespace Zaltanix.Game.Scripts.Warehouses
{
	public class SeasonRewardsWarehouse : DataWarehouse<ISeasonReward>
	{
		protected override bool ResolveReferences(ISeasonReward model)
		{
			return true;
		}
	}
}
