using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Host;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;
using zaltanix.corebase;
using zaltanix.idlecats;

namespace Tests
{
    // The games as the host starts them: the server stand-in on a free loopback port with its data under <data>/server, the
    // save under <data>/persistent, then the game's scene builders run until its boot settled.
    static class Games
    {
        public static string Folder(string name) => Path.Combine(Path.GetTempPath(), "zx-" + name + "-" + Guid.NewGuid().ToString("N"));

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static string Start(string data, string gameData, Action<string> boot, Action settle, Action booted = null)
        {
            int port = FreePort();
            PlayerLoop.Reset();
            Application.persistentDataPath = Path.Combine(data, "persistent");
            Server.GameServer.Start(port, Path.Combine(data, "server"), Resources.path, gameData);
            string address = $"http://127.0.0.1:{port}/";
            boot(address);
            booted?.Invoke();
            settle();
            return address;
        }

        // Idle Cats; with `tutorial` given, its main tutorial switched on or off by the game's debug setting.
        public static void IdleCats(string data, bool? tutorial = null) => Start(data, IdleCatsGame.GameData, IdleCatsGame.Boot, IdleCatsGame.RunUntilSettled,
            () => { if (tutorial != null) ProjectContext.Instance.Container.Resolve<GameSettings>().TUTORIAL_DISABLED = !tutorial.Value; });

        public static string Template(string data) => Start(data, TemplateGame.GameData, TemplateGame.Boot, TemplateGame.RunUntilSettled);

        public static void Stop()
        {
            Server.GameServer.Stop();
            PlayerLoop.Reset();
        }

        // A start of Idle Cats on the folder (a second one on it is the next start), played, then quit as the player does.
        public static void Play(string data, Action play, bool tutorial = false)
        {
            try
            {
                IdleCats(data, tutorial);
                play();
                Application.Quit();
                for (int i = 0; i < 50; i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(5); } // the saves on quit
            }
            finally { Stop(); }
        }

        public static string SaveFile(string data) => Path.Combine(data, "persistent", "Save", "Save.bytes");

        // A local save of an earlier session.
        public static void WriteSave(string data, SaveModel save)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile(data)));
            File.WriteAllText(SaveFile(data), JsonConvert.SerializeObject(save));
        }

        // The server stand-in's record of the one registered player.
        public static string UserFile(string data) => Directory.GetFiles(Path.Combine(data, "server", "users")).Single();
    }

    // The template game booted for each test.
    public abstract class TemplateFixture : IDisposable
    {
        protected readonly string data = Games.Folder("template");
        protected readonly string address;

        protected TemplateFixture() { address = Games.Template(data); }

        public void Dispose()
        {
            Games.Stop();
            Directory.Delete(data, true);
        }

        protected static T Resolve<T>(string id = null) => id == null ? ProjectContext.Instance.Container.Resolve<T>() : ProjectContext.Instance.Container.Resolve<T>(id);
    }

    // Idle Cats played with the host's typed commands on the host's scene builders, a fresh data folder for each test (a
    // second start on it is the next start).
    public abstract class IdleCatsPlay : IDisposable
    {
        protected readonly string data;
        protected readonly Commands commands = new Commands();

        protected IdleCatsPlay(string name) { data = Games.Folder(name); }

        public virtual void Dispose() { if (Directory.Exists(data)) Directory.Delete(data, true); }

        // A start of the game (its main tutorial skipped by the game's debug setting unless asked), played, then quit.
        protected void Play(Action play, bool tutorial = false) => Games.Play(data, play, tutorial);

        protected void Run(params string[] lines) { foreach (var line in lines) commands.Run(line); }

        // Frames until the condition holds (the server's answers arrive meanwhile).
        protected void Until(Func<bool> done) { for (int i = 0; i < 300 && !done(); i++) { Run("wait 0.1"); System.Threading.Thread.Sleep(5); } }

        // The first day's reward claimed and the sale offer that follows closed: the main menu on top.
        protected void ToMainMenu()
        {
            Run("call DailyRewardPopup OnClaimQuestClick");
            Until(() => Menu<SalePopup>().isVisible);
            Run("call SalePopup OnCloseButtonClick", "wait 0.5");
        }

        protected static T Menu<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Single();

        protected static GameController Game => UnityEngine.Object.FindObjectOfType<GameController>();
    }
}
