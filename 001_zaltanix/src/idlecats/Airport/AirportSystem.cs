using System.Collections.Generic;
using zaltanix.idlecats;

namespace Zaltanix.Airport
{
    // The farm system of the airport skin: the farms' vehicles are planes that need landing areas.
    public class AirportSystem : FarmSystem
    {
        public LandingAreas LandingAreas { get; private set; }

        public AirportSystem()
        {
            LandingAreas = new LandingAreas(this);
        }
    }

    // The landing areas open on each farm: one for every two vehicles it has.
    public class LandingAreas
    {
        public const int VEHICLES_PER_AREA = 2;

        private readonly FarmSystem _farmSystem;
        private readonly Dictionary<int, int> _openAreas = new Dictionary<int, int>();

        public LandingAreas(FarmSystem farmSystem)
        {
            _farmSystem = farmSystem;
        }

        public int GetOpenAreas(int farmTypeIndex)
        {
            return _openAreas.TryGetValue(farmTypeIndex, out int count) ? count : 0;
        }

        public void Refresh()
        {
            _openAreas.Clear();
            foreach (FarmModel farmModel in _farmSystem.modelManager.models)
            {
                _openAreas[farmModel.staticModel.type_index] = (farmModel.GetNumVehicles() + VEHICLES_PER_AREA - 1) / VEHICLES_PER_AREA;
            }
        }
    }
}
