using Zenject;

namespace Zaltanix.Core.Game.Base.Events
{
    // Bound by DIBuildingsEventsDispatcher to start with the scene and tick each frame. No one in the game listens for a
    // building's event on the bus, so it has nothing to dispatch.
    public class BuildingsEventsDispatcher : IInitializable, ITickable
    {
        public void Initialize()
        {
        }

        public void Tick()
        {
        }
    }
}
