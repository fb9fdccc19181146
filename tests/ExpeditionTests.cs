using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Expedition;
using TORVATRA.Game.Touken.Home;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ExpeditionTests : SwordTest
    {
        ConfConquestManager conquest;
        ConfPartyDataManager parties;

        [Fact]
        public void PartyLeavesIsFinishedByTheDebugShortcutAndComesBackWithTheReward()
        {
            string serial = PartyTwoAway();

            // The debug panel's expedition shortcut finishes it; the expedition screen shows it finished.
            Screens.DebugPanel().DebugChenge(true, false);
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Contains("Notice")));
            Assert.Contains("POST /dummylogin/conquest 200", Requests);
            ExpeditionScreen();
            Assert.True(Scene.RunUntil(() => parties.getPartyData(2).isStatusComplete(SingletonMonoBehaviour<ApptimeManager>.Instance.now)));

            // The home finds the finished party and completes it: the party waits again, the reward is in.
            Screens.HomeScreen().StartUpdateWithoutNewsCheck();
            Assert.True(Scene.RunUntil(() => conquest.conquestCompleteReceiveData != null));
            var reply = conquest.conquestCompleteReceiveData;
            Assert.True(parties.getPartyData(2).isWaiting());
            Assert.Equal("1", reply["item"]["1"]["num"].ToString());
            Assert.Equal("990", reply["resource"]["charcoal"].ToString()); // 1000, the mission's 10, the forge's 50 taken, the field's 30
            Assert.Equal("20", reply["sword"][serial]["exp"].ToString());
            Assert.Empty(reply["summary"].Keys);
        }

        [Fact]
        public void PartyAwayIsCalledBackFromTheExpeditionScreen()
        {
            PartyTwoAway();
            var screen = ExpeditionScreen(); // the screen again, as its reload after the start reads it
            screen.SelectedEraId = 1;
            screen.SelectedAreaId = 1;

            screen.StartCoroutine(screen.SendStopQuest());
            SkipEndScroll(screen);
            Assert.True(Scene.RunUntil(() => conquest.CancelData.canceled));

            Assert.Equal(2, conquest.CancelData.canceled_party_no);
            Assert.True(parties.getPartyData(2).isWaiting());
            Assert.Empty(screen.data["summary"].Keys);
            Assert.Contains("POST /conquest/cancel 200", Requests);
        }

        [Fact]
        public void APigeonBoughtInTheShopBringsThePartyBackAtOnce()
        {
            string serial = PartyTwoAway();
            var shop = ShopTests.ShopScreen();
            shop.SendPaymentInfo(4); // the pigeon
            Assert.True(Scene.RunUntil(() => Player.item[21] == 1));

            var screen = ExpeditionScreen();
            screen.SelectedEraId = 1;
            screen.SelectedAreaId = 1;
            var pigeon = screen.GetComponent<ExpeditionPigeon>();
            pigeon.mUsePigeonPop = new GameObject("UsePigeonPop");
            pigeon.UsePigeonPopYesBtn();
            SkipEndScroll(screen);
            Assert.True(Scene.RunUntil(() => conquest.conquestCompleteReceiveData != null));

            Assert.Equal(0, Player.item[21]);
            Assert.Equal(2, conquest.FinishData.finished_party_no);
            Assert.Equal("20", conquest.conquestCompleteReceiveData["sword"][serial]["exp"].ToString());
            Assert.Equal("1", Call("/conquest")["party"]["2"]["status"].ToString()); // waiting again
        }

        /// <summary>
        /// A new player with its first sword (3) in party 1; party 2 opened by the first mission's reward,
        /// claimed on the mission screen; a forged sword set into it by the formation screen's call; and
        /// party 2 sent from the expedition screen to the first field of the first era: that sword's serial id.
        /// </summary>
        string PartyTwoAway()
        {
            BootWithMasterData();
            GiveFirstSword(3);
            conquest = Scene.Add<ConfConquestManager>(c =>
            {
                c.FinishData = ScriptableObject.CreateInstance<ConquestFinishedData>();
                c.CancelData = ScriptableObject.CreateInstance<ConquestCanceledData>();
            });
            parties = SingletonMonoBehaviour<ConfPartyDataManager>.Instance;
            // The end scroll's prefab (the bundle holds it blank) with what SetEndScroll and UsePigeon read of it.
            var end = (GameObject)ScreenAssets.Load(false, "Touken/Prefabs/Effects/Expedition/ExpeditionEndAnimation.prefab").Values.Single();
            end.AddComponent<Animator>();
            end.AddComponent<PartySwordManager>().partyIcons = new GameObject[0];
            Scene.Add<SwordIconDownloadManager>();
            ScreenAssets.PrepareSwordSprites();
            MissionTests.Prepare();
            MissionTests.OpenMissions().clearButton(new GameObject("1", typeof(Toggle)));
            Assert.True(Scene.RunUntil(() => Player.max_party == 2));
            string serial = ForgeSword();
            Call("/party/setsword", new Dictionary<string, string> { ["party_no"] = "2", ["order"] = "1", ["serial_id"] = serial });

            var screen = ExpeditionScreen();
            screen.SelectedEraId = 1;
            screen.SelectedAreaId = 1;
            screen.SelectedPartyId = 2; // as the screen's first load picks it (setPartyParam)
            screen.StartCoroutine(screen.SendQuestInfo());
            Assert.True(Scene.RunUntil(() => parties.getPartyData(2).isConquest()));
            var now = SingletonMonoBehaviour<ApptimeManager>.Instance.now;
            Assert.InRange((parties.getPartyData(2).finishedAt - now).TotalMinutes, 19.9, 20);
            Assert.Equal(screen.data["now"].ToString(), screen.StartTime[1]);
            return serial;
        }

        /// <summary>The party's end scroll (ExpeditionPigeon.SetEndScroll, UsePigeon) shown, then tapped away as a player skips it.</summary>
        static void SkipEndScroll(ExpenditionManager screen)
        {
            var pigeon = screen.GetComponent<ExpeditionPigeon>();
            Assert.True(Scene.RunUntil(() => pigeon.mCompleteScrollPos.activeSelf));
            pigeon.mCompleteScrollPos.GetComponent<Toggle>().isOn = true;
        }

        /// <summary>
        /// The expedition screen asking for /conquest. Its OnEnable builds the whole screen from bundles
        /// and prefabs that the stand-in serves blank, so the manager stays disabled and gets the three
        /// fields OnEnable sets before the screen's own GetQuestInfo runs.
        /// </summary>
        ExpenditionManager ExpeditionScreen()
        {
            var go = Scene.Hidden("Expedition");
            var manager = go.AddComponent<ExpenditionManager>();
            manager.enabled = false;
            var objects = go.AddComponent<ExpeditionObjects>();
            var pigeon = go.AddComponent<ExpeditionPigeon>();
            go.AddComponent<HeaderContentsManager>();
            objects.PartySelectBtn = new GameObject("PartySelect", typeof(Toggle));
            objects.PartyReturnBtn = new GameObject("PartyReturn", typeof(Toggle));
            objects.PartySelectScroll = Scene.Hidden("PartySelectScroll");
            objects.PartySelectScroll.AddComponent<CustomScroll>();
            objects.CanceledData = SingletonMonoBehaviour<ConfConquestManager>.Instance.CancelData;
            pigeon.mCompleteBtn = new GameObject("Complete", typeof(Toggle), typeof(TabEvent));
            pigeon.mCompleteScrollPos = Scene.Hidden("CompleteScrollPos");
            pigeon.mCompleteScrollPos.AddComponent<Toggle>();
            go.SetActive(true);
            Scene.SetField(manager, "eo", objects);
            Scene.SetField(manager, "ep", pigeon);
            Scene.SetField(manager, "summary", new Dictionary<int, PartyStatusData>());
            manager.StartCoroutine(manager.GetQuestInfo());
            Assert.True(Scene.RunUntil(() => manager.data != null));
            return manager;
        }
    }
}
