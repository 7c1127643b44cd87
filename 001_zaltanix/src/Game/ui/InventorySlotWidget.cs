/*
 * Holds one slot index of an inventory and the item widget placed in it. Whenever either one
 * changes, the owning InventoryWidget is passed on to that item widget.
 */
using zaltanix.corebase;
using UnityEngine;
using UnityEngine.EventSystems;

namespace zaltanix.game.ui
{
	public class InventorySlotWidget : MonoBehaviour
	{

		public InventoryWidget inventoryWidget { get; private set; }
		public int slotId { get; private set; }

		// Current item into slot.
		public InventoryItemWidget itemWidget;

		#region Common

		public void Enable()
		{
			gameObject.SetActive(true);
		}

		public void Disable()
		{
			gameObject.SetActive(false);
			// Resets slotId to -1 and detaches the item widget without destroying it.
			SetSlotData(null, -1);
			SetItem(null);
		}

		public void SetSlotData(InventoryWidget newInventoryWidget, int newSlotIndex)
		{
			inventoryWidget = newInventoryWidget;
			slotId = newSlotIndex;

			if (itemWidget != null)
			{
				itemWidget.SetInventoryWidget(inventoryWidget);
			}
		}

		/// <summary>
		/// Change Item.
		/// </summary>
		public void SetItem(InventoryItemWidget newItem)
		{
			// A non-null widget is also moved under this slot through SetSlot; null only empties
			// the reference.
			itemWidget = newItem;

			if (itemWidget != null)
			{
				itemWidget.SetInventoryWidget(inventoryWidget);
				itemWidget.SetSlot(this);
			}
		}

		#endregion

		#region Interfaces

		public void SwapItems(InventorySlotWidget otherSlot)
		{
			// The current widget is saved first because SetItem overwrites itemWidget.
			InventoryItemWidget itemWidget = this.itemWidget;
			SetItem(otherSlot.itemWidget);
			otherSlot.SetItem(itemWidget);
		}

		public bool CanStoreItem(Item item)
		{
			// The model's IsValidSlot decides, for this slot index; inventoryWidget must be set.
			return inventoryWidget.inventory.IsValidSlot(slotId, item);
		}

		#endregion

	}
}
