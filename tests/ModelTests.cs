using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Xunit;

namespace Tests
{
    // The rules of the numbers and times the screens show: large amounts and long times.
    public class ModelTests
    {
        [Fact]
        public void LargeNumbersReadInTheScreensUnits()
        {
            string unit;
            Assert.Equal("1.23", 1234567.0.ToShortUnit(out unit));         // bird gift, silo price
            Assert.Equal("M", unit);
            Assert.Equal("3.7", 3.7e18.ToShortUnit(out unit));
            Assert.Equal("ab", unit);                                       // past T: aa, ab, ...
            Assert.Equal("2.5", 2.5e9.ToLongUnit(out unit));               // money label
            Assert.Equal("Billion", unit);
            Assert.Equal("45.678", 45678.0.ToLongUnit(out unit));          // below a million: dotted
            Assert.Equal("", unit);
        }

        [Fact]
        public void SecondsReadAsTheScreensShowThem()
        {
            Assert.Equal("1d 1h", 90061.ToShortReadableTime(2, TIME_UNIT.SECONDS, TIME_UNIT.DAYS)); // video power-up left
            Assert.Equal("2h", 7230.ToShortReadableTime(2, TIME_UNIT.SECONDS, TIME_UNIT.DAYS));       // zero minutes left out
            Assert.Equal("2 hours", 7200.ToLongReadableTime(1, TIME_UNIT.HOURS, TIME_UNIT.SECONDS));  // booster duration
            Assert.Equal("1 day 1 hour", 90000f.ToLongReadableTime(2, TIME_UNIT.SECOND, TIME_UNIT.DAY)); // silos
            Assert.Equal("50:00:00", (50 * 3600).ToCronometer(TIME_UNIT.SECOND, TIME_UNIT.HOUR));     // sale, booster left
        }
    }
}
