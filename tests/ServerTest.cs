using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using Host;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A test against the game-server stand-in, started in-process with its own data folder; the client
    /// is set up by the boot scene as the start builds it.
    /// </summary>
    public abstract class ServerTest : EngineTest
    {
        protected readonly GameServerHost Server;
        protected readonly List<string> Requests = new List<string>();

        protected ServerTest()
        {
            Server = GameServerHost.Start(Path.Combine(DataPath, "server"));
            Server.Requested += line => { lock (Requests) Requests.Add(line); };
        }

        public override void Dispose()
        {
            Server.Dispose();
            base.Dispose();
        }

        /// <summary>Builds the boot scene against the server and runs it until it loads a scene.</summary>
        protected BootScene Boot()
        {
            var scene = StartBoot();
            Assert.True(scene.RunUntilSceneLoaded());
            return scene;
        }

        /// <summary>Builds the boot scene against the server, as the start does, and enters the state that starts the boot.</summary>
        protected BootScene StartBoot()
        {
            var scene = BootScene.Build(Path.Combine(AppContext.BaseDirectory, "settings.json"), Server.BaseUrl,
                Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
            scene.Start();
            return scene;
        }

        /// <summary>
        /// A new player's boot, its entry into world 1 (as the World scene makes it), then a second boot
        /// that logs into the world and starts the game: the client holds the session and the player's
        /// data, and the resident managers are up, as on the scene Notice.
        /// </summary>
        protected BootScene BootRegistered()
        {
            Boot();
            EnterWorldOne();
            UnityEngine.PlayerLoop.Reset();
            var scene = Boot();
            Assert.Equal(new[] { "Notice" }, UnityEngine.SceneManagement.SceneManager.LoadedScenes);
            UnityEngine.SceneManagement.SceneManager.LoadedScenes.Clear();
            return scene;
        }

        /// <summary>The saved account's entry into world 1, as the World scene makes it.</summary>
        protected void EnterWorldOne()
        {
            var entry = new UnityEngine.WWWForm();
            entry.AddField("world_id", "1");
            entry.AddField("sp_id", GameDataManager.Load<string>("sp_id"));
            entry.AddField("passwd", GameDataManager.Load<string>("passwd"));
            var register = new UnityEngine.WWW(Server.BaseUrl + "/login/spworld", entry);
            Assert.True(Scene.RunUntil(() => register.isDone));
        }

        /// <summary>A plain behaviour that runs the test's own calls, as a screen runs its requests.</summary>
        sealed class Caller : UnityEngine.MonoBehaviour
        {
        }

        /// <summary>A world call through the client's own request, as a screen makes it (its parameters as a form, or as JSON): the reply.</summary>
        protected static LitJson.JsonData Call(string path, Dictionary<string, string> param = null, bool jsonBody = false)
        {
            var caller = new UnityEngine.GameObject("Caller").AddComponent<Caller>();
            var request = new ToukenAppServerRequest(caller);
            Scene.RunCoroutine(caller, request.api(path, param, jsonBody));
            return request.getReceiveJsonData();
        }

        /// <summary>The waiting present of this item received, as PresentManager.GetPresentInfo receives it and keeps the items.</summary>
        protected static void ReceivePresent(int itemId)
        {
            LitJson.JsonData presents = Call("/receive/list")["receive"];
            string serial = presents.Keys.First(k => presents[k]["item_id"].ToString() == itemId.ToString());
            LitJson.JsonData received = Call("/receive/get", new Dictionary<string, string> { ["serial_ids"] = serial });
            for (int i = 0; i < received["item"].Count; i++)
                Player.item[int.Parse(received["item"][i]["consumable_id"].ToString())] = int.Parse(received["item"][i]["num"].ToString());
        }

        /// <summary>
        /// The first sword, chosen on the Register screen through RegisterManager.SwordRegister's own request
        /// (/tutorial/sword): it goes into party 1 and is the secretary. Its serial id.
        /// </summary>
        protected static int GiveFirstSword(int swordId)
        {
            var node = new UnityEngine.GameObject("Node");
            node.AddComponent<SwordParam>().swordId = swordId;
            var register = Scene.Add<TORVATRA.Game.Touken.Register.RegisterManager>(r =>
            {
                r.customScroll = r.gameObject.AddComponent<CustomScroll>();
                r.customScroll.enabled = false;
                r.customScroll.NodeList = new List<UnityEngine.GameObject> { node };
                r.SwordRegisterModalCloseBt = new UnityEngine.GameObject("Close", typeof(UnityEngine.UI.Toggle)).GetComponent<UnityEngine.UI.Toggle>();
                r.SwordRegisterBt = new UnityEngine.GameObject("Register", typeof(UnityEngine.UI.Toggle)).GetComponent<UnityEngine.UI.Toggle>();
                r.RegisterState = r.gameObject.AddComponent<UnityEngine.Animator>();
                Scene.SetField(r, "conf", Player);
            });
            register.SwordRegister();
            Assert.True(Scene.RunUntil(() => Player.secretary == swordId));
            return Player.secretary_serial_id;
        }

        /// <summary>These steps of the tutorial done, as TutorialManager.RequestForUpdate sends them and keeps the reply.</summary>
        protected static void FinishTutorialSteps(uint steps)
        {
            Player.tutorial = int.Parse(Call("/tutorial/update", new Dictionary<string, string> { ["tutorial"] = steps.ToString() })["tutorial"].ToString());
        }

        /// <summary>The screen's header on the object, as its Initialize leaves it: its texts, on the player's data.</summary>
        protected static HeaderContentsManager Header(UnityEngine.GameObject on)
        {
            var header = on.AddComponent<HeaderContentsManager>();
            header.setPlayerData(Player);
            Scene.SetField(header, "HeaderParam", Scene.Fill(new UnityEngine.GameObject("Header").AddComponent<HeaderScript>()));
            return header;
        }

        protected static PlayerData Player
        {
            get { return SingletonMonoBehaviour<ConfManager>.Instance.PlayerData; }
        }
    }
}
