using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Host;
using UnityEngine;
using Xunit;
using zaltanix.idlecats;

namespace Tests
{
    public class FarmSystemTests
    {
        // The game's FarmSystem (the scene's AirportSystem), enabled by GameController on the starter save of a first start
        // with the shipped static data: once plants are added to the first farm, the frames' earnings add to the money.
        [Fact]
        public void MoneyGrowsOverFramesOnceTheStarterFarmHasPlants()
        {
            string data = Path.Combine(Path.GetTempPath(), "zx-farm-" + Guid.NewGuid().ToString("N"));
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

                var game = UnityEngine.Object.FindObjectOfType<GameController>();
                Assert.True(game.isEnabled);
                Assert.IsType<Zaltanix.Airport.AirportSystem>(game.farmSystem);
                FarmModel farm = game.farmSystem.GetModel(0);
                Assert.Equal(SaveModel.CreateStarterSave().farms[0].plants, farm.plants);

                double before = game.model.currentMoney;
                Assert.True(game.farmSystem.AddPlants(farm));
                Assert.True(farm.plants > 0);
                for (int i = 0; i < 120; i++) PlayerLoop.Step();
                Assert.True(game.model.currentMoney > before);
                Assert.True(game.model.totalMoneyEarned > 0);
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
