using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    // A season reward and its requirement: an Elo range, a top position or a top percentage of the ranking.
    public interface ISeasonReward : IModel
    {
        int MinElo { get; }
        int MaxElo { get; }
        int Position { get; }
        float Percentage { get; }

        void AssociateWith(SeasonRewardStaticModel data);
    }
}
