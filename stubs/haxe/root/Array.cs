// Replacement for the Haxe C# runtime: haxe.root.Array, the Haxe array (erased generics); writing past its length grows it.
namespace haxe.root
{
	public class Array
	{
		object[] __a;
		public int length;

		public Array() { __a = new object[4]; }

		public Array(object[] native)
		{
			__a = new object[System.Math.Max(native.Length, 4)];
			System.Array.Copy(native, __a, native.Length);
			length = native.Length;
		}

		public object this[int index]
		{
			get => __get(index);
			set => __set(index, value);
		}

		public object __get(int idx) => idx >= 0 && idx < length ? __a[idx] : null;

		public object __set(int idx, object v)
		{
			if (idx >= __a.Length) System.Array.Resize(ref __a, System.Math.Max(idx + 1, __a.Length * 2));
			if (idx >= length) length = idx + 1;
			return __a[idx] = v;
		}

		public int push(object x)
		{
			__set(length, x);
			return length;
		}

		public object pop()
		{
			if (length == 0) return null;
			object v = __a[--length];
			__a[length] = null;
			return v;
		}

		public void insert(int pos, object x)
		{
			if (pos < 0) pos = System.Math.Max(length + pos, 0);
			if (pos > length) pos = length;
			push(null);
			System.Array.Copy(__a, pos, __a, pos + 1, length - 1 - pos);
			__a[pos] = x;
		}
	}
}
