/*
 * Marker component: dropping an item widget on an object that has it removes the item.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace zaltanix.game.ui
{
	public class RemoveItemSlotWidget : MonoBehaviour
	{
	}
}
