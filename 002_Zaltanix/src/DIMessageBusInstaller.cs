/*
 * Wires the message bus: the controller gets its own MessageBus instances, while other users of
 * either bus interface resolve to MessageBusController as a single instance.
 */
using Zaltanix.Kernel;
using Zenject;
using Zaltanix.Messaging;

public class DIMessageBusInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<IMessageBus>().To<MessageBus>().WhenInjectedInto<MessageBusController>().NonLazy();
        Container.Bind<IMessageBus>().To<MessageBusController>().AsSingle().NonLazy();
        Container.Bind<IMessageBusGlobalSubscriber>().To<MessageBusController>().AsSingle();
    }
}
