using Zaltanix.Messaging;

namespace zaltanix.kernel
{
    public struct LoginOkEvent : IMessageBusEvent
    {
    }

    public struct LoginErrorEvent : IMessageBusEvent
    {
        public int result;
        public int errorCode;

        public LoginErrorEvent(int result, int errorCode)
        {
            this.result = result;
            this.errorCode = errorCode;
        }
    }
}
