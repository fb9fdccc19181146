using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.Boot;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Test;
using TORVATRA.Game.Touken.Util;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DebugToolTests : ServerTest
    {
        [Fact]
        public void DebugBootLogsTheScenesAccountIntoItsWorldAndAsksForTheGameStart()
        {
            BootRegistered();
            GiveFirstSword(3);
            Call("/user/name", new Dictionary<string, string> { ["text_id"] = "Debugger" });
            Player.name = null;
            string userId = Auth.playingUserId;
            Auth.playingUserId = null;
            lock (Requests) Requests.Clear();

            // The debug scene's boot object, its fields set as the scene holds them, and the managers its preload
            // and story bundle step find.
            Scene.Add<TORVATRA.Game.Touken.Common.PoolManager>();
            Scene.Add<TORVATRA.Game.Touken.ADV.AdvManager>();
            var go = Scene.Hidden("DebugBoot");
            go.AddComponent<Auth>();
            var debugBoot = go.AddComponent<DebugBoot>();
            var conf = ScriptableObject.CreateInstance<ToukenConf>();
            conf.AssetBundleUrl = Server.BaseUrl + UrlUtil.GetAssetBundleBasePath();
            var fields = new Dictionary<string, object>
            {
                ["userId"] = GameDataManager.Load<string>("sp_id"),
                ["passwd"] = GameDataManager.Load<string>("passwd"),
                ["StartViewName"] = "Home",
                ["conf"] = conf,
                ["playerData"] = Player,
            };
            foreach (var field in fields)
                Scene.SetField(debugBoot, field.Key, field.Value);
            go.SetActive(true);

            // Its own reading of the game start fills the player's data, the training lists included.
            Assert.True(Scene.RunUntil(() => Player.name == "Debugger"));
            Assert.Empty(Player.leave);

            // Its own bundle set-up from the scene's ToukenConf, then the login with the scene's account.
            Assert.Equal(new[] { "GET /sp/1.0.0/asset/android/def/Android 200", "GET /sp/1.0.0/asset/android/def/MainManifest.json 200",
                "GET /login/sp/ 200", "POST /login/sp/ 200", "POST /login/start 200" }, Requests.Take(5));
            Assert.Equal(userId, Auth.playingUserId);
            Assert.Equal(0.4f, PlayerPrefs.GetFloat("MUSIC"));
            // The session it opened was taken (a refused one ends on the scene TokenError); it opens the view named.
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Count > 0));
            Assert.Equal(new[] { "Home" }, UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }
    }
}
