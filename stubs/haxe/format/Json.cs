// Replacement for the Haxe C# runtime: haxe.format.JsonParser (objects become DynamicObject, arrays haxe.root.Array) and JsonPrinter.
using System.Globalization;
using System.Text;
using haxe.lang;

namespace haxe.format
{
	public class JsonParser
	{
		readonly string str;
		int pos;

		public JsonParser(string str) { this.str = str; }

		public object parseRec()
		{
			while (true)
			{
				char c = str[pos++];
				switch (c)
				{
					case ' ': case '\r': case '\n': case '\t': break;
					case '{':
						var obj = new DynamicObject();
						if (Next() == '}') { pos++; return obj; }
						while (true)
						{
							if (Next() != '"') throw Invalid();
							pos++;
							string name = parseString();
							if (Next() != ':') throw Invalid();
							pos++;
							obj.__hx_setField(name, FieldLookup.hash(name), parseRec(), false);
							char e = Next(); pos++;
							if (e == '}') return obj;
							if (e != ',') throw Invalid();
						}
					case '[':
						var arr = new haxe.root.Array();
						if (Next() == ']') { pos++; return arr; }
						while (true)
						{
							arr.push(parseRec());
							char e = Next(); pos++;
							if (e == ']') return arr;
							if (e != ',') throw Invalid();
						}
					case '"': return parseString();
					case 't': return Word("rue", true);
					case 'f': return Word("alse", false);
					case 'n': return Word("ull", null);
					default:
						if (c == '-' || char.IsDigit(c)) return parseNumber(pos - 1);
						throw Invalid();
				}
			}
		}

		char Next()
		{
			while (char.IsWhiteSpace(str[pos])) pos++;
			return str[pos];
		}

		object Word(string rest, object value)
		{
			if (string.CompareOrdinal(str, pos, rest, 0, rest.Length) != 0) throw Invalid();
			pos += rest.Length;
			return value;
		}

		object parseNumber(int start)
		{
			bool isFloat = false;
			while (pos < str.Length && "0123456789+-.eE".IndexOf(str[pos]) >= 0) isFloat |= "+.eE".IndexOf(str[pos++]) >= 0;
			string n = str.Substring(start, pos - start);
			if (!isFloat && int.TryParse(n, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int i)) return i;
			return double.Parse(n, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		string parseString()
		{
			var sb = new StringBuilder();
			while (true)
			{
				char c = str[pos++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				c = str[pos++];
				switch (c)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u': sb.Append((char) int.Parse(str.Substring(pos, 4), NumberStyles.HexNumber)); pos += 4; break;
					default: sb.Append(c); break;
				}
			}
		}

		HaxeException Invalid() => new HaxeException("Invalid char " + str[pos - 1] + " at position " + (pos - 1));
	}

	public static class JsonPrinter
	{
		// Only the compact form is used (replacer and space are always null).
		public static string print(object o, object replacer, object space)
		{
			var sb = new StringBuilder();
			write(sb, o);
			return sb.ToString();
		}

		static void write(StringBuilder sb, object v)
		{
			switch (v)
			{
				case null: sb.Append("null"); break;
				case string s: quote(sb, s); break;
				case bool b: sb.Append(b ? "true" : "false"); break;
				case double d: sb.Append(double.IsFinite(d) ? Runtime.toString(d) : "null"); break;
				case int or long or float: sb.Append(Runtime.toString(v)); break;
				case haxe.root.Array a:
					sb.Append('[');
					for (int i = 0; i < a.length; i++) { if (i > 0) sb.Append(','); write(sb, a[i]); }
					sb.Append(']');
					break;
				case haxe.ds.StringMap m:
					sb.Append('{');
					bool first = true;
					foreach (var kv in m.entries) { if (!first) sb.Append(','); first = false; quote(sb, kv.Key); sb.Append(':'); write(sb, kv.Value); }
					sb.Append('}');
					break;
				default:
					sb.Append('{');
					var fields = haxe.root.Reflect.fields(v);
					bool firstField = true;
					for (int i = 0; i < fields.length; i++)
					{
						string name = (string) fields[i];
						object value = haxe.root.Reflect.field(v, name);
						if (value is Function) continue;
						if (!firstField) sb.Append(',');
						firstField = false;
						quote(sb, name);
						sb.Append(':');
						write(sb, value);
					}
					sb.Append('}');
					break;
			}
		}

		static void quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < 0x20) sb.Append("\\u").Append(((int) c).ToString("x4")); else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
