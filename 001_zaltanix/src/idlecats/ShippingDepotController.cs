/*
 * Fires the animator's "Trigger" parameter each time a collider enters this object's trigger.
 */
using UnityEngine;

namespace zaltanix.idlecats {
    public class ShippingDepotController : MonoBehaviour {
        public Animator animator;

        private void OnTriggerEnter(Collider other) {
        	animator.SetTrigger("Trigger");
        }
    }
}
