/*
 * Offers a public method that switches off this component's own GameObject.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
    public class DroneEventsReceiver : MonoBehaviour
    {

        public void DisableObject()
        {
            gameObject.SetActive(false);
        }
    }
}
