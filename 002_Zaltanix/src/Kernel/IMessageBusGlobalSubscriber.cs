using System;
using Zaltanix.Messaging;

namespace Zaltanix.Kernel
{
    public interface IMessageBusGlobalSubscriber : IMessageBus
    {
        void SubscribeToGlobalBus<T>(Action<IMessageBusEvent> handlerToAdd);
        void UnSubscribeFromGlobalBus<T>(Action<IMessageBusEvent> handlerToRemove);
    }
}
