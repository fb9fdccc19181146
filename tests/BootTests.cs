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
        public void RegisteredPlayerLogsIntoItsWorldAndStartsTheGame()
        {
            Boot();
            var entry = new UnityEngine.WWWForm();
            entry.AddField("world_id", "1");
            entry.AddField("sp_id", GameDataManager.Load<string>("sp_id"));
            entry.AddField("passwd", GameDataManager.Load<string>("passwd"));
            var register = new UnityEngine.WWW(server.BaseUrl + "/login/spworld", entry);
            Assert.True(Scene.RunUntil(() => register.isDone));
            UnityEngine.PlayerLoop.Reset();

            var scene = Boot();

            Assert.Equal(new[] { "Notice" }, LoadedScenes.LoadedScenes);
            Assert.Contains("POST /login/sp/ 200", requests);
            Assert.Contains("POST /login/start 200", requests);
            var player = TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.ConfManager>.Instance.PlayerData;
            Assert.True(player.isGamePlay);
            Assert.Equal(scene.Auth.UserId, TORVATRA.Game.Touken.Boot.Auth.playingUserId);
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
