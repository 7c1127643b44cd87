using System;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Xunit;

namespace Tests
{
    public class ModelTests
    {
        [Fact]
        public void NumbersReadAsTheScreensShowThem()
        {
            Assert.Equal("1.234.567", 1234567.ToDotSeparated());           // gems, plants, prices
            Assert.Equal("12.500", 12500.9.ToDotSeparated("N0"));

            string unit;
            Assert.Equal("1.23", 1234567.0.ToShortUnit(out unit));         // bird gift, silo price
            Assert.Equal("M", unit);
            Assert.Equal("999", 999.0.ToShortUnit(out unit));
            Assert.Equal("", unit);
            Assert.Equal("2.5", 2.5e9.ToLongUnit(out unit));               // money label
            Assert.Equal("Billion", unit);
            Assert.Equal("45.678", 45678.0.ToLongUnit(out unit));          // below a million: dotted
            Assert.Equal("", unit);
            Assert.Equal("7", 7.9e15.ToLongNoDecimalsUnit(out unit));      // quest rewards
            Assert.Equal("Quadrillion", unit);
            Assert.Equal("1", ExtensionsUtil.ToShortNoDecimalsUnit(1999, out unit)); // prestige seeds
            Assert.Equal("K", unit);
            Assert.Equal("0.5", 0.5f.ToShortNoDecimalsInUnit(out unit));   // fruit value
            Assert.Equal("3.7", 3.7e18.ToShortUnit(out unit));
            Assert.Equal("ab", unit);                                       // past T: aa, ab, ...
            Assert.Equal("120", 120.0.ToNoDecimalsPerMinuteUnit(out unit)); // shipping depot
            Assert.Equal("/min", unit);
            Assert.Equal("1.5", 1500.0.ToPerSecondUnit(out unit));          // earnings
            Assert.Equal("K/sec", unit);
        }

        [Fact]
        public void SecondsReadAsTheScreensShowThem()
        {
            Assert.Equal("1d 1h", 90061.ToShortReadableTime(2, TIME_UNIT.SECONDS, TIME_UNIT.DAYS)); // video power-up left
            Assert.Equal("1d 1h 1m 1s", 90061.ToShortReadableTime(-1, TIME_UNIT.SECOND, TIME_UNIT.DAY));
            Assert.Equal("2h", 7230.ToShortReadableTime(2, TIME_UNIT.SECONDS, TIME_UNIT.DAYS));       // zero minutes left out
            Assert.Equal("0s", 0.ToShortReadableTime());
            Assert.Equal("2 hours", 7200.ToLongReadableTime(1, TIME_UNIT.HOURS, TIME_UNIT.SECONDS));  // booster duration
            Assert.Equal("30 minutes", 1800.ToLongReadableTime(1, TIME_UNIT.HOURS, TIME_UNIT.SECONDS));
            Assert.Equal("1 day 1 hour", 90000f.ToLongReadableTime(2, TIME_UNIT.SECOND, TIME_UNIT.DAY)); // silos
            Assert.Equal("01:02:05", 3725.ToCronometer(TIME_UNIT.SECONDS, TIME_UNIT.HOURS));          // sale, booster left
            Assert.Equal("50:00:00", (50 * 3600).ToCronometer(TIME_UNIT.SECOND, TIME_UNIT.HOUR));

            var monday = new DateTime(2026, 12, 7, 0, 0, 0, DateTimeKind.Utc);
            Assert.Equal(1796601600, monday.ToTimestamp());
            Assert.Equal(monday, 1796601600.ToDate());
            Assert.Equal(monday, new DateTime(2026, 12, 11, 15, 0, 0).StartOfWeek(DayOfWeek.Monday));
            Assert.Equal(DayOfWeek.Friday, "friday".ToEnum(DayOfWeek.Sunday));
            Assert.Equal(DayOfWeek.Sunday, "unknown".ToEnum(DayOfWeek.Sunday));
        }
    }
}
