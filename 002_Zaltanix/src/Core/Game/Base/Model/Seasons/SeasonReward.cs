namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public class SeasonReward : ISeasonReward
    {
        public string Id { get { return Data.id; } set { Data.id = value; } }
        public SeasonRewardStaticModel Data { get; private set; }

        public int MinElo => Data.min_elo;
        public int MaxElo => Data.max_elo;
        public int Position => Data.position;
        public float Percentage => Data.percentage;

        public virtual void AssociateWith(SeasonRewardStaticModel data)
        {
            Data = data;
        }
    }
}
