/*
 * Turns a raw chest definition into typed fields: an id, a weight, a forced total, optional forced
 * column quantities and a list of prizes. The constructor reads each value from the definition by
 * name through the Haxe runtime and wraps every prize entry in a PrizeChest. The overrides after
 * the fields let the Haxe runtime read and write those fields by hash, with separate double-typed
 * paths for the two numeric fields.
 */
using System;
using haxe.lang;
using haxe.root;
using zaltanix;

namespace zaltanix.gacha
{
	public class Chest : haxe.lang.HxObject
	{
		public Chest(haxe.lang.EmptyObject empty)
		{
		}
		
		
		public Chest(object def)
		{
			zaltanix.gacha.Chest.__hx_ctor_zaltanix_gacha_Chest(this, def);
		}
		
		
		public static   void __hx_ctor_zaltanix_gacha_Chest(zaltanix.gacha.Chest __hx_this, object def)
		{
			// Both arrays are created before the definition is read, so force_qty_columns stays an
			// empty array when the definition has no force_total_columns entry.
			__hx_this.force_qty_columns = new haxe.root.Array();
			__hx_this.prizes = new haxe.root.Array();
			// id, weight and force_total are read without a presence check, unlike the column data
			// below, which is read only when hasField finds it.
			__hx_this.id = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(def, "id", 23515, false));
			__hx_this.weight = ((int) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(def, "weight", 27685240, false))) );
			__hx_this.force_total = ((int) (global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(def, "force_total", 1056771888, false))) );
			// The input key is force_total_columns, but the value is stored in the field named
			// force_qty_columns. Reflective access afterwards uses the field name and its own
			// hash, not this key.
			if (global::haxe.root.Reflect.hasField(def, "force_total_columns"))
			{
				__hx_this.force_qty_columns = ((haxe.root.Array) (global::haxe.lang.Runtime.getField(def, "force_total_columns", 1668924814, false)) );
			}
			
			// The prizes keep the order of the definition's array, with one PrizeChest per entry.
			haxe.root.Array prizeArray = ((haxe.root.Array) (global::haxe.lang.Runtime.getField(def, "prizes", 829087137, false)) );
			{
				int _g = 0;
				while (_g < prizeArray.length)
				{
					object prize = ((object) (prizeArray.__get(_g)) );
					++ _g;
					__hx_this.prizes.insert(__hx_this.prizes.length, new zaltanix.gacha.PrizeChest(prize));
				}
				
			}
			
		}
		
		
		public  string id;
		
		public  int weight;
		
		public  int force_total;
		
		public  haxe.root.Array prizes;
		
		public  haxe.root.Array force_qty_columns;
		
		/// <summary>
		/// Handles writes that arrive as doubles. The cast to int truncates toward zero, so 2.9
		/// stores 2 and -2.9 stores -2.
		/// </summary>
		public override   double __hx_setField_f(string field, int hash, double value, bool handleProperties)
		{
			switch (hash)
			{
				case 1056771888:
				{
					this.force_total = ((int) (value) );
					return value;
				}
				
				
				case 27685240:
				{
					this.weight = ((int) (value) );
					return value;
				}
				
				
				default:
				{
					return base.__hx_setField_f(field, hash, value, handleProperties);
				}
				
			}
			
		}
		
		
		public override   object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			switch (hash)
			{
				// This hash belongs to the field name force_qty_columns; it differs from the hash
				// used with the force_total_columns key in the constructor.
				case 2083480832:
				{
					this.force_qty_columns = ((haxe.root.Array) (value) );
					return value;
				}
				
				
				case 829087137:
				{
					this.prizes = ((haxe.root.Array) (value) );
					return value;
				}
				
				
				case 1056771888:
				{
					// Unlike the double path, this setter converts a boxed value with
					// Runtime.toInt before storing it.
					this.force_total = ((int) (global::haxe.lang.Runtime.toInt(value)) );
					return value;
				}
				
				
				case 27685240:
				{
					this.weight = ((int) (global::haxe.lang.Runtime.toInt(value)) );
					return value;
				}
				
				
				case 23515:
				{
					this.id = global::haxe.lang.Runtime.toString(value);
					return value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, value, handleProperties);
				}
				
			}
			
		}
		
		
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			switch (hash)
			{
				case 2083480832:
				{
					return this.force_qty_columns;
				}
				
				
				case 829087137:
				{
					return this.prizes;
				}
				
				
				case 1056771888:
				{
					return this.force_total;
				}
				
				
				case 27685240:
				{
					return this.weight;
				}
				
				
				case 23515:
				{
					return this.id;
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		public override   double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties)
		{
			switch (hash)
			{
				case 1056771888:
				{
					// The numeric fields are widened to double for the runtime's float read path;
					// any int value converts exactly.
					return ((double) (this.force_total) );
				}
				
				
				case 27685240:
				{
					return ((double) (this.weight) );
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Lists the five field names in reverse order of declaration, then lets the base class add
		/// its own.
		/// </summary>
		public override   void __hx_getFields(haxe.root.Array baseArr)
		{
			baseArr.push("force_qty_columns");
			baseArr.push("prizes");
			baseArr.push("force_total");
			baseArr.push("weight");
			baseArr.push("id");
			{
				base.__hx_getFields(baseArr);
			}
			
		}
		
	}
}
