/*
 * Takes a new player from boot, through the world list, into registration against the test server,
 * and checks the scenes loaded, the requests logged and the Player data after each step.
 * WorldScene builds the World scene on the boot scene's conf, next scene and login data.
 * PrepareWorlds must run before WorldManager.Load so that the loaded world prefabs already carry
 * the Button and World components the list reads. RegisterScene builds the name view and sword
 * choice on the shared Player. Tests clear LoadedScenes between stages so that each check sees
 * only what the later step loaded.
 */
using System.Linq;
using TORVATRA.Game.Touken.Boot;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Register;
using TORVATRA.Game.Touken.World;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using LoadedScenes = UnityEngine.SceneManagement.SceneManager;

namespace Tests
{
    public class RegisterTests : ServerTest
    {
        /// <summary>
        /// The World scene a new player's boot ends in: its WorldManager with the BootManager and Auth it
        /// hands the boot back to, set as the boot scene's are (the login's world list in the one LoginAPI asset).
        /// </summary>
        WorldManager WorldScene(Host.BootScene scene)
        {
            var bootScene = scene.Boot;
            // The conf is read by reflection so that the World scene's BootManager and
            // WorldManager share the boot scene's ToukenConf instance.
            var conf = (ToukenConf)Scene.Field(bootScene, "conf");
            // The object is built hidden and activated only at the end, once every component and
            // field is in place.
            var world = Scene.Hidden("World");
            world.AddComponent<Animator>();
            var boot = world.AddComponent<BootManager>();
            Scene.SetField(boot, "conf", conf);
            Scene.SetField(boot, "NextScene", Scene.Field(bootScene, "NextScene"));
            boot.ncmbObj = bootScene.ncmbObj;
            world.AddComponent<Auth>().LoginAPIData = scene.Auth.LoginAPIData;
            var manager = world.AddComponent<WorldManager>();
            manager.conf = conf;
            manager.LoginAPIData = scene.Auth.LoginAPIData;
            // The world list's scroll: one node of five places.
            var scroll = Scene.Scroll("ScrollContent", 1);
            Scene.SetField(manager, "ScrollContent", scroll);
            // Nodes holds the scroll's only child, the node the world list places its worlds into.
            Scene.SetField(manager, "Nodes", new[] { scroll.transform.GetChild(0).gameObject });
            Scene.Fill(manager);
            world.SetActive(true);
            return manager;
        }

        /// <summary>
        /// The worlds' prefabs (world001, world002: the stand-in's worlds) as the bundle holds them once
        /// loaded, given what WorldManager's list and World find on them: the button with its gauge.
        /// </summary>
        static void PrepareWorlds()
        {
            var paths = new[] { "Touken/Prefabs/World/world001.prefab", "Touken/Prefabs/World/world002.prefab" };
            var assets = ScreenAssets.Load(false, paths);
            for (int i = 0; i < paths.Length; i++)
            {
                var prefab = (GameObject)assets[paths[i]];
                prefab.AddComponent<RectTransform>();
                prefab.AddComponent<CanvasRenderer>();
                prefab.AddComponent<Button>();
                var world = prefab.AddComponent<World>();
                // Index 0 gives "1" and index 1 gives "2", so each path's position fixes its world
                // id.
                world.WorldId = (i + 1).ToString();
                world.Gauge = new GameObject("Gauge", typeof(Slider));
            }
        }

        /// <summary>The Register scene's name view and first-sword choice, with two swords to choose from.</summary>
        static RegisterManager RegisterScene()
        {
            return Scene.Add<RegisterManager>(r =>
            {
                Scene.Fill(r);
                Scene.SetField(r, "conf", Player);
                r.RegisterState = r.gameObject.AddComponent<Animator>();
                // Both views start off, so a test can tell which one the name step turns on: the
                // popup on refusal, or the sword choice on acceptance.
                r.ngWordPopup.SetActive(false);
                r.CharaSelectViwe.SetActive(false);
                r.ScrollContent.transform.SetParent(new GameObject("ScrollArea").transform, false);
                r.ScrollContent.AddComponent<RectTransform>();
                r.customScroll = r.ScrollContent.AddComponent<CustomScroll>();
                // Two nodes, swords 3 and 7; with NodeCount set to 1 the registered secretary is
                // 7, the second node.
                foreach (int swordId in new[] { 3, 7 })
                {
                    var node = new GameObject("Sword" + swordId);
                    node.transform.SetParent(r.ScrollContent.transform, false);
                    node.AddComponent<SwordParam>().swordId = swordId;
                }
                r.Voice = r.gameObject.AddComponent<AudioSource>();
            });
        }

