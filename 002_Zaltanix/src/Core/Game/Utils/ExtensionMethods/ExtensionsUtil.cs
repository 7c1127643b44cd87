using System;
using System.Globalization;

// Number texts of the screens: 1.234.567 (dot separated), 1.23 M (short units), 1.23 Million (long units).
// In the global namespace: idlecats calls these with or without importing Zaltanix.Core.Game.Utils(.ExtensionMethods).
public static class ExtensionsUtil
{
    private static readonly NumberFormatInfo DotFormat = new NumberFormatInfo { NumberGroupSeparator = ".", NumberDecimalSeparator = "," };
    private static readonly string[] ShortUnits = { "", "K", "M", "B", "T" };
    private static readonly string[] LongUnits = { "", "Thousand", "Million", "Billion", "Trillion", "Quadrillion", "Quintillion", "Sextillion", "Septillion", "Octillion", "Nonillion", "Decillion" };

    public static string ToDotSeparated(this int value, string format = "N0")
    {
        return value.ToString(format, DotFormat);
    }

    public static string ToDotSeparated(this double value, string format = "N0")
    {
        return Math.Floor(value).ToString(format, DotFormat);
    }

    public static string ToShortUnit(this double value, out string unit)
    {
        return InUnits(value, ShortUnits, 1, "0.##", "0.##", out unit);
    }

    public static string ToShortNoDecimalsUnit(this double value, out string unit)
    {
        return InUnits(value, ShortUnits, 1, "0", "0", out unit);
    }

    // Decimals below a thousand, none once in a unit.
    public static string ToShortNoDecimalsInUnit(this double value, out string unit)
    {
        return InUnits(value, ShortUnits, 1, "0.##", "0", out unit);
    }

    public static string ToShortNoDecimalsInUnit(this float value, out string unit)
    {
        return ToShortNoDecimalsInUnit((double) value, out unit);
    }

    public static string ToLongUnit(this double value, out string unit)
    {
        return InUnits(value, LongUnits, 2, "0.##", "0.##", out unit);
    }

    public static string ToLongNoDecimalsUnit(this double value, out string unit)
    {
        return InUnits(value, LongUnits, 2, "0", "0", out unit);
    }

    public static string ToPerSecondUnit(this double value, out string unit)
    {
        string text = value.ToShortUnit(out unit);
        unit += "/sec";
        return text;
    }

    public static string ToNoDecimalsPerMinuteUnit(this double value, out string unit)
    {
        string text = value.ToShortNoDecimalsUnit(out unit);
        unit += "/min";
        return text;
    }

    // Below 1000^firstUnit: the dot separated number (decimals by plainFormat); above it: the value in the largest unit
    // (truncated to the decimals of unitFormat) and the unit's name; past the named units: aa, ab, ... az, ba, ...
    private static string InUnits(double value, string[] names, int firstUnit, string plainFormat, string unitFormat, out string unit)
    {
        int power = value < 1000 ? 0 : (int) Math.Floor(Math.Log10(value) / 3);
        if (power < firstUnit)
        {
            unit = string.Empty;
            return value < 1000 ? Truncate(value, plainFormat).ToString(plainFormat, CultureInfo.InvariantCulture) : value.ToDotSeparated();
        }

        int letters = power - names.Length;
        unit = letters < 0 ? names[power] : "" + (char) ('a' + letters / 26) + (char) ('a' + letters % 26);
        return Truncate(value / Math.Pow(1000, power), unitFormat).ToString(unitFormat, CultureInfo.InvariantCulture);
    }

    private static double Truncate(double value, string format)
    {
        double factor = format == "0" ? 1 : 100;
        return Math.Floor(value * factor + 1e-9) / factor;
    }
}
