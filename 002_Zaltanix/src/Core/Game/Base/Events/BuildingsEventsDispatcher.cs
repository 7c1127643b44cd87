using System.Collections.Generic;
using zaltanix.buildings;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Messaging;
using Zenject;

namespace Zaltanix.Core.Game.Base.Events
{
    public class EventBuildingBuildStarted : IMessageBusEvent
    {
        public readonly string buildingId;
        public EventBuildingBuildStarted(string id) { buildingId = id; }
    }

    public class EventBuildingBuildCompleted : IMessageBusEvent
    {
        public readonly string buildingId;
        public EventBuildingBuildCompleted(string id) { buildingId = id; }
    }

    // Watches the buildings every frame and posts on the bus when a build starts and when its time is over.
    public class BuildingsEventsDispatcher : IInitializable, ITickable
    {
        [Inject] private IWarehouse<Building> _buildingWarehouse;
        [Inject] private BuildingSystem _buildingSystem;
        [Inject] private IMessageBus _messageBus;

        private readonly HashSet<string> _building = new HashSet<string>();

        public void Initialize()
        {
            _building.Clear();
            foreach (Building building in _buildingWarehouse)
            {
                if (building.IsBuilding && !_buildingSystem.CheckBuildCompletion(building.Id))
                    _building.Add(building.Id);
            }
        }

        public void Tick()
        {
            foreach (Building building in _buildingWarehouse)
            {
                bool waiting = building.IsBuilding && !_buildingSystem.CheckBuildCompletion(building.Id);
                if (waiting && _building.Add(building.Id))
                {
                    _messageBus.Notify(new EventBuildingBuildStarted(building.Id));
                }
                else if (!waiting && _building.Remove(building.Id))
                {
                    _messageBus.Notify(new EventBuildingBuildCompleted(building.Id));
                }
            }
        }
    }
}
