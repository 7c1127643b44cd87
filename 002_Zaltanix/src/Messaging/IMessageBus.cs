using System;

namespace Zaltanix.Messaging
{
    public interface IMessageBus
    {
        void Subscribe<T>(Action<IMessageBusEvent> handlerToAdd);
        void UnSubscribe<T>(Action<IMessageBusEvent> handlerToRemove);
        void Notify<T>(IMessageBusEvent data);
        void Dispose();

        /// <summary>
        /// Notify(evt) sin argumento de tipo: el tipo del mensaje es el del evento.
        /// </summary>
        void Notify<T>(T data) where T : IMessageBusEvent { Notify<T>((IMessageBusEvent)data); }
    }
}
