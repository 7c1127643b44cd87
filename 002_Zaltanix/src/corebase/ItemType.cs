/*
 * Named item types on EnumBaseType, with NONE as the default.
 */
using Zaltanix.Lang;

namespace zaltanix.corebase
{
	public class ItemType : EnumBaseType
	{
		public static readonly ItemType NONE = new ItemType( "NONE" );

		public static readonly ItemType ITEM = new ItemType( "ITEM" );
		public static readonly ItemType CRAFTING = new ItemType( "CRAFTING" );
		public static readonly ItemType PETFRAGMENT = new ItemType( "PETFRAGMENT" );

		public static readonly ItemType SLOTITEM = new ItemType( "SLOTITEM" );

		public static readonly ItemCategory CHEST = new ItemCategory( "CHEST" );

		public ItemType( string name ) : base( name )
		{
		}

		public override EnumBaseType GetDefaultValue()
		{
			return NONE;
		}
	}
}
