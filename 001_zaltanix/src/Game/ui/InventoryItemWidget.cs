/*
 * Shows one inventory item inside a slot. A click opens its details, and a drag can send it to
 * another slot or onto a remove target. While dragging, the widget is reparented under the
 * inventory's draggingItemTransform. On release, the drop target decides what happens: the item
 * system's MoveOrSwap runs, the item is removed, or the widget snaps back into its slot.
 * InventorySlotWidget.SetItem supplies slot and _inventoryWidget, and it must run before any
 * pointer event, because every handler reads them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using zaltanix.corebase;

namespace zaltanix.game.ui
{

	public class InventoryItemWidget : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IDragHandler, IEndDragHandler
	{

		public Item item { get; private set; }
		public InventorySlotWidget slot { get; private set; }

		//display
		public Image icon;
		public TMP_Text quantityLabel;
		//drag
		private RectTransform _rectTransform;
		private CanvasGroup _canvasGroup;
		/// <summary>
		/// Point under the pointer, in the widget's local space, at press time. OnDrag subtracts it
		/// so the item keeps the same grip instead of jumping to the cursor.
		/// </summary>
		private Vector2 _pointerOffset;

		private GameObject _oldSlot;

		private InventoryWidget _inventoryWidget;

		#region Common

		private void Awake()
		{
			_rectTransform = GetComponent<RectTransform>();
			_canvasGroup = GetComponent<CanvasGroup>();
		}

		/// <summary>
		/// Clears the item and the inventory link on deactivation; SetItem and SetInventoryWidget
		/// must run again before the widget is refreshed or clicked.
		/// </summary>
		private void OnDisable()
		{
			item = null;
			_inventoryWidget = null;
		}

		public void Enable()
		{
			gameObject.SetActive(true);
		}

		public void Disable()
		{
			item = null;
			gameObject.SetActive(false);
		}

		public void SetItem(Item newItem)
		{
			item = newItem;
			Refresh();
		}

		public void SetInventoryWidget(InventoryWidget inventoryWidget)
		{
			_inventoryWidget = inventoryWidget;
		}

		/// <summary>
		/// Snaps the widget into the new slot at once through ResetPosition.
		/// </summary>
		public void SetSlot(InventorySlotWidget newSlot)
		{
			slot = newSlot;

			ResetPosition();
		}

		public void Refresh()
		{
			// Needs a non-null item; only the quantity label is written here.
			quantityLabel.text = item.Data.quantity.ToString();
		}

		#endregion

		#region Interfaces

		public void OnPointerClick(PointerEventData eventData)
		{
			// A left click fills the owning inventory's shared info panel with this item and opens
			// it.
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				ItemInfoWidget itemInfoWidget = _inventoryWidget.itemInfoWidget;
				itemInfoWidget.SetItem(item);
				itemInfoWidget.Enable();
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				// Records the grip point and the parent at press time, before OnDrag reparents the
				// widget.
				RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, eventData.position, eventData.pressEventCamera, out _pointerOffset);
				_oldSlot = transform.parent.gameObject;
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			// Skips drag events when Awake found no RectTransform.
			if (_rectTransform == null)
			{
				return;
			}

			if (eventData.button == PointerEventData.InputButton.Left)
			{
				// Reparenting under the shared dragging transform draws the item above other
				// slots; this runs on every drag event, not only the first.
				_rectTransform.SetAsLastSibling();

				transform.SetParent(_inventoryWidget.draggingItemTransform);

				// Without raycast blocking the pointer reaches the object under the item, so
				// pointerEnter in OnEndDrag reports the drop target and not this widget.
				_canvasGroup.blocksRaycasts = false;

				// Converts Input.mousePosition into the dragging transform's space; a pointer at
				// local (120, 40) with offset (10, 5) places the widget at (110, 35).
				if (RectTransformUtility.ScreenPointToLocalPointInRectangle(_inventoryWidget.draggingItemTransform, Input.mousePosition, eventData.pressEventCamera, out Vector2 position))
				{
					_rectTransform.localPosition = position - _pointerOffset;
				}
			}
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				_canvasGroup.blocksRaycasts = true;

				// Drop rules in order: a slot that accepts the item gets a move or swap, a
				// RemoveItemSlotWidget deletes the item, and any other target or no target sends
				// the item back to its slot.
				if (eventData.pointerEnter != null)
				{
					InventorySlotWidget nextSlot = null;
					nextSlot = eventData.pointerEnter.GetComponent<InventorySlotWidget>();
					if (nextSlot != null && nextSlot.CanStoreItem(item))
					{
						TrySwapItems(nextSlot);
					}
					else if (eventData.pointerEnter.GetComponent<RemoveItemSlotWidget>())
					{
						RemoveItem();
					}
					else
					{
						ResetPosition();
					}
				}
				else
				{
					ResetPosition();
				}
			}
		}

		#endregion
		/// <summary>
		/// Asks the item system to move first and changes the widgets only when it returns
		/// ItemsNone, so the UI follows the model; any other code is logged and the widget returns
		/// to its old slot.
		/// </summary>
		private void TrySwapItems(InventorySlotWidget newSlot)
		{
			Item itemThis = item;

			// Occupied target: dropping onto an equal item only snaps back; otherwise, after a
			// successful MoveOrSwap, the two slots trade widgets.
			if (newSlot.itemWidget != null)
			{
				// referencia do scriptable da nova posição
				Item itemNextSlot = newSlot.itemWidget.item;

				Item inventoryItem = item;
				bool equals = inventoryItem.Equals(itemNextSlot);
				if (equals)
				{
					ResetPosition();
				}
				else
				{
					string fromInventoryId = slot.inventoryWidget.inventory.Id;
					string toInventoryId = newSlot.inventoryWidget.inventory.Id;
					int errorCode = _inventoryWidget.itemSystem.MoveOrSwap(fromInventoryId, slot.slotId, toInventoryId, newSlot.slotId);
					if (errorCode != ErrorCodes.ItemsNone)
					{
						// Cai no reset
						Debug.LogError("errorCode: " + errorCode);
						ResetPosition();
					}
					else
					{
						slot.SwapItems(newSlot);
					}
				}
			}
			else
			{
				{
					// Empty target: the old slot is emptied, and the new slot adopts this widget,
					// reparenting it through SetSlot.
					string fromInventoryId = slot.inventoryWidget.inventory.Id;
					string toInventoryId = newSlot.inventoryWidget.inventory.Id;
					int errorCode = _inventoryWidget.itemSystem.MoveOrSwap(fromInventoryId, slot.slotId, toInventoryId, newSlot.slotId);
					if (errorCode != ErrorCodes.ItemsNone)
					{
						// Cai no reset
						Debug.LogError("errorCode: " + errorCode);
						ResetPosition();
					}
					else // Atualiza os slots
					{
						slot.SetItem(null);
						newSlot.SetItem(this);
					}
				}
			}
		}

		/// <summary>
		/// Removes the whole stack (item.Quantity) from the model, then clears the slot reference
		/// before destroying the widget.
		/// </summary>
		private void RemoveItem()
		{
			string fromInventoryId = slot.inventoryWidget.inventory.Id;
			_inventoryWidget.itemSystem.Remove(fromInventoryId, slot.slotId, item.Quantity);
			slot.SetItem(null);
			Free();
		}

		/// <summary>
		/// Undoes the drag reparenting by putting the widget back under its current slot, centered
		/// and at unit scale; slot must be set.
		/// </summary>
		public void ResetPosition()
		{
			_rectTransform.SetParent(slot.transform);
			_rectTransform.localScale = Vector3.one;
			_rectTransform.localPosition = Vector3.zero;
		}

		/// <summary>
		/// Destroys the whole GameObject; callers clear the slot's reference first, as RemoveItem
		/// does.
		/// </summary>
		public void Free()
		{
			Destroy(gameObject);
		}
	}
}
