/*
 * Holds ISeason models and attaches to each season every reward from the injected reward warehouse
 * whose id contains the season's PrizesPrefix. Resolution returns true even when no reward
 * matches.
 */
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Base.Warehouses;
using Newtonsoft.Json;
using Zenject;
using System;
using zaltanix.corebase;
using Zaltanix.Frameworks.Statistics;

namespace Zaltanix.Game.Scripts.Warehouses
{
	public class SeasonsWarehouse : DataWarehouse<ISeason>
	{
		[Inject] private IWarehouse<ISeasonReward> _seasonsWarehouse;

		protected override bool ResolveReferences(ISeason model)
		{
			foreach (ISeasonReward seasonReward in _seasonsWarehouse)
			{
				// Contains matches the prefix anywhere in the reward id, not only at its start.
				if (!seasonReward.Id.Contains(model.PrizesPrefix))
				{
					continue;
				}
				
				// HasReward keeps a repeated resolve from adding the same reward twice.
				if (model.HasReward(seasonReward))
				{
					continue;
				}
				
				model.AddReward(seasonReward);
			}
			return true;
		}
	}
}
