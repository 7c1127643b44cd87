/*
 * Holds one prize option of a category, read from a definition object: its type and its json text.
 */
using System;
using haxe.lang;
using haxe.root;

namespace zaltanix.gacha {
	public class PrizeCategory : haxe.lang.HxObject {
		public PrizeCategory(haxe.lang.EmptyObject empty) { }
		public PrizeCategory(object definition) { unchecked { global::zaltanix.gacha.PrizeCategory.__hx_ctor_zaltanix_gacha_PrizeCategory(this, definition); } }
		public static void __hx_ctor_zaltanix_gacha_PrizeCategory(global::zaltanix.gacha.PrizeCategory __hx_this, object definition) {
			unchecked {
				__hx_this.type = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(definition, "type", 1292432058, false));
				// json is optional and becomes an empty string when absent, so PrizeResult can
				// call StartsWith on it.
				if (global::haxe.root.Reflect.hasField(definition, "json")) {
					__hx_this.json = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(definition, "json", 1181237800, false));
				} else {
					__hx_this.json = "";
				}
			}
		}
		
		public string type;
		public string json;
		/// <summary>
		/// Dynamic writes to type and json by field-name hash, converting values to strings; other
		/// hashes go to the base class.
		/// </summary>
		public override object __hx_setField(string field, int hash, object @value, bool handleProperties) { unchecked {
			switch (hash) {
				case 1292432058:
				{
					this.type = global::haxe.lang.Runtime.toString(@value);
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
				
				
				case 1181237800:
				{
					return this.json;
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		} }
		
		
		/// <summary>
		/// Lists this class's field names for reflection, then appends the base class's names.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array baseArr) { unchecked {
			baseArr.push("json");
			baseArr.push("type");
			{
				base.__hx_getFields(baseArr);
			}
		} }
		
		
	}
}
