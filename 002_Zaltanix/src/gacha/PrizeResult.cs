/*
 * One drawn prize as Launch returns it: the type and json of a prize picked from a category, a
 * value drawn from the slot's range, that range's min and max, and the slot's highlight flag.
 * Launch compares type and json to reject duplicates. It may later move value within min and max
 * to meet a forced total.
 */
using System;
using haxe.lang;
using haxe.root;

namespace zaltanix.gacha {
	public class PrizeResult : haxe.lang.HxObject {
		public PrizeResult(haxe.lang.EmptyObject empty) { }
		public PrizeResult(global::zaltanix.gacha.PrizeChest chestPrize, global::zaltanix.gacha.Category category) { unchecked { global::zaltanix.gacha.PrizeResult.__hx_ctor_zaltanix_gacha_PrizeResult(this, chestPrize, category); } }
		public static void __hx_ctor_zaltanix_gacha_PrizeResult(global::zaltanix.gacha.PrizeResult __hx_this, global::zaltanix.gacha.PrizeChest chestPrize, global::zaltanix.gacha.Category category) {
			unchecked {
				// A null slot builds an empty placeholder with value 0; type and json stay null,
				// and min and max stay 0.
				if ((chestPrize == null)) {
					__hx_this.value = ((int)(0));
				} else {
					// category must be non-null here. It is the Category that GachaController
					// found under the slot's category name.
					global::zaltanix.gacha.PrizeCategory prize = category.GetRandomPrize();
					string json = null;
					__hx_this.type = prize.type;
					// A json starting with % lists alternatives: the % is dropped, the rest is
					// split on commas, and one piece is picked uniformly. Example: "%a,b,c" yields
					// "a", "b" or "c". A json without % is used as it is.
					if (!(prize.json.StartsWith("%"))) {
						json = prize.json;
					} else {
						global::haxe.root.Array jsonStringList = global::haxe.lang.StringExt.split(global::haxe.lang.StringExt.substr(prize.json, 1, null), ",");
						json = global::haxe.lang.Runtime.toString(jsonStringList.__get(global::haxe.root.Std.random(((int)(jsonStringList.length)))));
					}
					__hx_this.json = json;
					__hx_this.highlight = chestPrize.highlight;
					// value comes from a fresh draw in [min, max]. min and max are stored so the
					// forced-total step can clamp later changes to the same range.
					__hx_this.value = chestPrize.GetFinalQuantity();
					__hx_this.min = chestPrize.GetMin();
					__hx_this.max = chestPrize.GetMax();
				}
			}
		}
		
		public string type;
		public int value;
		public bool highlight;
		public string json;
		public int max;
		public int min;
		/// <summary>
		/// Numeric dynamic setters for min, max and value, each truncated to an int.
		/// </summary>
		public override double __hx_setField_f(string field, int hash, double @value, bool handleProperties) { unchecked {
			switch (hash) {
				case 5443986:
				{
					this.min = ((int)(@value));
					return @value;
				}
				
				
				case 5442212:
				{
					this.max = ((int)(@value));
					return @value;
				}
				
				
				case 834174833:
				{
					this.value = ((int)(@value));
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField_f(field, hash, @value, handleProperties);
				}
				
			}
		} }
		
		
		/// <summary>
		/// Dynamic writes to every field by hash, converting strings, ints and booleans through the
		/// runtime.
		/// </summary>
		public override object __hx_setField(string field, int hash, object @value, bool handleProperties) { unchecked {
			switch (hash) {
				case 5443986:
				{
					this.min = global::haxe.lang.Runtime.toInt(@value);
					return @value;
				}
				
				
				case 5442212:
				{
					this.max = global::haxe.lang.Runtime.toInt(@value);
					return @value;
				}
				
				
				case 1292432058:
				{
					this.type = global::haxe.lang.Runtime.toString(@value);
					return @value;
				}
				
				
				case 834174833:
				{
					this.value = global::haxe.lang.Runtime.toInt(@value);
					return @value;
				}
				
				
				case 1828738612:
				{
					this.highlight = global::haxe.lang.Runtime.toBool(@value);
					return @value;
				}
				
				
				case 1181237800:
				{
					this.json = global::haxe.lang.Runtime.toString(@value);
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, @value, handleProperties);
				}
				
			}
		} }
		
		
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) { unchecked {
			switch (hash) {
				case 1292432058:
				{
					return this.type;
				}
				
				
				case 834174833:
				{
					return this.value;
				}
				
				
				case 1828738612:
				{
					return this.highlight;
				}
				
				
				case 1181237800:
				{
					return this.json;
				}
				
				
				case 5442212:
				{
					return this.max;
				}
				
				
				case 5443986:
				{
					return this.min;
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		} }
		
		
		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties) { unchecked {
			switch (hash) {
				case 834174833:
				{
					return ((double)(this.value));
				}
				
				
				case 5442212:
				{
					return ((double)(this.max));
				}
				
				
				case 5443986:
				{
					return ((double)(this.min));
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
		} }
		
		
		public override void __hx_getFields(global::haxe.root.Array baseArr) { unchecked {
			baseArr.push("min");
			baseArr.push("max");
			baseArr.push("json");
			baseArr.push("highlight");
			baseArr.push("value");
			baseArr.push("type");
			{
				base.__hx_getFields(baseArr);
			}
		} }
		
		
	}
}
