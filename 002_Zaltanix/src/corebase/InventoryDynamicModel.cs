/*
 * Inventory slot storage keyed by position, with a list view for JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace zaltanix.corebase
{
	public class InventoryDynamicModel
	{
		public string id;
		public string templateId;

		public int level;

		/// <summary>
		/// With Replace, Json.NET assigns a new list through the setter. Populating the getter's
		/// result would change only a copy.
		/// </summary>
		[JsonProperty( ObjectCreationHandling = ObjectCreationHandling.Replace )] // Para que no se repitan y se vuelvan loquísimos
		public List<Slot> slots
		{
			get
			{
				// Returns a new list each time, so adding to it does not change the inventory.
				return new List<Slot>( _slots.Values );
			}
			set
			{
				_slots.Clear();
				foreach( var v in value )
				{
					// A duplicate position makes Dictionary.Add throw.
					_slots.Add( v.position, v );
				}
			}
		}

		internal Dictionary<int, Slot> _slots = new Dictionary<int, Slot>();

		public Slot GetSlotByPosition( int position )
		{
			Slot slot = null;
			if( _slots.TryGetValue( position, out slot ) )
			{
				return slot;
			}

			return Slot.NullSlot;
		}

		/// <summary>
		/// Linear scan that returns the first slot holding itemId, or NullSlot.
		/// </summary>
		public Slot GetSlotByItemId( string itemId )
		{
			foreach( Slot slot in _slots.Values )
			{
				if( slot.itemId == itemId )
				{
					return slot;
				}
			}

			return Slot.NullSlot;
		}

		/// <summary>
		/// Creates the slot when the position is empty; otherwise it overwrites the item id.
		/// </summary>
		public void SetSlot( int position, string itemId )
		{
			Slot slotToEdit = GetSlotByPosition( position );
			if( slotToEdit == Slot.NullSlot )
			{
				slotToEdit = new Slot();
				slotToEdit.position = position;
				_slots.Add( position, slotToEdit );
			}

			slotToEdit.itemId = itemId;
		}

		public void RemoveSlot( Slot slot )
		{
			RemoveSlot( slot.position );
		}

		public void RemoveSlot( int position )
		{
			if( _slots.ContainsKey( position ) )
			{
				_slots.Remove( position );
			}
		}

		public void SetOrRemoveSlot( int position, string itemId )
		{
			// A null or empty id clears the position instead of storing an empty slot.
			if( string.IsNullOrEmpty( itemId ) )
			{
				RemoveSlot( position );
			}
			else
			{
				SetSlot( position, itemId );
			}
		}

		public int Count()
		{
			return _slots.Count;
		}
	}
}
