using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zenject;

namespace Tests
{
    public class MessageBusInstallerTests
    {
        struct Ping : IMessageBusEvent { public int value; }

        class Listener { [Inject] public IMessageBusGlobalSubscriber Bus; }

        [Fact]
        public void InstalledBusIsSharedAndDeliversEvents()
        {
            var go = new GameObject("SceneContext");
            go.SetActive(false);
            var context = go.AddComponent<SceneContext>();
            context.Installers.Add(go.AddComponent<DIMessageBusInstaller>());
            go.SetActive(true);
            context.Run();

            var bus = context.Container.Resolve<IMessageBusGlobalSubscriber>();
            var listener = new Listener();
            context.Container.Inject(listener);
            Assert.Same(bus, listener.Bus);
            Assert.Same(bus, context.Container.Resolve<IMessageBus>());

            var got = new List<int>();
            bus.Subscribe<Ping>(e => got.Add(((Ping)e).value));
            bus.SubscribeToGlobalBus<Ping>(e => got.Add(-((Ping)e).value));
            context.Container.Resolve<IMessageBus>().Notify<Ping>(new Ping { value = 3 });
            Assert.Equal(new[] { -3, 3 }, got);
        }
    }
}
