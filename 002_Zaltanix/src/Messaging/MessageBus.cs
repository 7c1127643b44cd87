using System;
using System.Collections.Generic;

namespace Zaltanix.Messaging
{
    /// <summary>
    /// ClassName: MessageBus
    /// Clase que expone los servicios de bus de mensajes
    /// </summary>
    public class MessageBus : IMessageBus
    {
        /// <summary>
        /// One multicast delegate per message type; a key stays only while it holds at least one
        /// handler.
        /// </summary>
        Dictionary<Type, Action<IMessageBusEvent>> handlers;

        public MessageBus()
        {
            handlers = new Dictionary<Type, Action<IMessageBusEvent>>();
        }

        /// <summary>
        /// method: Subscribe
        /// Subscribe a un TIPO de mensaje con un callBack
        /// </summary>
        /// <typeparam name="T">clase del mensaje a subscribir</typeparam>
        /// <param name="handlerToAdd">funcion a ejecutar cuando se reciba un mensaje de ese TIPO</param>
        public void Subscribe<T>(Action<IMessageBusEvent> handlerToAdd)
        {
            Action<IMessageBusEvent> a;
            Type t = typeof(T);

            // Subscribing the same handler twice adds it twice, and Notify then calls it twice.
            if (handlers.TryGetValue(t, out a))
            {
                handlers[t] += handlerToAdd;
            }
            else
                handlers.Add(t, handlerToAdd);
        }

        /// <summary>
        /// method: UnSubscribe
        /// Elimina un BusMensajeCallback de la lista de un TIPO de mensaje determinado.
        /// </summary>
        public void UnSubscribe<T>(Action<IMessageBusEvent> handlerToRemove)
        {
            Action<IMessageBusEvent> a;
            Type t = typeof(T);

            if (handlers.TryGetValue(t, out a))
            {
                // Removes only the last matching occurrence; a handler that was never added leaves
                // the list unchanged.
                handlers[t] -= handlerToRemove;
                // Removing the final handler leaves null, so the key is dropped and Contains and
                // Count stop reporting it.
                if (handlers[t] == null)
                {
                    handlers.Remove(t);
                }
            }
        }

        /// <summary>
        /// method: Contains
        /// Devuelve si existe un tipo.
        /// </summary>
        /// <typeparam name="T">El tipo de mensaje a comprobar.</typeparam>
        /// <returns>True o false</returns>
        public bool Contains<T>()
        {
            return handlers.ContainsKey(typeof(T));
        }

        /// <summary>
        /// method: Notify
        /// Envia un mensaje a todos los subscritos de ese tipo
        /// </summary>
        /// <typeparam name="T">tipo de mensaje</typeparam>
        public void Notify<T>(IMessageBusEvent data)
        {
            Action<IMessageBusEvent> a;
            // Dispatch is keyed on T, not on the runtime type of data.
            Type t = typeof(T);

            if (handlers.TryGetValue(t, out a))
            {
                // The invocation list is a snapshot, so handlers added or removed during dispatch
                // don't change this round.
                Delegate[] list = a.GetInvocationList();

                for (int i = 0; i < list.Length; i++)
                {
                    try
                    {
                        // A handler that throws is unsubscribed and the rest still run; the
                        // exception is swallowed.
                        list[i].DynamicInvoke(data);
                    }
                    catch (Exception)
                    {
                        UnSubscribe<T>((Action<IMessageBusEvent>)list[i]);
                    }
                }
            }
        }

        /// <summary>
        /// method: Count
        /// Devuelve el numero de callbacks diferentes que existen dentro del bus de mensajes
        /// </summary>
        public int Count()
        {
            // Counts message types that have handlers, not individual handlers.
            return handlers.Count;
        }

        /// <summary>
        /// method: Clear
        /// Elimina todas las suscripciones.
        /// </summary>
        public void Clear()
        {
            handlers.Clear();
        }

        /// <summary>
        /// method: Dispose
        /// Elimina todas las suscripciones y limpia la lista de manejadores.
        /// </summary>
        public void Dispose()
        {
            handlers.Clear();
            // After Dispose every method, including Dispose itself, throws because handlers is
            // null.
            handlers = null;
        }
    }
}
