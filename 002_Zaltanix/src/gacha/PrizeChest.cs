/*
 * Describes one prize slot of a chest: which category to draw from, how many draws to try (qty),
 * the chance to keep drawing (probability), whether results are highlighted, and a force_qty text
 * giving the value range. GetMin and GetMax read that range, either one number such as "3" or a
 * span such as "2-5". GetFinalQuantity draws a value uniformly inside it. PrizeResult copies all
 * three numbers when it is built.
 */
using System;
using haxe.lang;
using haxe.root;

namespace zaltanix.gacha {
	public class PrizeChest : haxe.lang.HxObject {
		public PrizeChest(haxe.lang.EmptyObject empty) { }
		public PrizeChest(object definition) { unchecked { global::zaltanix.gacha.PrizeChest.__hx_ctor_zaltanix_gacha_PrizeChest(this, definition); } }
		/// <summary>
		/// category, qty and force_qty are read directly from the definition. probability defaults
		/// to 1 and the highlight flag to false when their keys are absent.
		/// </summary>
		public static void __hx_ctor_zaltanix_gacha_PrizeChest(global::zaltanix.gacha.PrizeChest __hx_this, object definition) {
			unchecked {
				__hx_this.category = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(definition, "category", 762063614, false));
				__hx_this.qty = global::haxe.lang.Runtime.toInt(global::haxe.lang.Runtime.getField(definition, "qty", 5645366, false));
				__hx_this.force_qty = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(definition, "force_qty", 1502407842, false));
				if (global::haxe.root.Reflect.hasField(definition, "probability")) {
					__hx_this.probability = global::haxe.lang.Runtime.toDouble(global::haxe.lang.Runtime.getField(definition, "probability", 198567605, false));
				} else {
					__hx_this.probability = 1;
				}
				// The definition key is spelled hightlight, matching the key the gacha parser
				// writes.
				if (global::haxe.root.Reflect.hasField(definition, "hightlight")) {
					__hx_this.highlight = global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.getField(definition, "hightlight", 1638619332, false));
				} else {
					__hx_this.highlight = false;
				}
			}
		}
		
		public string category;
		/// <summary>
		/// Maximum number of draws for this slot in Launch.
		/// </summary>
		public int qty;
		/// <summary>
		/// Value range as text: either one integer or two integers joined by a hyphen.
		/// </summary>
		public string force_qty;
		/// <summary>
		/// Chance per draw; Launch compares probability * 10000 with a draw from 0 to 9999, so
		/// values of 1 or more always pass.
		/// </summary>
		public double probability;
		public bool highlight;
		/// <summary>
		/// Numeric dynamic setters for probability and qty; qty is truncated to an int.
		/// </summary>
		public override double __hx_setField_f(string field, int hash, double @value, bool handleProperties) { unchecked {
			switch (hash) {
				case 198567605:
				{
					this.probability = @value;
					return @value;
				}
				
				
				case 5645366:
				{
					this.qty = ((int)(@value));
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField_f(field, hash, @value, handleProperties);
				}
				
			}
		} }
		
		
		public override object __hx_setField(string field, int hash, object @value, bool handleProperties) { unchecked {
			switch (hash) {
				case 762063614:
				{
					this.category = global::haxe.lang.Runtime.toString(@value);
					return @value;
				}
				
				
				case 5645366:
				{
					this.qty = global::haxe.lang.Runtime.toInt(@value);
					return @value;
				}
				
				
				case 1502407842:
				{
					this.force_qty = global::haxe.lang.Runtime.toString(@value);
					return @value;
				}
				
				
				case 198567605:
				{
					this.probability = global::haxe.lang.Runtime.toDouble(@value);
					return @value;
				}
				
				
				case 1828738612:
				{
					this.highlight = global::haxe.lang.Runtime.toBool(@value);
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, @value, handleProperties);
				}
				
			}
		} }
		
		
		/// <summary>
		/// Besides the fields, the three range methods resolve to closures bound to this instance.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) { unchecked {
			switch (hash) {
				case 762063614:
				{
					return this.category;
				}
				
				
				case 5645366:
				{
					return this.qty;
				}
				
				
				case 1502407842:
				{
					return this.force_qty;
				}
				
				
				case 198567605:
				{
					return this.probability;
				}
				
				
				case 1828738612:
				{
					return this.highlight;
				}
				
				
				case 99045067:
				{
					return new global::haxe.lang.Closure(this, "GetFinalQuantity", 99045067);
				}
				
				
				case 1471594172:
				{
					return new global::haxe.lang.Closure(this, "GetMin", 1471594172);
				}
				
				
				case 1471592398:
				{
					return new global::haxe.lang.Closure(this, "GetMax", 1471592398);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		} }
		
		
		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties) { unchecked {
			switch (hash) {
				case 198567605:
				{
					return this.probability;
				}
				
				
				case 5645366:
				{
					return ((double)(this.qty));
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
		} }
		
		
		public override void __hx_getFields(global::haxe.root.Array baseArr) { unchecked {
			baseArr.push("highlight");
			baseArr.push("probability");
			baseArr.push("force_qty");
			baseArr.push("qty");
			baseArr.push("category");
			{
				base.__hx_getFields(baseArr);
			}
		} }
		
		
		/// <summary>
		/// Uniform integer in [GetMin, GetMax]: random(max + 1 - min) gives 0 to max - min, and min
		/// is then added. Example: "2-5" gives random(4), so 0 to 3, plus 2, so 2 to 5; "3" gives
		/// random(1) = 0, plus 3.
		/// </summary>
		public virtual int GetFinalQuantity() {
			unchecked {
				return ((int)((global::haxe.root.Std.random(((int)(((int)((((int)(((int)(this.GetMax() + 1))) - ((int)(this.GetMin()))))))))) + this.GetMin())));
			}
		}
		
		
		public virtual int GetMin() {
			unchecked {
				// Without a hyphen, the whole text is the single bound used for both min and max.
				if ((global::haxe.lang.StringExt.indexOf(this.force_qty, "-", null) == -1)) {
					return global::haxe.lang.Runtime.toInt(global::haxe.root.Std.parseInt(this.force_qty));
				}
				// With a hyphen, the text before the first hyphen is the lower bound.
				global::haxe.root.Array ar = global::haxe.lang.StringExt.split(this.force_qty, "-");
				return global::haxe.lang.Runtime.toInt(global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(ar.__get(0))));
			}
		}
		
		
		public virtual int GetMax() {
			unchecked {
				if ((global::haxe.lang.StringExt.indexOf(this.force_qty, "-", null) == -1)) {
					return global::haxe.lang.Runtime.toInt(global::haxe.root.Std.parseInt(this.force_qty));
				}
				global::haxe.root.Array ar = global::haxe.lang.StringExt.split(this.force_qty, "-");
				// The text between the first and second hyphen is the upper bound; anything after
				// a second hyphen is ignored.
				return global::haxe.lang.Runtime.toInt(global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(ar.__get(1))));
			}
		}
		
		
		/// <summary>
		/// Dynamic calls to the three range methods take no arguments.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) { unchecked {
			switch (hash) {
				case 99045067:
				{
					return this.GetFinalQuantity();
				}
				
				
				case 1471594172:
				{
					return this.GetMin();
				}
				
				
				case 1471592398:
				{
					return this.GetMax();
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
		} }
		
		
	}
}
