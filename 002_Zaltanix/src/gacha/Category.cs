/*
 * Holds a list of prizes for one gacha category and can draw one of them at random or drop every
 * prize whose json matches a given string. The constructor wraps each raw entry in a
 * PrizeCategory, GetRandomPrize picks uniformly among them, and RemoveJsonFromPrizes rebuilds the
 * list without the matches. The overrides at the end expose the prizes field and the two methods
 * to the Haxe runtime's reflective get, set and invoke calls.
 */
using System;
using haxe.lang;
using haxe.root;
using zaltanix;

namespace zaltanix.gacha
{
	public class Category : haxe.lang.HxObject
	{
		public Category(haxe.lang.EmptyObject empty)
		{
		}
		
		
		/// <summary>
		/// Builds prizes in the same order as the input array, with one PrizeCategory per entry.
		/// </summary>
		public Category(haxe.root.Array prizeArray)
		{
			zaltanix.gacha.Category.__hx_ctor_zaltanix_gacha_Category(this, prizeArray);
		}
		
		
		public static   void __hx_ctor_zaltanix_gacha_Category(zaltanix.gacha.Category __hx_this, haxe.root.Array prizeArray)
		{
			__hx_this.prizes = new haxe.root.Array();
			{
				int _g = 0;
				while (_g < prizeArray.length)
				{
					object prize = ((object) (prizeArray.__get(_g)) );
					++ _g;
					__hx_this.prizes.insert(__hx_this.prizes.length, new zaltanix.gacha.PrizeCategory(prize));
				}
				
			}
			
		}
		
		
		public  haxe.root.Array prizes;
		
		public virtual   zaltanix.gacha.PrizeCategory GetRandomPrize()
		{
			// Std.random(n) returns an integer from 0 to n-1, so with 4 prizes each of the indexes
			// 0 to 3 has equal chance.
			int random = haxe.root.Std.random(this.prizes.length);
			
			return ((zaltanix.gacha.PrizeCategory) (this.prizes.__get(random)) );
		}
		
		
		/// <summary>
		/// Removes every prize whose json equals the argument, duplicates included, and keeps the
		/// others in their original order.
		/// </summary>
		public virtual   void RemoveJsonFromPrizes(string json)
		{
			haxe.root.Array iterable = new haxe.root.Array();
			// Pops from the end of the array, which empties the existing array object itself; a
			// caller still holding the old prizes reference sees an empty array afterwards.
			while (this.prizes.length > 0)
			{
				zaltanix.gacha.PrizeCategory prize = ((zaltanix.gacha.PrizeCategory) (this.prizes.pop()) );
				if (!(string.Equals(prize.json, json)))
				{
					// Inserting at the front undoes the reverse order of pop. For [A, B, C] with B
					// matching, C is kept first, B is skipped and A is put in front, which gives
					// [A, C].
					iterable.insert(0, ((zaltanix.gacha.PrizeCategory) (prize) ));
				}
				
			}
			
			this.prizes = iterable;
		}
		
		
		public override   object __hx_setField(string field, int hash, object value, bool handleProperties)
		{
			switch (hash)
			{
				// This hash is the one that pairs with the prizes name in the reflective calls;
				// assigning through it replaces the whole array without wrapping its entries.
				case 829087137:
				{
					this.prizes = ((haxe.root.Array) (value) );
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
				case 1722316407:
				{
					return new haxe.lang.Closure(this, "RemoveJsonFromPrizes", 1722316407);
				}
				
				
				case 1695837369:
				{
					return new haxe.lang.Closure(this, "GetRandomPrize", 1695837369);
				}
				
				
				case 829087137:
				{
					return this.prizes;
				}
				
				
				default:
				{
					return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
				}
				
			}
			
		}
		
		
		public override   object __hx_invokeField(string field, int hash, haxe.root.Array dynargs)
		{
			switch (hash)
			{
				case 1722316407:
				{
					// The first dynamic argument is converted to a string before the call; since
					// the method returns void, the switch breaks out and the invoke returns null.
					this.RemoveJsonFromPrizes(global::haxe.lang.Runtime.toString(dynargs.__get(0)));
					break;
				}
				
				
				case 1695837369:
				{
					return this.GetRandomPrize();
				}
				
				
				default:
				{
					return base.__hx_invokeField(field, hash, dynargs);
				}
				
			}
			
			return null;
		}
		
		
		/// <summary>
		/// Adds this class's one field name before the base class adds its own.
		/// </summary>
		public override   void __hx_getFields(haxe.root.Array baseArr)
		{
			baseArr.push("prizes");
			{
				base.__hx_getFields(baseArr);
			}
			
		}
		
	}
}
