/*
 * Message bus payloads for video start and close, each holding a type string that the provider
 * fills from its parameter list.
 */
using Zaltanix.Messaging;

namespace zaltanix.video.events
{
    public struct StartedVideo : IMessageBusEvent
    {
        public string type;

        public StartedVideo (string type)
        {
            this.type = type;
        }
    }

    public struct ClosedVideo : IMessageBusEvent
    {
        public string type;

        public ClosedVideo (string type)
        {
            this.type = type;
        }
    }
}
