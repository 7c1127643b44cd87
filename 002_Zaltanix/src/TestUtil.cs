/*
 * Converts a DateTime to whole seconds since the Unix epoch; the date's Kind is ignored and the
 * ticks left over are dropped.
 */
using System;

public class TestUtil
{
    public static long UnixTimestampFromDateTime(DateTime date)
    {
        long unixTimestamp = date.Ticks - new DateTime(1970, 1, 1).Ticks;
        unixTimestamp = unixTimestamp / TimeSpan.TicksPerSecond;
        return unixTimestamp;
    }
    
}
