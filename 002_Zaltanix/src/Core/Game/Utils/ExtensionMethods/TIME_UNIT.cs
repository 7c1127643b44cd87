namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    // Units of the time texts; the singular names are the same values.
    public enum TIME_UNIT
    {
        SECONDS = 0,
        MINUTES = 1,
        HOURS = 2,
        DAYS = 3,
        SECOND = SECONDS,
        HOUR = HOURS,
        DAY = DAYS,
    }
}
