using zaltanix.idlecats;

namespace Zaltanix.Airport
{
    // The farm system of the airport skin: the farms' vehicles are planes that need landing areas.
    public class AirportSystem : FarmSystem
    {
        public LandingAreas LandingAreas { get; private set; }

        public AirportSystem()
        {
            LandingAreas = new LandingAreas();
        }
    }

    // The landing areas open on a farm: one for every two vehicles it has. The planes' cars ask for one each time they land
    // (NewClientsController.GetRandomLandingAreaTransform counts them from the farm's vehicles then), so after a vehicle is
    // bought or a farm reset there is nothing kept here to recompute.
    public class LandingAreas
    {
        public void Refresh()
        {
        }
    }
}
