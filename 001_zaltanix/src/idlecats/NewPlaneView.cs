/*
 * Forwards each of the four passenger callbacks unchanged to the NewPlaneController assigned in
 * the inspector, so a component on another object can trigger them.
 */
using UnityEngine;

namespace zaltanix.idlecats
{
    public class NewPlaneView : MonoBehaviour
    {
        [SerializeField] NewPlaneController planeController;


        public void OnPassengersStartWalkingOut()
        {
            planeController.OnPassengersStartWalkingOut();
        }

        public void OnPassengersArriveLandingArea()
        {
            planeController.OnPassengersArriveLandingArea();
        }

        public void OnPassengersStartWalkingIn()
        {
            planeController.OnPassengersStartWalkingIn();
        }

        public void OnPassengersArrivePlane()
        {
            planeController.OnPassengersArrivePlane();
        }
    }
}
