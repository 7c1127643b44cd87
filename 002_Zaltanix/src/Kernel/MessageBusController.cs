/*
 * Fronts two injected message buses: Notify publishes each event to both the global and the local
 * bus, while subscriptions go to only one of them, the global one through the GlobalBus methods
 * and the local one otherwise. Both buses must be injected before any call.
 */
using System;
using Zaltanix.Messaging;
using Zenject;

namespace Zaltanix.Kernel
{
    public class MessageBusController : IMessageBusGlobalSubscriber
    {
        [Inject]
        IMessageBus GlobalBus;
        [Inject]
        IMessageBus LocalBus;

        public void Notify<T>(IMessageBusEvent data)
        {
            // The global bus runs its handlers first, then the local bus runs its handlers for the
            // same event.
            GlobalBus.Notify<T>(data);
            LocalBus.Notify<T>(data);
        }

        public void SubscribeToGlobalBus<T>(Action<IMessageBusEvent> handlerToAdd)
        {
            GlobalBus.Subscribe<T>(handlerToAdd);
        }

        public void UnSubscribeFromGlobalBus<T>(Action<IMessageBusEvent> handlerToRemove)
        {
            GlobalBus.UnSubscribe<T>(handlerToRemove);
        }

        public void Subscribe<T>(Action<IMessageBusEvent> handlerToAdd)
        {
            LocalBus.Subscribe<T>(handlerToAdd);
        }

        public void UnSubscribe<T>(Action<IMessageBusEvent> handlerToRemove)
        {
            LocalBus.UnSubscribe<T>(handlerToRemove);
        }

        /// <summary>
        /// Elimina todas las suscripciones locales.
        /// El Local bus@ sigue existiendo.
        /// </summary>
        internal void ClearLocalBus()
        {
            LocalBus.Dispose();
        }

        public void Dispose()
        {
            GlobalBus.Dispose();
            LocalBus.Dispose();
            // After the fields are nulled, any later call on this controller fails, so a disposed
            // controller cannot be used again.
            GlobalBus = null;
            LocalBus = null;
        }
    }
}
