using Zaltanix.Messaging;

namespace zaltanix.corebase
{
    public struct SyncErrorEvent : IMessageBusEvent
    {
        public int errorCode;

        public SyncErrorEvent(int errorCode)
        {
            this.errorCode = errorCode;
        }
    }
}
