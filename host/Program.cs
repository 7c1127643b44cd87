// The start: does what the Unity player does and no more. It sets the persistent data and Resources folders, starts the
// game server stand-in on a free loopback port (not with --no-server), registers the game's scenes, loads the first one
// and runs frames (in real time while no command runs) until `quit`, a closed standard input, or Application.Quit.
// Idle Cats by default; --game template starts the template game.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int gameArg = Array.IndexOf(args, "--game");
            if (gameArg >= 0 && gameArg + 1 < args.Length && args[gameArg + 1] == "template") // its save and server data under <data>/template
                return Run(args, "template", TemplateGame.GameData, TemplateGame.Boot, TemplateGame.RunUntilSettled, new TemplateCommands());
            return Run(args, "", IdleCatsGame.GameData, IdleCatsGame.Boot, IdleCatsGame.RunUntilSettled, new Commands());
        }

        // Runs a game: its save under <data>/<folder>/persistent, the server stand-in's data under <data>/<folder>/server
        // (<data> is --data DIR, or else "data" beside the program), commands read once its boot settled.
        public static int Run(string[] args, string folder, string gameData, Action<string> boot, Action settle, Commands commands)
        {
            bool server = Array.IndexOf(args, "--no-server") < 0;
            int dataArg = Array.IndexOf(args, "--data");
            string data = Path.Combine(dataArg >= 0 && dataArg + 1 < args.Length ? args[dataArg + 1] : Path.Combine(AppContext.BaseDirectory, "data"), folder);
            Application.persistentDataPath = Path.Combine(data, "persistent");
            Resources.path = Path.Combine(AppContext.BaseDirectory, "Resources");
            int port = FreePort();
            if (server) Server.GameServer.Start(port, Path.Combine(data, "server"), Resources.path, gameData);
            Console.WriteLine($"Save: {Application.persistentDataPath}  Server: {(server ? $"http://127.0.0.1:{port}/ data in {Path.Combine(data, "server")}" : "not started")}");

            var lines = new BlockingCollection<string>();
            new Thread(() => { string line; while ((line = Console.ReadLine()) != null) lines.Add(line); lines.CompleteAdding(); }) { IsBackground = true }.Start();
            try
            {
                boot($"http://127.0.0.1:{port}/");
                bool settled = false;
                while (!Application.isQuitRequested)
                {
                    if (lines.TryTake(out var line, 0))
                    {
                        if (!settled) { settle(); settled = true; }
                        if (!commands.Run(line)) Application.Quit();
                    }
                    else if (lines.IsCompleted) Application.Quit();
                    else { PlayerLoop.Step(); Thread.Sleep((int)(PlayerLoop.FrameDelta * 1000)); }
                }
                for (int i = 0; i < 50; i++) { PlayerLoop.Step(); Thread.Sleep(10); } // the saves sent on quit reach the server
            }
            finally
            {
                if (server) Server.GameServer.Stop();
            }
            return 0;
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
