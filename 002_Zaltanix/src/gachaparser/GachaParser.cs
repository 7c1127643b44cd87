/*
 * Builds a gacha definition from two Google Sheets read as public JSON list feeds: one sheet of
 * category options and one of chests with their prize slots. ParseExcelToJsonString requests each
 * sheet with its own callback; both callbacks fill the shared all object and set their own flag.
 * The method polls those flags, then prints all as JSON. The result has a categories map, from
 * category name to a list of {type, json} entries, and a gachas map, from roulette name to a list
 * of chests: the same two member names that GachaController.SetDefinition reads.
 */
using System;
using haxe.lang;
using haxe.root;
using haxe.ds;
using haxe.format;

namespace zaltanix.gachaparser {
	public class GachaParser : haxe.lang.HxObject {
		public GachaParser(haxe.lang.EmptyObject empty) { }
		public GachaParser() { unchecked { global::zaltanix.gachaparser.GachaParser.__hx_ctor_zaltanix_gachaparser_GachaParser(this); } }
		public static void __hx_ctor_zaltanix_gachaparser_GachaParser(global::zaltanix.gachaparser.GachaParser __hx_this) {
			unchecked {
			}
		}
		
		
		/// <summary>
		/// Delegates with both sheet numbers null, so the defaults apply: 1 for prizes and 2 for
		/// categories.
		/// </summary>
		public static string ParseExcelGachasStd(string spreadsheetID, int firstPage) {
			unchecked {
				return global::zaltanix.gachaparser.GachaParser.ParseExcelToJsonString(spreadsheetID, null, null);
			}
		}
		
		
		/// <summary>
		/// prizesSheetID and categorySheetID are sheet numbers within the spreadsheet; null selects
		/// 1 for prizes and 2 for categories.
		/// </summary>
		public static string ParseExcelToJsonString(string spreadsheetID, object prizesSheetID, object categorySheetID) {
			unchecked {
				object cSheetID = ((categorySheetID == null) ? ((object)(2)) : categorySheetID);
				object prSheetID = ((prizesSheetID == null) ? ((object)(1)) : prizesSheetID);
				// One-element arrays let each callback set a flag that this method still sees
				// after the callback returns.
				bool[] bCategories = new bool[]{false};
				bool[] bPrizes = new bool[]{false};
				object all = null;
				{
					global::haxe.ds.StringMap categoriesMap = new global::haxe.ds.StringMap();
					global::haxe.ds.StringMap gachasMap = new global::haxe.ds.StringMap();
					// Both maps start empty and are filled only by the callbacks; this method
					// reads all only after the wait loop.
					all = new global::haxe.lang.DynamicObject(new int[]{16751324, 1247792625}, new object[]{categoriesMap, gachasMap}, new int[]{}, new double[]{});
				}
				string httpString = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("http://spreadsheets.google.com/feeds/list/", spreadsheetID), "/"), global::haxe.lang.Runtime.toString(cSheetID)), "/public/values?alt=json");
				global::haxe.Http http = new global::haxe.Http(httpString);
				http.onData = new global::zaltanix.gachaparser.GachaParser_ParseExcelToJsonString_63__Fun(bCategories, all);
				// A GET request to the category sheet's feed; the reply goes to the callback that
				// fills categories.
				http.request(false);
				string httpString1 = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("http://spreadsheets.google.com/feeds/list/", spreadsheetID), "/"), global::haxe.lang.Runtime.toString(prSheetID)), "/public/values?alt=json");
				global::haxe.Http http1 = new global::haxe.Http(httpString1);
				http1.onData = new global::zaltanix.gachaparser.GachaParser_ParseExcelToJsonString_106__Fun(bPrizes, all);
				http1.request(false);
				// Polls every 100 ms and leaves as soon as either callback has set its flag.
				while ((!(bCategories[0]) && !(bPrizes[0]))) {
					global::System.Threading.Thread.Sleep(100);
				}
				string jsonstring = global::haxe.format.JsonPrinter.print(all, null, null);
				return jsonstring;
			}
		}
		
		
	}
}


namespace zaltanix.gachaparser {
	/// <summary>
	/// Category sheet callback: each row becomes one {type, json} entry, appended under the row's
	/// category column value.
	/// </summary>
	public class GachaParser_ParseExcelToJsonString_63__Fun : haxe.lang.Function {
		public GachaParser_ParseExcelToJsonString_63__Fun(bool[] bCategories, object all) : base(1, 0) {
			this.bCategories = bCategories;
			this.all = all;
		}
		
