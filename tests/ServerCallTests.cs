using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zaltanix.Core.Analytics;
using Zaltanix.Game;
using Zenject;
using zaltanix;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls.inapp;
using zaltanix.kernel;

namespace Tests
{
    public class ServerCallTests
    {
        [Fact]
        public void LoginOrRegisterRegistersThenLogsInAndAFailedCallGetsTheServersErrorCode()
        {
            string data = Path.Combine(Path.GetTempPath(), "zx-server-" + Guid.NewGuid().ToString("N"));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server.GameServer.Start(port, data, data);
            try
            {
                var first = Start(port, data);                                   // no user id yet: registers
                string id = first.Resolve<IGameStaticModel>().LocalUserId;
                Assert.False(string.IsNullOrEmpty(id));
                Assert.Equal(id, first.Resolve<UserModel>("localplayer").id_user);
                Assert.Single(Directory.GetFiles(Path.Combine(data, "users")));

                var second = Start(port, data);                                  // the next start logs in with the stored id
                Assert.Equal(id, second.Resolve<UserModel>("localplayer").id_user);
                Assert.Single(Directory.GetFiles(Path.Combine(data, "users")));

                var call = second.Resolve<CallInGame>();                         // a pack the static data does not hold
                call.inGame = "NO_SUCH_PACK";
                int failedWith = 0;
                call.Call(reply => failedWith = -1, reply => failedWith = reply.errorCode);
                RunFrames(() => failedWith != 0);
                Assert.Equal(ErrorCodes.InGameNotFound, failedWith);
            }
            finally
            {
                Server.GameServer.Stop();
                Directory.Delete(data, true);
            }
        }

        // A start of the program: the project context and a first scene whose entry task is TaskLoginOrRegister.
        static DiContainer Start(int port, string data)
        {
            PlayerLoop.Reset();
            Application.persistentDataPath = Path.Combine(data, "persistent");
            var settings = ScriptableObject.CreateInstance<KernelSettings>();
            settings.scenes = new List<SceneModel> { new SceneModel { id = 0, sceneName = "Login", sceneControllerName = "LoginController" } };
            SceneManager.Register("Login", 0, () => KernelScenes.BuildScene("LoginController", typeof(TaskLoginOrRegister)));
            var installer = KernelScenes.BuildProjectContext(settings);
            installer.coreServerSettings = ScriptableObject.CreateInstance<CoreServerSettings>();
            installer.coreServerSettings.serverAddress = $"http://127.0.0.1:{port}/";
            installer.analyticsSettings = ScriptableObject.CreateInstance<AnalyticsSettings>();
            var context = installer.GetComponent<ProjectContext>();
            context.Installers.Add(installer.gameObject.AddComponent<DIGameDataInstaller>());
            SceneManager.LoadScene("Login");
            var kernel = ProjectContext.Instance.Container.Resolve<Kernel>();
            RunFrames(() => kernel.currentScene?.sceneController?.enterTasks.bootCompleted == true);
            Assert.True(kernel.currentScene.sceneController.enterTasks.bootCompleted);
            return ProjectContext.Instance.Container;
        }

        static void RunFrames(Func<bool> done)
        {
            for (int i = 0; i < 1000 && !done(); i++)
            {
                PlayerLoop.Step();
                Thread.Sleep(5);
            }
        }
    }
}
