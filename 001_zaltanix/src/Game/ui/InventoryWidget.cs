/*
 * Builds the UI for one Inventory. The first Enable adopts the slot children already under
 * slotsContainer. Each Refresh then trims or adds slot widgets to match inventory.Size, and
 * creates, reuses or destroys item widgets per slot from the model. SetInventory must run before
 * Enable, because Refresh reads the inventory. The item system is resolved from the project
 * container once and then shared with the item widgets for moves and removals.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace zaltanix.game.ui
{
	public class InventoryWidget : MonoBehaviour
	{

		public List<InventorySlotWidget> slotWidgets { get; private set; }
		public corebase.Inventory inventory { get; private set; }
		public corebase.ItemSystem itemSystem { get; private set; }

		// Setup
		public RectTransform draggingItemTransform;
		public Transform slotsContainer;
		public GameObject slotPrefab;
		public GameObject itemPrefab;
		public ItemInfoWidget itemInfoWidget;

		#region Common

		public void SetInventory(corebase.Inventory newInventory)
		{
			inventory = newInventory;
		}

		public void Enable()
		{
			gameObject.SetActive(true);

			// A null list marks the first Enable; later Enables skip setup and only refresh.
			if (slotWidgets == null)
			{
				itemSystem = ProjectContext.Instance.Container.Resolve<corebase.ItemSystem>();

				// Children are indexed in sibling order, so the first child becomes slot 0.
				int slotCount = slotsContainer.childCount;
				slotWidgets = new List<InventorySlotWidget>(slotCount);
				for (int i = 0; i < slotCount; i++)
				{
					Transform slotTransform = slotsContainer.GetChild(i);
					InventorySlotWidget slot = slotTransform.GetComponent<InventorySlotWidget>();
					slot.SetSlotData(this, i);
					slotWidgets.Add(slot);
				}
			}

			// The info panel starts hidden each time the inventory opens.
			itemInfoWidget.Disable();

			Refresh();
		}

		public void Disable()
		{
			gameObject.SetActive(false);
		}

		#endregion

		#region Display

		public void Refresh()
		{
			// rebuild bag
			RefreshSlots();
		}

		private void RefreshSlots()
		{
			// if have slots to remove
			for (int i = slotWidgets.Count - 1; i >= inventory.Size; i--)
			{
				// Walks down from the end so that RemoveAt keeps lower indices valid; with 10
				// slots and Size 8 it removes index 9, then 8.
				InventorySlotWidget selectedSlot = slotWidgets[i];
				if (selectedSlot.itemWidget != null)
				{
					Destroy(selectedSlot.itemWidget.gameObject);
				}

				selectedSlot.Disable();
				Destroy(selectedSlot.gameObject);

				slotWidgets.RemoveAt(i);
			}

			// if have slots to add
			for (int i = slotWidgets.Count; i < inventory.Size; i++)
			{
				// New slots continue the numbering from the current count: 6 slots and Size 8 add
				// slots 6 and 7.
				InventorySlotWidget newSlot = Instantiate(slotPrefab).GetComponent<InventorySlotWidget>();
				Transform t = newSlot.transform;
				t.SetParent(slotsContainer);
				t.localScale = Vector3.one;
				newSlot.SetSlotData(this, i);

				slotWidgets.Add(newSlot);
			}

			// reset slot items to new inventory
			for (int i = 0; i < inventory.Size; i++)
			{
				InventorySlotWidget slot = slotWidgets[i];

				corebase.Item item = i < inventory.Size ? inventory.GetItemBySlotPosition(i) : null;
				if (item != null)
				{
					InventoryItemWidget itemWidget = null;

					// An existing item widget is reused and refreshed with the model item; only an
					// empty slot gets a new widget from itemPrefab.
					if (slot.itemWidget == null)
					{
						itemWidget = Instantiate(itemPrefab).GetComponent<InventoryItemWidget>();
					}
					else
					{
						itemWidget = slot.itemWidget;
					}

					itemWidget.SetItem(item);
					slot.SetItem(itemWidget);
				}
				else
				{
					// An empty model slot destroys any leftover widget; Destroy takes effect at
					// frame end, while the reference is cleared at once.
					if (slot.itemWidget != null)
					{
						Destroy(slot.itemWidget.gameObject);
					}

					slot.SetItem(null);
				}

				slot.Enable();
			}
		}

		#endregion

	}
}