		public bool[] bCategories;
		public object all;
		public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) { unchecked {
			// The response normally arrives as a string; a numeric argument is turned into text
			// instead.
			string result = ((__fn_dyn1 == global::haxe.lang.Runtime.undefined) ? (global::haxe.lang.Runtime.toString(((object)(__fn_float1)))) : (global::haxe.lang.Runtime.toString(__fn_dyn1)));
			// Every $ in the text, in keys and values alike, becomes _ before parsing. The keys
			// read below (gsx_..., _t) are the names after this replacement.
			result = global::haxe.root.StringTools.replace(result, "$", "_");
			object data = new global::haxe.format.JsonParser(result).parseRec();
			{
				int entryIndex = 0;
				// Rows are in feed.entry, and each column's value sits in that column's _t member.
				global::haxe.root.Array entries = ((global::haxe.root.Array)(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(data, "feed", 1136181086, true), "entry", 1887860850, true)));
				while ((entryIndex < entries.length)) {
					object entry = entries.__get(entryIndex);
					entryIndex = entryIndex + 1;
					object cat = new global::haxe.lang.DynamicObject(new int[]{1181237800, 1292432058}, new object[]{"", ""}, new int[]{}, new double[]{});
					string categoryName = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(entry, "gsx_category", 1876532241, true), "_t", 21301, true));
					global::haxe.lang.Runtime.setField(cat, "type", 1292432058, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(entry, "gsx_type", 744332877, true), "_t", 21301, true)));
					global::haxe.lang.Runtime.setField(cat, "json", 1181237800, global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(entry, "gsx_json", 633138619, true), "_t", 21301, true)));
					// The first row for a category name creates its list; later rows append, so
					// entries keep sheet order within each category.
					if ((((global::haxe.ds.StringMap)(global::haxe.lang.Runtime.getField(this.all, "categories", 16751324, true))).@get(categoryName) == null)) {
						global::haxe.root.Array default1 = new global::haxe.root.Array(new object[]{});
						((global::haxe.ds.StringMap)(global::haxe.lang.Runtime.getField(this.all, "categories", 16751324, true))).@set(categoryName, default1);
					}
					((global::haxe.root.Array)(((global::haxe.ds.StringMap)(global::haxe.lang.Runtime.getField(this.all, "categories", 16751324, true))).@get(categoryName))).push(cat);
				}
			}
			// Set only after every row has been stored.
			this.bCategories[0] = true;
			return null;
		} }
		
		
	}
}


namespace zaltanix.gachaparser {
	/// <summary>
	/// Prize sheet callback: each row becomes one chest, appended under its roulette name in
	/// all.gachas.
	/// </summary>
	public class GachaParser_ParseExcelToJsonString_106__Fun : haxe.lang.Function {
		public GachaParser_ParseExcelToJsonString_106__Fun(bool[] bPrizes, object all) : base(1, 0) {
			this.bPrizes = bPrizes;
			this.all = all;
		}
		
