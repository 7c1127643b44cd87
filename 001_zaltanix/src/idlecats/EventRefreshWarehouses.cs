/*
 * Marker message for the message bus that carries no data.
 */
using Zaltanix.Messaging;

namespace zaltanix.idlecats
{
    public class EventRefreshWarehouses : IMessageBusEvent
    {
    }
}
