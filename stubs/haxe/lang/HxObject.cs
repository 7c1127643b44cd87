// Replacement for the Haxe C# runtime: HxObject (base of every Haxe class, fields reached by name hash) and DynamicObject (anonymous objects).
using System.Collections.Generic;

namespace haxe.lang
{
	public class HxObject
	{
		public HxObject() { }

		public virtual object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			if (isCheck) return Runtime.undefined;
			if (throwErrors) throw new HaxeException("Field not found: " + field);
			return null;
		}

		public virtual double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			if (throwErrors) throw new HaxeException("Field not found: " + field);
			return 0.0;
		}

		public virtual object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			throw new HaxeException("Cannot access field for writing: " + field);
		}

		public virtual double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			throw new HaxeException("Cannot access field for writing: " + field);
		}

		public virtual object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			var fn = __hx_getField(field, hash, true, false, false) as Function;
			if (fn == null) throw new HaxeException("Field is not a function: " + field);
			return fn.__hx_invokeDynamic(dynargs ?? new haxe.root.Array());
		}

		// A class without fields of its own adds nothing; generated subclasses push theirs and chain here.
		public virtual void __hx_getFields(haxe.root.Array baseArr) { }
	}

	public class DynamicObject : HxObject
	{
		readonly List<int> order = new List<int>();
		readonly Dictionary<int, object> values = new Dictionary<int, object>();

		public DynamicObject() { }

		public DynamicObject(int[] hashes, object[] dynamics, int[] hashes_f, double[] dynamics_f)
		{
			for (int i = 0; i < hashes.Length; i++) Put(hashes[i], dynamics[i]);
			for (int i = 0; i < hashes_f.Length; i++) Put(hashes_f[i], dynamics_f[i]);
		}

		void Put(int hash, object value)
		{
			if (!values.ContainsKey(hash)) order.Add(hash);
			values[hash] = value;
		}

		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			if (field != null) FieldLookup.register(hash, field);
			if (values.TryGetValue(hash, out var v)) return v;
			return isCheck ? Runtime.undefined : null;
		}

		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			return values.TryGetValue(hash, out var v) ? Runtime.toDouble(v) : 0.0;
		}

		public override object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			if (field != null) FieldLookup.register(hash, field);
			Put(hash, value);
			return value;
		}

		public override double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			if (field != null) FieldLookup.register(hash, field);
			Put(hash, value);
			return value;
		}

		public override void __hx_getFields(haxe.root.Array baseArr)
		{
			foreach (int h in order) baseArr.push(FieldLookup.lookupHash(h));
		}
	}
}
