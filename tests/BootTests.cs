using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Host;
using UnityEngine;
using Xunit;
using zaltanix.idlecats;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void FirstStartRegistersAndShowsTheMainMenuWithTheStarterMoney()
        {
            string data = Path.Combine(Path.GetTempPath(), "zx-boot-" + Guid.NewGuid().ToString("N"));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            PlayerLoop.Reset();
            Application.persistentDataPath = Path.Combine(data, "persistent");
            Server.GameServer.Start(port, Path.Combine(data, "server"), Resources.path, IdleCatsGame.GameData);
            try
            {
                IdleCatsGame.Boot($"http://127.0.0.1:{port}/");
                IdleCatsGame.RunUntilSettled();

                Assert.Single(Directory.GetFiles(Path.Combine(data, "server", "users")));  // registered
                var main = UnityEngine.Object.FindObjectsOfType<MainMenu>().Single();
                Assert.True(main.isVisible);
                Assert.Equal(SaveModel.CreateStarterSave().money.ToLongUnit(out var unit), main.moneyLabel.text);
                Assert.Equal(unit, main.moneyUnitLabel.text);
            }
            finally
            {
                Server.GameServer.Stop();
                PlayerLoop.Reset();
                Directory.Delete(data, true);
            }
        }
    }
}
