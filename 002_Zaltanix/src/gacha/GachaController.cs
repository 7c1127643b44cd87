/*
 * Loads a gacha definition from JSON and draws prizes from it. SetDefinition must run first: it
 * fills the categories map (name to Category) and the gachas map (name to a list of Chest), which
 * the other methods only read. Launch picks one chest by weight through GetRandomChest and rolls
 * each of that chest's prize slots into PrizeResult objects. It can then shift their values so
 * that chosen columns add up to the chest's forced total, and it returns the results as a JSON
 * array. The __hx_ overrides give dynamic, hash-keyed access to the three fields and the four
 * methods.
 */
using System;
using haxe.lang;
using haxe.root;
using haxe.ds;
using haxe.format;

namespace zaltanix.gacha {
	public class GachaController : haxe.lang.HxObject {
		/// <summary>
		/// Leaves every field unset; the maps are created only by the parameterless constructor.
		/// </summary>
		public GachaController(haxe.lang.EmptyObject empty) { }
		public GachaController() { unchecked { global::zaltanix.gacha.GachaController.__hx_ctor_zaltanix_gacha_GachaController(this); } }
		public static void __hx_ctor_zaltanix_gacha_GachaController(global::zaltanix.gacha.GachaController __hx_this) {
			// Both maps exist before any definition is loaded, so SetDefinition adds into them
			// directly. They are never cleared: a second SetDefinition overwrites matching names
			// but keeps names that only the earlier definition had.
			__hx_this.gachas = new global::haxe.ds.StringMap();
			__hx_this.categories = new global::haxe.ds.StringMap();
		}
		/// <summary>
		/// Parsed JSON from the last SetDefinition call; its categories and gachas members are read
		/// again by key while the maps are built.
		/// </summary>
		public object definition;
		/// <summary>
		/// Category name to Category; PrizeResult creation looks up each slot's category here by
		/// PrizeChest.category.
		/// </summary>
		public global::haxe.ds.StringMap categories;
		/// <summary>
		/// Gacha name to a list of Chest objects, kept in the order they appear in the definition.
		/// </summary>
		public global::haxe.ds.StringMap gachas;
		/// <summary>
		/// Expects a JSON object with a categories member, whose values are arrays each turned into
		/// one Category, and a gachas member, whose values are arrays of chest definitions each
		/// turned into one Chest. Launch can only resolve categories loaded here.
		/// </summary>
		public virtual void SetDefinition(string json) {
			unchecked {
				this.definition = new global::haxe.format.JsonParser(json).parseRec();
				{
					int categoryIndex = 0;
					global::haxe.root.Array categoryKeys = global::haxe.root.Reflect.fields(global::haxe.lang.Runtime.getField(this.definition, "categories", 16751324, true));
					while ((categoryIndex < categoryKeys.length)) {
						string key = global::haxe.lang.Runtime.toString(categoryKeys.__get(categoryIndex));
						categoryIndex = categoryIndex + 1;
						global::zaltanix.gacha.Category entry = new global::zaltanix.gacha.Category(((global::haxe.root.Array)(global::haxe.root.Reflect.@field(global::haxe.lang.Runtime.getField(this.definition, "categories", 16751324, true), key))));
						this.categories.@set(key, entry);
					}
				}
				{
					int gachaIndex = 0;
					global::haxe.root.Array gachaKeys = global::haxe.root.Reflect.fields(global::haxe.lang.Runtime.getField(this.definition, "gachas", 1247792625, true));
					while ((gachaIndex < gachaKeys.length)) {
						string key = global::haxe.lang.Runtime.toString(gachaKeys.__get(gachaIndex));
						gachaIndex = gachaIndex + 1;
						// A fresh list replaces any earlier list under the same name, so chests
						// for one gacha do not pile up across calls.
						this.gachas.@set(key, new global::haxe.root.Array());
						global::haxe.root.Array arr = ((global::haxe.root.Array)(global::haxe.root.Reflect.@field(global::haxe.lang.Runtime.getField(this.definition, "gachas", 1247792625, true), key)));
						{
							int chestIndex = 0;
							while ((chestIndex < arr.length)) {
								object chestDefinition = arr.__get(chestIndex);
								chestIndex = chestIndex + 1;
								((global::haxe.root.Array)(this.gachas.@get(key))).insert(((global::haxe.root.Array)(this.gachas.@get(key))).length, new global::zaltanix.gacha.Chest(chestDefinition));
							}
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Weighted pick: sums every chest's weight, draws selected in [0, total), then walks the
		/// running sums and returns the first chest whose sum exceeds selected. Example: weights 1
		/// and 3 give total 4; selected 0 returns the first chest, and 1 to 3 return the second.
		/// The name must exist in gachas; Launch checks this before calling.
		/// </summary>
		public virtual global::zaltanix.gacha.Chest GetRandomChest(string gachaName) {
			unchecked {
				int total = 0;
				{
					int index = 0;
					global::haxe.root.Array chests = ((global::haxe.root.Array)(this.gachas.@get(gachaName)));
					while ((index < chests.length)) {
						global::zaltanix.gacha.Chest c = ((global::zaltanix.gacha.Chest)(chests.__get(index)));
						index = index + 1;
						total = total + c.weight;
					}
				}
				int selected = global::haxe.root.Std.random(((int)(total)));
				int weight = 0;
				{
					int index = 0;
					global::haxe.root.Array chests = ((global::haxe.root.Array)(this.gachas.@get(gachaName)));
					while ((index < chests.length)) {
						global::zaltanix.gacha.Chest c = ((global::zaltanix.gacha.Chest)(chests.__get(index)));
						index = index + 1;
						weight = weight + c.weight;
						if ((weight > selected)) {
							return c;
						}
					}
				}
				// Reached when no running sum exceeds selected, for example when every weight is
				// zero.
				return null;
			}
		}
		
		
		/// <summary>
		/// Returns the JSON array of PrizeResult objects for one launch of the named gacha, or null
		/// when the name is unknown. Each prize slot of the chosen chest becomes a numbered column
		/// in matrix, starting at 1, which the forced-total step uses later; results keeps every
		/// draw in order.
		/// </summary>
		public virtual string Launch(string gachaName) {
			unchecked {
				global::haxe.root.Array results = new global::haxe.root.Array();
				global::haxe.ds.IntMap matrix = new global::haxe.ds.IntMap();
				if (this.gachas.exists(gachaName)) {
					global::zaltanix.gacha.Chest chest = this.GetRandomChest(gachaName);
					// Placeholder with value 0; the retry loop always replaces it before it is
					// used, because retryCount starts above zero.
					global::zaltanix.gacha.PrizeResult lastResult = new global::zaltanix.gacha.PrizeResult(null, null);
					int totalValue = ((int)(0));
					int column = ((int)(0));
					totalValue = ((int)(0));
					column = ((int)(1));
					{
						int prizeIndex = 0;
						global::haxe.root.Array prizes = chest.prizes;
						while ((prizeIndex < prizes.length)) {
							global::zaltanix.gacha.PrizeChest prize = ((global::zaltanix.gacha.PrizeChest)(prizes.__get(prizeIndex)));
							prizeIndex = prizeIndex + 1;
							bool found = false;
							int retryCount = ((int)(0));
							// Every slot gets a column, even one that draws nothing, so column
							// numbers stay aligned with slot order.
							matrix.@set(column, new global::haxe.root.Array());
							int remainingQty = ((int)(prize.qty));
							// Up to qty draws. The probability check is repeated before each draw,
							// and the first failure ends the slot. random(10000) yields 0 to 9999,
							// so probability 1 always passes, and 0.25 passes about one time in
							// four.
							while (((remainingQty > 0) && (((double)(global::haxe.root.Std.random(10000))) < (prize.probability * 10000)))) {
								found = false;
								retryCount = (int)(15);
								// Retries up to 15 times to get a type and json pair not yet in
								// results. A unique draw goes to the front of this slot's column.
								// If all 15 are duplicates, the last one still goes into results
								// and totalValue, but not into the column.
								while (((!(found) && ((retryCount > 0))))) {
									lastResult = new global::zaltanix.gacha.PrizeResult(prize, ((global::zaltanix.gacha.Category)(this.categories.@get(prize.category))));
									found = true;
									{
										int resultIndex = 0;
										while ((resultIndex < results.length)) {
											global::zaltanix.gacha.PrizeResult res = ((global::zaltanix.gacha.PrizeResult)(results.__get(resultIndex)));
											resultIndex = resultIndex + 1;
											if ((string.Equals(res.type, lastResult.type) && string.Equals(res.json, lastResult.json))) {
												found = false;
											}
										}
									}
									if (found) {
										((global::haxe.root.Array)(matrix.@get(column))).insert(0, lastResult);
									}
									retryCount = (int)(((int)(retryCount - 1)));
								}
								totalValue = (int)(((int)(totalValue + lastResult.value)));
								results.insert((results.length), lastResult);
								remainingQty = (int)(((int)(remainingQty - 1)));
							}
							column = (int)(((int)(column + 1)));
						}
					}
					// When the chest forces a total, only the columns listed in force_qty_columns
					// count: their values are summed, and the gap to force_total is spread over
					// their cells.
					if ((chest.force_total > 0)) {
						totalValue = (int)(0);
						{
							int columnIndex = 0;
							global::haxe.root.Array forcedColumns = chest.force_qty_columns;
							while ((columnIndex < forcedColumns.length)) {
								int num = global::haxe.lang.Runtime.toInt(forcedColumns.__get(columnIndex));
								columnIndex = columnIndex + 1;
								{
									int cellIndex = 0;
									global::haxe.root.Array cells = ((global::haxe.root.Array)(matrix.@get(num)));
									while ((cellIndex < cells.length)) {
										global::zaltanix.gacha.PrizeResult currentPrize = ((global::zaltanix.gacha.PrizeResult)(cells.__get(cellIndex)));
										cellIndex = cellIndex + 1;
										totalValue = (int)(((int)(totalValue + currentPrize.value)));
									}
								}
							}
						}
						// diff is spread cell by cell: each cell moves only as far as its own min
						// or max allows, and the loops stop once diff reaches 0. Example:
						// force_total 10, one listed column with values 3 (max 5) and 4 (max 6);
						// diff 3 raises the first to 5 (diff 1), then the second to 5 (diff 0).
						// The cells are the same objects held in results, so the returned JSON
						// shows the new values.
						if ((totalValue != chest.force_total)) {
							int diff = ((int)(((int)(chest.force_total - totalValue))));
							{
								int columnIndex = 0;
								global::haxe.root.Array forcedColumns = chest.force_qty_columns;
								while ((columnIndex < forcedColumns.length)) {
									int num1 = global::haxe.lang.Runtime.toInt(forcedColumns.__get(columnIndex));
									columnIndex = columnIndex + 1;
									{
										int cellIndex = 0;
										global::haxe.root.Array cells = ((global::haxe.root.Array)(matrix.@get(num1)));
										while ((cellIndex < cells.length)) {
											global::zaltanix.gacha.PrizeResult currentPrize = ((global::zaltanix.gacha.PrizeResult)(cells.__get(cellIndex)));
											cellIndex = cellIndex + 1;
											int currentValue = 0;
											int change = 0;
											currentValue = currentPrize.value;
											if ((diff < 0)) {
												currentValue = currentValue + diff;
												if ((currentValue < currentPrize.min)) {
													currentValue = currentPrize.min;
												}
												change = currentPrize.value - currentValue;
												diff = diff + change;
											} else {
												currentValue = currentValue + diff;
												if ((currentValue > currentPrize.max)) {
													currentValue = currentPrize.max;
												}
												change = currentValue - currentPrize.value;
												diff = diff - change;
											}
											currentPrize.value = currentValue;
											if ((diff == 0)) {
												break;
											}
										}
									}
									if ((diff == 0)) {
										break;
									}
								}
							}
						}
					}
					// Each PrizeResult is printed with its fields: type, value, highlight, json,
					// min and max.
					return global::haxe.format.JsonPrinter.print(results, null, null);
				}
				return null;
			}
		}
		
		
		/// <summary>
		/// Hands the given json text to RemoveJsonFromPrizes on every Category in the map.
		/// </summary>
		public virtual void RemoveJsonFromCategoriesPrizes(string json) {
			unchecked {
				object iterator = new global::haxe.ds._StringMap.StringMapValueIterator(this.categories);
				while (global::haxe.lang.Runtime.toBool(global::haxe.lang.Runtime.callField(iterator, "hasNext", 407283053, ((global::haxe.root.Array)(null))))) {
					global::zaltanix.gacha.Category category = ((global::zaltanix.gacha.Category)(global::haxe.lang.Runtime.callField(iterator, "next", 1224901875, ((global::haxe.root.Array)(null)))));
					category.RemoveJsonFromPrizes(json);
				}
			}
		}
		
		
		/// <summary>
		/// Dynamic numeric field write by name hash; unknown hashes go to the base class.
		/// </summary>
		public override double __hx_setField_f(string field, int hash, double @value, bool handleProperties) { unchecked {
			switch (hash) {
				case 1812845971:
				{
					this.definition = @value;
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
				case 1247792625:
				{
					this.gachas = ((global::haxe.ds.StringMap)(@value));
					return @value;
				}
				
				
				case 16751324:
				{
					this.categories = ((global::haxe.ds.StringMap)(@value));
					return @value;
				}
				
				
				case 1812845971:
				{
					this.definition = ((object)(@value));
					return @value;
				}
				
				
				default:
				{
					return base.__hx_setField(field, hash, @value, handleProperties);
				}
				
			}
		} }
		
		
		/// <summary>
		/// Fields are returned by hash, and method names resolve to closures bound to this instance
		/// so they can be called dynamically.
		/// </summary>
		public override object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties) { unchecked {
			switch (hash) {
				case 1812845971:
				{
					return this.definition;
				}
				
				
				case 16751324:
				{
					return this.categories;
				}
				
				
				case 1247792625:
				{
					return this.gachas;
				}
				
				
				case 590985715:
				{
					return new global::haxe.lang.Closure(this, "RemoveJsonFromCategoriesPrizes", 590985715);
				}
				
				
				case 178746963:
				{
					return new global::haxe.lang.Closure(this, "Launch", 178746963);
				}
				
				
				case 1648341224:
				{
					return new global::haxe.lang.Closure(this, "GetRandomChest", 1648341224);
				}
				
				
				case 1433822133:
				{
					return new global::haxe.lang.Closure(this, "SetDefinition", 1433822133);
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
		} }
		
		
		public override double __hx_getField_f(string field, int hash, bool throwErrors, bool handleProperties) { unchecked {
			switch (hash) {
				case 1812845971:
				{
					return global::haxe.lang.Runtime.toDouble(this.definition);
				}
				
				
				default:
				{
					return base.__hx_getField_f(field, hash, throwErrors, handleProperties);
				}
				
			}
		} }
		
		
		/// <summary>
		/// Dynamic call by method hash, with dynargs[0] passed as a string. SetDefinition and
		/// RemoveJsonFromCategoriesPrizes return nothing, so those cases yield null.
		/// </summary>
		public override object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs) { unchecked {
			switch (hash) {
				case 1433822133:
				{
					this.SetDefinition(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
					break;
				}
				
				
				case 1648341224:
				{
					return this.GetRandomChest(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 178746963:
				{
					return this.Launch(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
				}
				
				
				case 590985715:
				{
					this.RemoveJsonFromCategoriesPrizes(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
					break;
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			return null;
		} }
		
		
		/// <summary>
		/// Adds this class's field names before the base class adds its own.
		/// </summary>
		public override void __hx_getFields(global::haxe.root.Array baseArr) { unchecked {
			baseArr.push("gachas");
			baseArr.push("categories");
			baseArr.push("definition");
			{
				base.__hx_getFields(baseArr);
			}
		} }
		
		
	}
}
