/*
 * Models an inventory whose per-level capacity, upgrade cost and slot categories come from a
 * static template, while the slot-to-item-id map and current level live in the dynamic data. Item
 * objects are resolved by id through the warehouse, so slots store only ids. Init must run before
 * any other member, since the injected constructor leaves every field unset. Adding an item picks
 * the first slot whose category fits and which is either empty or holds a same-template stackable
 * item with room; stacking raises that item's quantity instead of storing the new id.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.corebase
{
	public class Inventory : IModel
	{
		[Inject]
		public Inventory( ) { }
		public Inventory( InventoryStaticModel template, InventoryDynamicModel data, IWarehouse<Item> itemsWarehouse, IGameDynamicModel gameDynamicModel )
		{
			Init( template, data, itemsWarehouse, gameDynamicModel );
		}

		public InventoryStaticModel Template{ get; protected set; }
		public InventoryDynamicModel Data { get; protected set; }

		public string Id {
			get { return Data.id; }
			set { Data.id = value; }
		}
		public string TemplateId{ get { return Template.id; } }

		public bool IsOwnerAffected{ get { return Template.affect_owner; } }
		/// <summary>
		/// Size and UpgradeCost index the template arrays by Data.level, so the level must stay
		/// within those arrays' bounds.
		/// </summary>
		public int Size { get { return Template.size[Data.level]; } }
		public int UpgradeCost { get { return Template.upgrade_cost[Data.level]; } }
		public int Level { get { return Data.level; } }

		public ItemCategory[] CategoriesAllowed { get; protected set; }

		protected IWarehouse<Item> itemsWarehouse;
		protected IGameDynamicModel gameDynamicModel;

		public virtual void Init( InventoryStaticModel template, InventoryDynamicModel data, IWarehouse<Item> itemsWarehouse, IGameDynamicModel gameDynamicModel )
		{
			this.itemsWarehouse = itemsWarehouse;
			this.gameDynamicModel = gameDynamicModel;
			Template = template;
			Data = data;

			// Categories are sized for the last size entry, so with sizes {4, 6, 8} there are 8
			// entries even at level 0. If slot_groups parses to fewer entries, the last one
			// repeats: [WEAPON, ALL] over 8 slots gives WEAPON for slot 0 and ALL for slots 1 to
			// 7. slot_groups must yield at least one category.
			int itemCategoriesQty = template.size[template.size.Length - 1];
			CategoriesAllowed = new ItemCategory[itemCategoriesQty];

			ItemCategory[] slots = Zaltanix.Lang.EnumBaseType.Parse<ItemCategory, ItemCategory>( template.slot_groups );
			for( int i = 0; i < CategoriesAllowed.Length; i++ )
			{
				if( i < slots.Length )
				{
					CategoriesAllowed[i] = slots[i];
				}
				else
				{
					CategoriesAllowed[i] = slots[slots.Length - 1];
				}

			}
		}

		public Item GetItemBySlotPosition( int sourceSlotId )
		{
			Item item = null;
			Slot slot = Data.GetSlotByPosition( sourceSlotId );
			if( slot != Slot.NullSlot )
			{
				item = itemsWarehouse.Find( slot.itemId );
			}

			return item;
		}

		public void SetOrRemoveSlot( int sourceSlotId, string targetItemId )
		{
			Data.SetOrRemoveSlot( sourceSlotId, targetItemId );
		}

		public bool CanStoreItem( Item item )
		{
			int slot = FindFreeValidSlotForItem( item );
			if( slot > -1 )
			{
				return true;
			}

			return false;
		}

		private int FindFreeValidSlotForItem( Item item )
		{
			// Only slots below the current level's Size are searched, and the lowest valid index
			// wins; -1 means none fits.
			for( int i = 0; i < Size; i++ )
			{
				if( IsValidSlot( i, item ) )
				{
					return i;
				}
			}

			return -1;
		}

		public bool IsValidSlot( int slotIndex, Item item )
		{
			ItemCategory currentCategory = CategoriesAllowed[slotIndex];
			// ALL accepts any item; otherwise the slot's category must appear among the item's
			// categories.
			bool isValidSlot = (currentCategory == ItemCategory.ALL || Array.IndexOf( item.Categories, currentCategory ) >= 0);
			if( isValidSlot == true )
			{
				Item previousItem = GetItemBySlotPosition( slotIndex );
				// An occupied slot still qualifies for stacking when the template matches and the
				// stack has room, with a quantity of 0 counted as 1. For example, a stack of 8
				// with StackSize 10 accepts 2 more, but not 3.
				if( previousItem == null )
				{
					return true;
				}
				else if( item.Template.id == previousItem.Template.id && previousItem.IsStackable && previousItem.Quantity + Math.Max( item.Quantity, 1 ) <= previousItem.StackSize )
				{
					return true;
				}
			}

			return false;
		}

		public Item GetitemByTemplate( string templateName )
		{
			Item item = null;
			Item lastAlmostFound = null;
			// The first match with a positive quantity wins. Otherwise the last zero-quantity
			// match is returned, in the order _slots.Values yields.
			foreach( var slot in Data._slots.Values )
			{
				Item currentItem = itemsWarehouse.Find( slot.itemId );
				if( currentItem != null && currentItem.Template.id == templateName )
				{
					if( currentItem.Quantity > 0 )
					{
						item = currentItem;
						break;
					}
					else
					{
						lastAlmostFound = currentItem;
					}
				}
			}

			if( item == null )
			{
				return lastAlmostFound;
			}

			return item;
		}

		public List<Item> GetItems()
		{
			List<Item> items = new List<Item>();
			foreach( var slot in Data._slots.Values )
			{
				Item item = itemsWarehouse.Find( slot.itemId );
				if( item != null )
				{
					items.Add( item );

				}
			}

			return items;
		}

		public bool AddItem( Item item )
		{
			int slot = FindFreeValidSlotForItem( item );
			if( slot > -1 )
			{
				return DoAddItemAtSlot( slot, item );
			}

			return false;
		}

		public bool AddItemAtSlot( int slotPosition, Item item )
		{
			if( IsValidSlot( slotPosition, item ) )
			{
				return DoAddItemAtSlot( slotPosition, item );
			}

			return false;
		}

		private bool DoAddItemAtSlot( int slotPosition, Item item )
		{
			// An item id already held in any slot is rejected, so one item never occupies two
			// slots.
			if( Contains( item.Id ) )
			{
				return false;
			}

			// When the target slot is empty, a same-template item elsewhere can absorb the
			// quantity. The merge may therefore land outside slotPosition, and the incoming item's
			// id is not stored. Both branches report success.
			Item itemFound = GetItemBySlotPosition( slotPosition ) ?? GetitemByTemplate( item.TemplateId );
			if( itemFound != null && itemFound.IsStackable && itemFound.Quantity + Math.Max( item.Quantity, 1 ) <= itemFound.StackSize )
			{
				itemFound.Quantity += Math.Max( item.Quantity, 1 );
			}
			else
			{
				Data.SetSlot( slotPosition, item.Id );
			}

			return true;
		}

		public void RemoveSlot( int slotId )
		{
			// The slot is read before removal so its itemId is still available to unregister it
			// from the warehouse and the game model.
			Slot slot = Data.GetSlotByPosition( slotId );
			Data.RemoveSlot( slotId );

			itemsWarehouse.Unregister( slot.itemId );
			gameDynamicModel.RemoveItem( slot.itemId );
		}

		public void Remove( Item craftItem )
		{
			// Only the first slot holding this id is cleared, and unlike RemoveSlot the warehouse
			// and game model are left untouched.
			foreach( Slot slot in Data._slots.Values )
			{
				if( slot.itemId == craftItem.Id )
				{
					Remove( slot );
					break;
				}
			}
		}

		public void Remove( Slot slot )
		{
			Data.RemoveSlot( slot );
		}

		public bool Contains( string itemId )
		{
			Slot slot = Data.GetSlotByItemId( itemId );
			return slot != Slot.NullSlot;
		}

		public Item GetItemById( string itemId )
		{
			Slot slot = Data.GetSlotByItemId( itemId );
			if( slot != Slot.NullSlot )
			{
				return itemsWarehouse.Find( itemId );
			}

			return null;
		}

		public int GetSlotPostion( Item item )
		{
			// With no same-template item present, the item is registered in the warehouse. The
			// position returned is that of the slot holding either the item itself or the existing
			// stack it would join.
			Item itemToUse = GetitemByTemplate( item.TemplateId );
			if( itemToUse == null )
			{
				itemsWarehouse.Register( item.Id, item );
			}

			if( itemToUse == null || itemToUse.Id == item.Id )
			{
				return Data.GetSlotByItemId( item.Id ).position;
			}
			else
			{
				return Data.GetSlotByItemId( itemToUse.Id ).position;
			}
		}

		public int GetSlotPostion( string itemID )
		{
			return Data.GetSlotByItemId( itemID ).position;
		}
	}
}