        [Fact]
        public void NewPlayerEntersAWorldThenGivesANameAndGetsTheFirstSword()
        {
            var bootScene = Boot();
            // The boot of a player with no account ends by loading World; clearing the list lets
            // the later check see only Notice.
            Assert.Equal(new[] { "World" }, LoadedScenes.LoadedScenes);
            LoadedScenes.LoadedScenes.Clear();

            // The world list loads its worlds' prefabs and shows them (LoadSmb, StartSmb); world 1 is tapped.
            var world = WorldScene(bootScene);
            PrepareWorlds();
            Scene.RunCoroutine(world, world.Load());
            world.Run();
            var worlds = (GameObject[])Scene.Field(world, "World");
            // The list shows world 2 first, so worlds[1] is world 1.
            Assert.Equal(new[] { "2", "1" }, worlds.Select(w => w.GetComponent<World>().WorldId));
            Assert.All(worlds, w => Assert.True(w.GetComponent<Button>().interactable));
            worlds[1].GetComponent<World>().Register();
            Assert.True(Scene.RunUntil(() => LoadedScenes.LoadedScenes.Count > 0));
            Assert.Equal(new[] { "Notice" }, LoadedScenes.LoadedScenes);
            Assert.Contains("POST /login/spworld 200", Requests);
            // Entering the world marks the player as in play, but the name stays empty until
            // registration.
            Assert.True(Player.isGamePlay);
            Assert.Equal(string.Empty, Player.name);

            var register = RegisterScene();
            register.TextField.text = "Hikari";
            register.UserNameRegister();
            // The sword choice view opens only once the name is accepted.
            Assert.True(Scene.RunUntil(() => register.CharaSelectViwe.activeSelf));
            Assert.Equal("Hikari", Player.name);
            Assert.False(register.ngWordPopup.activeSelf);

            register.customScroll.NodeCount = 1;
            register.SwordRegister();
            // This polls until the sword registration sets a secretary id.
            Assert.True(Scene.RunUntil(() => Player.secretary != 0));
            Assert.Equal(7, Player.secretary);
            Assert.NotEqual(0, Player.secretary_serial_id);
            Assert.True(TORVATRA.Game.Touken.Tutorial.Tutorial.isCompelte((uint)Player.tutorial,
                TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_FAVORITE_SWORD));
        }

        /// <summary>
        /// A world that fills between the list and the entry (another player took its last place): the entry's
        /// refusal marks it full and the registration ends, with one request, where it was asked again without end.
        /// </summary>
        [Fact]
        public void AWorldThatFillsBeforeTheEntryEndsTheRegistration()
        {
            Boot();
            EnterWorldOne();
            // Removing the stored credentials makes the second boot a new player again, after
            // EnterWorldOne has already put one player in world 1.
            GameDataManager.Delete("sp_id");
            GameDataManager.Delete("passwd");
            PlayerLoop.Reset();
            var world = WorldScene(Boot());
            PrepareWorlds();
            Scene.RunCoroutine(world, world.Load());
            world.Run();
            Requests.Clear();
            LoadedScenes.LoadedScenes.Clear();

            int capacity = GameServer.Store.Worlds[0].Capacity;
            // Capacity 1 with one player already inside fills world 1 between the list and the
            // entry; the finally restores the old capacity even if Register throws.
            GameServer.Store.Worlds[0].Capacity = 1;
            try
            {
                Scene.RunCoroutine(world, world.Register("1"));
            }
            finally
            {
                GameServer.Store.Worlds[0].Capacity = capacity;
            }
            // A single logged request shows the entry was tried once and not repeated.
            Assert.Equal(new[] { "POST /login/spworld 200" }, Requests);
            // The refused entry leaves world 1 with value 100 in the login data's world list.
            Assert.Equal(100, world.LoginAPIData.data.world_list["1"].value);
            Assert.Empty(LoadedScenes.LoadedScenes);
        }

        [Fact]
        public void AnEmptyNameOpensTheRefusalPopupWithoutARequest()
        {
            BootRegistered();
            var register = RegisterScene();
            register.TextField.text = "";

            register.UserNameRegister();
            // Nothing is awaited here, so a fixed five frames gives the coroutine time to act.
            PlayerLoop.RunFrames(5);

            Assert.True(register.ngWordPopup.activeSelf);
            // The register button stays usable so the player can enter another name.
            Assert.True(register.UserNameRegisterBt.interactable);
            Assert.DoesNotContain(Requests, r => r.Contains("/user/name"));
        }

        [Fact]
        public void ANameOfSpacesIsRefusedByTheServerAndNotKept()
        {
            BootRegistered();
            var register = RegisterScene();
            register.TextField.text = "   ";

            register.UserNameRegister();
            Assert.True(Scene.RunUntil(() => register.ngWordPopup.activeSelf));

            // Spaces get past the client's empty check and reach the server, which answers 200 yet
            // the name is not kept.
            Assert.Contains("POST /user/name 200", Requests);
            Assert.Equal(string.Empty, Player.name);
            Assert.False(register.CharaSelectViwe.activeSelf);
        }
    }
}