		public bool[] bPrizes;
		public object all;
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
					// A chest starts with an empty id, empty prizes and force_total_columns lists,
					// and weight and force_total at 0 before the row's values are filled in.
					object chest = new global::haxe.lang.DynamicObject(new int[]{23515, 829087137, 1668924814}, new object[]{"", new global::haxe.root.Array(new object[]{}), new global::haxe.root.Array(new object[]{})}, new int[]{27685240, 1056771888}, new double[]{0, 0});
					string name = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(entry, "gsx_name", 676601310, true), "_t", 21301, true));
					global::haxe.lang.Runtime.setField(chest, "id", 23515, name);
					// weight and force_total are parsed as integers and stored as numbers.
					global::haxe.lang.Runtime.setField_f(chest, "weight", 27685240, global::haxe.lang.Runtime.toDouble(global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(entry, "gsx_weight", 1613457355, true), "_t", 21301, true)))));
					global::haxe.lang.Runtime.setField_f(chest, "force_total", 1056771888, global::haxe.lang.Runtime.toDouble(global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(entry, "gsx_forcetotal", 1699998156, true), "_t", 21301, true)))));
					object force_total_columns = global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(entry, "gsx_forcetotalcolumns", 746050705, true), "_t", 21301, true);
					// The forcetotalcolumns text is split on commas, and each part is parsed as an
					// integer column number. Example: "1,3" gives [1, 3].
					global::haxe.root.Array columnStrings = ((global::haxe.root.Array)(global::haxe.lang.Runtime.callField(force_total_columns, "split", 24046298, new global::haxe.root.Array(new object[]{","}))));
					{
						int columnIndex = 0;
						while ((columnIndex < columnStrings.length)) {
							string columnString = global::haxe.lang.Runtime.toString(columnStrings.__get(columnIndex));
							columnIndex = columnIndex + 1;
							((global::haxe.root.Array)(global::haxe.lang.Runtime.getField(chest, "force_total_columns", 1668924814, true))).push(global::haxe.root.Std.parseInt(columnString));
						}
					}
					string rouletteName = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.lang.Runtime.getField(entry, "gsx_roulettename", 1998985170, true), "_t", 21301, true));
					// Prize slot columns are numbered from 1 (prize1, qty1, forceqty1, and so on).
					// Reading stops at the first number that has no prize column or whose category
					// text is empty. Example: prize1 = coins and prize2 = empty add one slot.
					int num = ((int)(1));
					string prizeField = global::haxe.lang.Runtime.concat("gsx_prize", global::haxe.lang.Runtime.toString(((object)(num))));
					while (global::haxe.root.Reflect.hasField(entry, prizeField)) {
						object prize = new global::haxe.lang.DynamicObject(new int[]{762063614, 1502407842, 1638619332}, new object[]{"", "", false}, new int[]{5645366, 198567605}, new double[]{0, 1});
						string category = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.@field(entry, prizeField), "_t", 21301, true));
						if (string.Equals(category, "empty")) {
							break;
						}
						global::haxe.lang.Runtime.setField(prize, "category", 762063614, category);
						global::haxe.lang.Runtime.setField_f(prize, "qty", 5645366, global::haxe.lang.Runtime.toDouble(global::haxe.root.Std.parseInt(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.@field(entry, global::haxe.lang.Runtime.concat("gsx_qty", global::haxe.lang.Runtime.toString(((object)(num))))), "_t", 21301, true)))));
						global::haxe.lang.Runtime.setField(prize, "force_qty", 1502407842, global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.@field(entry, global::haxe.lang.Runtime.concat("gsx_forceqty", global::haxe.lang.Runtime.toString(((object)(num))))), "_t", 21301, true));
						// probability is optional per slot; without its column the slot keeps
						// probability 1.
						if (global::haxe.root.Reflect.hasField(entry, global::haxe.lang.Runtime.concat("gsx_probability", global::haxe.lang.Runtime.toString(((object)(num)))))) {
							global::haxe.lang.Runtime.setField_f(prize, "probability", 198567605, global::haxe.root.Std.parseFloat(global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.@field(entry, global::haxe.lang.Runtime.concat("gsx_probability", global::haxe.lang.Runtime.toString(((object)(num))))), "_t", 21301, true))));
						} else {
							global::haxe.lang.Runtime.setField_f(prize, "probability", 198567605, ((double)(1)));
						}
						string highlight = global::haxe.lang.Runtime.toString(global::haxe.lang.Runtime.getField(global::haxe.root.Reflect.@field(entry, global::haxe.lang.Runtime.concat("gsx_hightlight", global::haxe.lang.Runtime.toString(((object)(num))))), "_t", 21301, true));
						// Only the exact text Yes highlights the slot; any other text, including
						// yes, gives false.
						if (string.Equals(highlight, "Yes")) {
							global::haxe.lang.Runtime.setField(prize, "hightlight", 1638619332, true);
						} else {
							global::haxe.lang.Runtime.setField(prize, "hightlight", 1638619332, false);
						}
						((global::haxe.root.Array)(global::haxe.lang.Runtime.getField(chest, "prizes", 829087137, true))).push(prize);
						num = (int)((num + 1));
						prizeField = global::haxe.lang.Runtime.concat("gsx_prize", global::haxe.lang.Runtime.toString(((object)(num))));
					}
					// Rows with the same roulette name are collected into one list, in sheet
					// order.
					if ((((global::haxe.ds.StringMap)(global::haxe.lang.Runtime.getField(this.all, "gachas", 1247792625, true))).@get(rouletteName) == null)) {
						global::haxe.root.Array default1 = new global::haxe.root.Array(new object[]{});
						((global::haxe.ds.StringMap)(global::haxe.lang.Runtime.getField(this.all, "gachas", 1247792625, true))).@set(rouletteName, default1);
					}
					((global::haxe.root.Array)(((global::haxe.ds.StringMap)(global::haxe.lang.Runtime.getField(this.all, "gachas", 1247792625, true))).@get(rouletteName))).push(chest);
				}
			}
			// Set only after the chest lists are complete.
			this.bPrizes[0] = true;
			return null;
		} }
		
		
	}
}
