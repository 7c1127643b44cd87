using Zaltanix.Messaging;

namespace Zaltanix.Core.Game.Kernel.Event
{
    public struct ExitSceneEvent : IMessageBusEvent
    {
    }
}
