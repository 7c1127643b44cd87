namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public class SeasonRewardStaticModel
    {
        public string id;
        public int min_elo;
        public int max_elo;
        public int position;
        public float percentage;
        public string prize;
    }
}
