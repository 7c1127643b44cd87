// Replacement for the Haxe C# runtime: Std, Reflect, StringTools and EReg of the Haxe standard library.
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using haxe.lang;

namespace haxe.root
{
	public static class Std
	{
		static readonly System.Random rand = new System.Random();

		public static int random(int x)
		{
			if (x <= 0) return 0;
			lock (rand) return rand.Next(x);
		}

		// Haxe's Null<Int>: the leading integer of the text (decimal or 0x hex), or null when there is none.
		public static object parseInt(string x)
		{
			if (x == null) return null;
			var m = Regex.Match(x, @"^\s*([+-]?)(0[xX]([0-9a-fA-F]+)|\d+)");
			if (!m.Success) return null;
			long v = m.Groups[3].Success ? long.Parse(m.Groups[3].Value, NumberStyles.HexNumber) : long.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
			return (int) (m.Groups[1].Value == "-" ? -v : v);
		}

		public static double parseFloat(string x)
		{
			var m = x == null ? Match.Empty : Regex.Match(x, @"^\s*[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?");
			return m.Success ? double.Parse(m.Value, NumberStyles.Float, CultureInfo.InvariantCulture) : double.NaN;
		}
	}

	public static class Reflect
	{
		public static object field(object o, string field)
		{
			int h = FieldLookup.hash(field);
			return o is HxObject hx ? hx.__hx_getField(field, h, false, false, false) : Runtime.slowGetField(o, field, false);
		}

		public static void setField(object o, string field, object value)
		{
			Runtime.setField(o, field, FieldLookup.hash(field), value);
		}

		public static bool hasField(object o, string field)
		{
			if (o is HxObject hx) return hx.__hx_getField(field, FieldLookup.hash(field), false, true, false) != Runtime.undefined;
			var t = o.GetType();
			return t.GetField(field, BindingFlags.Public | BindingFlags.Instance) != null || t.GetProperty(field, BindingFlags.Public | BindingFlags.Instance) != null;
		}

		public static Array fields(object o)
		{
			var ret = new Array();
			if (o is HxObject hx) hx.__hx_getFields(ret);
			else if (o != null)
				foreach (var f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) ret.push(f.Name);
			return ret;
		}
	}

	public static class StringTools
	{
		public static string replace(string s, string sub, string by) => sub.Length == 0 ? string.Join(by, s.ToCharArray()) : s.Replace(sub, by);
	}

	public class EReg
	{
		readonly Regex regex;

		public EReg(string r, string opt)
		{
			var o = RegexOptions.None;
			if (opt.Contains("i")) o |= RegexOptions.IgnoreCase;
			if (opt.Contains("m")) o |= RegexOptions.Multiline;
			if (opt.Contains("s")) o |= RegexOptions.Singleline;
			regex = new Regex(r, o);
		}

		public bool match(string s) => regex.IsMatch(s);
	}
}
