using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    // A ranking season: its period, pre-season, rankings and the rewards whose id holds PrizesPrefix.
    public interface ISeason : IModel, IEnumerable<ISeasonReward>
    {
        ESeasonPeriod Period { get; }
        int PreSeasonDuration { get; }
        int RankingsCount { get; }
        string PrizesPrefix { get; }

        string GetRankingName(int index);
        bool HasReward(ISeasonReward reward);
        void AddReward(ISeasonReward reward);
        void AssociateWith(SeasonStaticModel data);
    }
}
