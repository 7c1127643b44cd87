namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public class SeasonStaticModel
    {
        public string id;
        public ESeasonPeriod period;
        public int pre_season_duration;
        public string[] rankings;
        public string prizes_prefix;
    }
}
