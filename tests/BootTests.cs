using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using Host;
using Xunit;
using LoadedScenes = UnityEngine.SceneManagement.SceneManager;

namespace Tests
{
    public class BootTests : EngineTest
    {
        readonly GameServerHost server;
        readonly List<string> requests = new List<string>();

        public BootTests()
        {
            server = GameServerHost.Start(Path.Combine(DataPath, "server"));
            server.Requested += line => { lock (requests) requests.Add(line); };
        }

        public override void Dispose()
        {
            server.Dispose();
            base.Dispose();
        }

        BootScene Boot()
        {
            var scene = BootScene.Build(Path.Combine(AppContext.BaseDirectory, "settings.json"), server.BaseUrl,
                Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
            scene.Start();
            Assert.True(scene.RunUntilSceneLoaded());
            return scene;
        }

        [Fact]
        public void NewPlayerGetsAGuestAccountLogsInAndReachesTheNextScene()
        {
            Boot();

            Assert.Equal(new[] { "World" }, LoadedScenes.LoadedScenes);
            Assert.Contains("POST /sp/guest 200", requests);
            Assert.Contains("GET /login/sp/ 200", requests);
            Assert.Equal("Guest", GameDataManager.Load<string>("PlayType"));
            Assert.NotEmpty(GameDataManager.Load<string>("passwd"));
        }

        [Fact]
        public void SavedAccountWithAWrongPasswordEndsOnTheErrorScene()
        {
            GameDataManager.Save("PlayType", "Guest");
            GameDataManager.Save("sp_id", "100000001");
            GameDataManager.Save("passwd", "wrong");

            var scene = Boot();

            Assert.Equal(new[] { "Error" }, LoadedScenes.LoadedScenes);
            Assert.True(scene.Auth.HasError);
            Assert.DoesNotContain(requests, r => r.Contains("/sp/guest"));
        }
    }
}
