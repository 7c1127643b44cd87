/*
 * Fetches one numbered sheet of a Google spreadsheet as its public JSON list feed and blocks until
 * the request is answered. ParseSheetToObject returns the map that the data callback was given,
 * and ParseSheetToString prints that map as JSON.
 */
using haxe.lang;
using haxe.root;
using haxe.ds;
using haxe.format;

namespace zaltanix.genericparser {
	public class GenericParser : haxe.lang.HxObject {
		public GenericParser(haxe.lang.EmptyObject empty) { }
		public GenericParser() { unchecked { global::zaltanix.genericparser.GenericParser.__hx_ctor_zaltanix_genericparser_GenericParser(this); } }
		public static void __hx_ctor_zaltanix_genericparser_GenericParser(global::zaltanix.genericparser.GenericParser __hx_this) {
			unchecked {
			}
		}
		
		
		public static global::haxe.ds.StringMap ParseSheetToObject(string spreadsheetID, int sheetNumber) {
			unchecked {
				global::haxe.ds.StringMap items = new global::haxe.ds.StringMap();
				string httpString = global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat(global::haxe.lang.Runtime.concat("http://spreadsheets.google.com/feeds/list/", spreadsheetID), "/"), global::haxe.lang.Runtime.toString(((object)(sheetNumber)))), "/public/values?alt=json");
				// A single flag shared by both callbacks; because the error callback sets it too,
				// a failed request still ends the wait.
				bool[] b = new bool[]{false};
				global::haxe.Http http = new global::haxe.Http(httpString);
				http.onData = new global::zaltanix.genericparser.GenericParser_ParseSheetToObject_24__Fun(b, items);
				http.onError = new global::zaltanix.genericparser.GenericParser.ParseSheetToObject_OnError(b);
				http.request(false);
				// Polls every 100 ms until either callback has set the flag; the map is returned
				// as it stands at that point.
				while ((!(b[0]))) {
					global::System.Threading.Thread.Sleep(100);
				}
				return items;
			}
		}
		
		
		public static string ParseSheetToString(string spreadsheetID, int sheetNumber) {
			unchecked {
				string jsonstring = global::haxe.format.JsonPrinter.print(global::zaltanix.genericparser.GenericParser.ParseSheetToObject(spreadsheetID, sheetNumber), null, null);
				return jsonstring;
			}
		}
		
		
		/// <summary>
		/// Only marks the request as finished, which lets the wait loop in ParseSheetToObject
		/// return.
		/// </summary>
		private class ParseSheetToObject_OnError : global::haxe.lang.Function {
			public ParseSheetToObject_OnError(bool[] b) : base(1, 0) { this.b = b; }
			public override object __hx_invoke1_o(double __fn_float1, object __fn_dyn1) {
				unchecked {
					this.b[0] = true;
					return null;
				}
			}
			public bool[] b;
		}
		
		
	}
}
