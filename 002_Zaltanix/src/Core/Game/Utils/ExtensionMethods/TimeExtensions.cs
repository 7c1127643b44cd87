using System;
using System.Collections.Generic;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class TimeExtensions
    {
        private static readonly int[] UnitSeconds = { 1, 60, 3600, 86400 };
        private static readonly string[] ShortNames = { "s", "m", "h", "d" };
        private static readonly string[] LongNames = { "second", "minute", "hour", "day" };

        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static int ToTimestamp(this DateTime date)
        {
            // Dates of unspecified kind are taken as UTC, as the callers build them from DateTime.UtcNow.
            DateTime utc = date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : DateTime.SpecifyKind(date, DateTimeKind.Utc);
            return (int) (utc - Epoch).TotalSeconds;
        }

        public static DateTime ToDate(this int timestamp)
        {
            return Epoch.AddSeconds(timestamp);
        }

        public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
        {
            int diff = (7 + (date.DayOfWeek - startOfWeek)) % 7;
            return date.AddDays(-diff).Date;
        }

        // "1d 2h": at most maxUnits units (-1: all), from the larger unit of the range down to the smaller one.
        public static string ToShortReadableTime(this int seconds, int maxUnits = -1, TIME_UNIT from = TIME_UNIT.SECONDS, TIME_UNIT to = TIME_UNIT.DAYS)
        {
            return ReadableTime(seconds, maxUnits, from, to, false);
        }

        public static string ToShortReadableTime(this float seconds, int maxUnits = -1, TIME_UNIT from = TIME_UNIT.SECONDS, TIME_UNIT to = TIME_UNIT.DAYS)
        {
            return ReadableTime((int) seconds, maxUnits, from, to, false);
        }

        // "1 day 2 hours".
        public static string ToLongReadableTime(this int seconds, int maxUnits = -1, TIME_UNIT from = TIME_UNIT.SECONDS, TIME_UNIT to = TIME_UNIT.DAYS)
        {
            return ReadableTime(seconds, maxUnits, from, to, true);
        }

        public static string ToLongReadableTime(this float seconds, int maxUnits = -1, TIME_UNIT from = TIME_UNIT.SECONDS, TIME_UNIT to = TIME_UNIT.DAYS)
        {
            return ReadableTime((int) seconds, maxUnits, from, to, true);
        }

        // "01:02:03": two digits per unit, the larger unit takes what is above it.
        public static string ToCronometer(this int seconds, TIME_UNIT from = TIME_UNIT.SECONDS, TIME_UNIT to = TIME_UNIT.HOURS)
        {
            int min = Math.Min((int) from, (int) to), max = Math.Max((int) from, (int) to);
            int rest = Math.Max(seconds, 0) / UnitSeconds[min];
            List<string> parts = new List<string>();
            for (int unit = max; unit >= min; unit--)
            {
                int amount = rest / (UnitSeconds[unit] / UnitSeconds[min]);
                rest -= amount * (UnitSeconds[unit] / UnitSeconds[min]);
                parts.Add(amount.ToString("00"));
            }
            return string.Join(":", parts);
        }

        private static string ReadableTime(int seconds, int maxUnits, TIME_UNIT from, TIME_UNIT to, bool longNames)
        {
            int min = Math.Min((int) from, (int) to), max = Math.Max((int) from, (int) to);
            int rest = Math.Max(seconds, 0);
            List<string> parts = new List<string>();
            int shown = 0;
            for (int unit = max; unit >= min; unit--)
            {
                int amount = rest / UnitSeconds[unit];
                rest -= amount * UnitSeconds[unit];
                if (shown == 0 && amount == 0)
                    continue;
                if (maxUnits >= 0 && shown >= maxUnits)
                    break;
                shown++;
                if (amount > 0)
                    parts.Add(UnitText(amount, unit, longNames));
            }
            return parts.Count > 0 ? string.Join(" ", parts) : UnitText(0, min, longNames);
        }

        private static string UnitText(int amount, int unit, bool longNames)
        {
            return longNames ? amount + " " + LongNames[unit] + (amount == 1 ? "" : "s") : amount + ShortNames[unit];
        }
    }
}
