namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public enum ESeasonPeriod
    {
        DAILY,
        WEEKLY,
        MONTHLY,
    }
}
