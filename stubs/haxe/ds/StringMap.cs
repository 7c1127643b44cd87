// Replacement for the Haxe C# runtime: haxe.ds.StringMap, its key/value iterators, and haxe.ds.IntMap.
using System.Collections.Generic;
using System.Linq;
using haxe.lang;

namespace haxe.ds
{
	public class StringMap : HxObject
	{
		internal readonly Dictionary<string, object> entries = new Dictionary<string, object>();

		public StringMap() { }

		public object get(string key) => entries.TryGetValue(key, out var v) ? v : null;
		public void set(string key, object value) { entries[key] = value; }
		public bool exists(string key) => entries.ContainsKey(key);
		public bool remove(string key) => entries.Remove(key);
	}

	public class IntMap : HxObject
	{
		readonly Dictionary<int, object> entries = new Dictionary<int, object>();

		public IntMap() { }

		public object get(int key) => entries.TryGetValue(key, out var v) ? v : null;
		public void set(int key, object value) { entries[key] = value; }
	}
}

namespace haxe.ds._StringMap
{
	// Iterators walk a copy taken when they are made, so the map may be changed while they run.
	public class StringMapKeyIterator : HxObject
	{
		readonly object[] items;
		int pos;

		public StringMapKeyIterator(StringMap m) : this(m.entries.Keys.Cast<object>().ToArray()) { }
		protected StringMapKeyIterator(object[] items) { this.items = items; }

		public bool hasNext() => pos < items.Length;
		public object next() => items[pos++];

		public override object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 407283053: return hasNext();
				case 1224901875: return next();
				default: return base.__hx_invokeField(field, hash, dynargs);
			}
		}
	}

	public class StringMapValueIterator : StringMapKeyIterator
	{
		public StringMapValueIterator(StringMap m) : base(m.entries.Values.ToArray()) { }
	}
}
