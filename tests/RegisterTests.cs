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
        /// hands the boot back to, set as the boot scene's are.
        /// </summary>
        WorldManager WorldScene(BootManager bootScene)
        {
            var conf = (ToukenConf)Scene.Field(bootScene, "conf");
            var world = Scene.Hidden("World");
            world.AddComponent<Animator>();
            var boot = world.AddComponent<BootManager>();
            Scene.SetField(boot, "conf", conf);
            Scene.SetField(boot, "NextScene", Scene.Field(bootScene, "NextScene"));
            boot.ncmbObj = bootScene.ncmbObj;
            world.AddComponent<Auth>().LoginAPIData = ScriptableObject.CreateInstance<LoginAPI>();
            var manager = world.AddComponent<WorldManager>();
            manager.conf = conf;
            Scene.SetField(manager, "EventSystem", new GameObject("EventSystem"));
            world.SetActive(true);
            return manager;
        }

        /// <summary>The Register scene's name view and first-sword choice, with two swords to choose from.</summary>
        static RegisterManager RegisterScene()
        {
            return Scene.Add<RegisterManager>(r =>
            {
                Scene.Fill(r);
                Scene.SetField(r, "conf", Player);
                r.RegisterState = r.gameObject.AddComponent<Animator>();
                r.ngWordPopup.SetActive(false);
                r.CharaSelectViwe.SetActive(false);
                r.ScrollContent.transform.SetParent(new GameObject("ScrollArea").transform, false);
                r.ScrollContent.AddComponent<RectTransform>();
                r.customScroll = r.ScrollContent.AddComponent<CustomScroll>();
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
            Assert.Equal(new[] { "World" }, LoadedScenes.LoadedScenes);
            LoadedScenes.LoadedScenes.Clear();

            var world = WorldScene(bootScene.Boot);
            world.StartCoroutine(world.Register("1"));
            Assert.True(Scene.RunUntil(() => LoadedScenes.LoadedScenes.Count > 0));
            Assert.Equal(new[] { "Notice" }, LoadedScenes.LoadedScenes);
            Assert.Contains("POST /login/spworld 200", Requests);
            Assert.True(Player.isGamePlay);
            Assert.Equal(string.Empty, Player.name);

            var register = RegisterScene();
            register.TextField.text = "Hikari";
            register.UserNameRegister();
            Assert.True(Scene.RunUntil(() => register.CharaSelectViwe.activeSelf));
            Assert.Equal("Hikari", Player.name);
            Assert.False(register.ngWordPopup.activeSelf);

            register.customScroll.NodeCount = 1;
            register.SwordRegister();
            Assert.True(Scene.RunUntil(() => Player.secretary != 0));
            Assert.Equal(7, Player.secretary);
            Assert.NotEqual(0, Player.secretary_serial_id);
            Assert.True(TORVATRA.Game.Touken.Tutorial.Tutorial.isCompelte((uint)Player.tutorial,
                TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_FAVORITE_SWORD));
        }

        [Fact]
        public void AnEmptyNameOpensTheRefusalPopupWithoutARequest()
        {
            BootRegistered();
            var register = RegisterScene();
            register.TextField.text = "";

            register.UserNameRegister();
            PlayerLoop.RunFrames(5);

            Assert.True(register.ngWordPopup.activeSelf);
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

            Assert.Contains("POST /user/name 200", Requests);
            Assert.Equal(string.Empty, Player.name);
            Assert.False(register.CharaSelectViwe.activeSelf);
        }
    }
}
