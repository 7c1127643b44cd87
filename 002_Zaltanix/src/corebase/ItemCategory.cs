/*
 * Named item categories built on EnumBaseType. Templates list them by name, and Inventory uses
 * them to decide which items a slot accepts.
 */
using Zaltanix.Lang;

namespace zaltanix.corebase
{
	public class ItemCategory : EnumBaseType
	{
		public static readonly ItemCategory NONE = new ItemCategory( "NONE" );

		public static readonly ItemCategory WEAPON = new ItemCategory( "WEAPON" );
		public static readonly ItemCategory SHIELD = new ItemCategory( "SHIELD" );
		public static readonly ItemCategory HEAD = new ItemCategory( "HEAD" );
		public static readonly ItemCategory CHEST = new ItemCategory( "CHEST" );
		public static readonly ItemCategory FEET = new ItemCategory( "FEET" );

		public static readonly ItemCategory ONE_HAND = new ItemCategory( "ONE_HAND" );
		public static readonly ItemCategory EQUIPPABLE = new ItemCategory( "EQUIPPABLE" );


		public static readonly ItemCategory CONSUMABLE = new ItemCategory( "CONSUMABLE" );

		public static readonly ItemCategory CRAFTING = new ItemCategory( "CRAFTING" );
		public static readonly ItemCategory FRAGMENTS = new ItemCategory( "FRAGMENTS" );
		/// <summary>
		/// Inventory.IsValidSlot treats an ALL slot as accepting any item, whatever its categories.
		/// </summary>
		public static readonly ItemCategory ALL = new ItemCategory( "ALL" );

		public ItemCategory( string name ) : base( name )
		{
		}

		public override EnumBaseType GetDefaultValue()
		{
			// NONE is the value reported as the default for this type.
			return NONE;
		}
	}
}
