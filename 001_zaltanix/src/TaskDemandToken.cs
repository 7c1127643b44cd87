/*
 * Startup task that asks for a push token by broadcasting an EventRequestToken on the global
 * message bus.
 */
using zaltanix.game.remotepush;
using zaltanix.taskmanager;
using Zaltanix.Kernel;
using UnityEngine;
using Zenject;


public class TaskDemandToken : Task
{
    [Inject] private IMessageBusGlobalSubscriber _messageBus;

    protected override void DoStart()
    {
        // Listeners subscribed to EventRequestToken receive a new, field-less event.
        _messageBus.Notify<EventRequestToken>(new EventRequestToken());
    }
}
