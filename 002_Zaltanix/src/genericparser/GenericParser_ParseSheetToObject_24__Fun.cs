using haxe.lang;
using haxe.root;
using haxe.ds;
using haxe.format;

namespace zaltanix.genericparser {
	public class GenericParser_ParseSheetToObject_24__Fun : haxe.lang.Function {
		public GenericParser_ParseSheetToObject_24__Fun(bool[] b, global::haxe.ds.StringMap items) : base(1, 0) {
			this.b = b;
			this.items = items;
		}
		
		public bool[] b;
		public global::haxe.ds.StringMap items;
		public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) { unchecked {
			string result = ((__fn_dyn1 == global::haxe.lang.Runtime.undefined) ? (global::haxe.lang.Runtime.toString(((object)(__fn_float1)))) : (global::haxe.lang.Runtime.toString(__fn_dyn1)));
			result = global::haxe.root.StringTools.replace(result, "$", "_");
			object data = new global::haxe.format.JsonParser(result).parseRec();
			{
				int entryIndex = 0;
				global::haxe.root.Array entries = ((global::haxe.root.Array)(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(data, "feed", 1136181086, true), "entry", 1887860850, true)));
				while ((entryIndex < entries.length)) {
					object entry = entries.__get(entryIndex);
					entryIndex = entryIndex + 1;
					object item = new global::haxe.lang.DynamicObject(new int[]{}, new object[]{}, new int[]{}, new double[]{});
					global::haxe.root.Array fieldNames = global::haxe.root.Reflect.fields(entry);
					int fieldIndex = 0;
					while ((fieldIndex < fieldNames.length)) {
						string fieldName = global::haxe.lang.Runtime.toString(fieldNames.__get(fieldIndex));
						fieldIndex = fieldIndex + 1;
						if ((global::haxe.lang.StringExt.indexOf(fieldName, "gsx_", null) == 0)) {
							global::haxe.root.Reflect.setField(item, global::haxe.lang.StringExt.substr(fieldName, 4, null), global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.@field(entry, fieldName), "_t", 21301, true));
						}
					}
					string key = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(entry, "title", 272307608, true), "_t", 21301, true));
					this.items.@set(key, item);
				}
			}
			this.b[0] = true;
			return null;
		} }
		
		
	}
}
