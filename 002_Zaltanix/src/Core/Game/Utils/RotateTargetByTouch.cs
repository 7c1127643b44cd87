/*
 * Turns the target around its own up axis while the pointer is dragged, by the negated horizontal
 * drag delta of each event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zaltanix.Core.Game.Utils
{
    public class RotateTargetByTouch : MonoBehaviour, IDragHandler
    {
        public GameObject target;


        public void OnDrag(PointerEventData eventData)
        {
            target.transform.Rotate(Vector3.up * -eventData.delta.x, Space.Self);
        }
    }
}
