using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Expedition;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Home;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ExpeditionTests : SwordScreenTest
    {
        ConfConquestManager conquest;
        ConfPartyDataManager parties;
        PartySwordManager endScroll;

        /// <summary>
        /// Party 2 away, finished by the debug shortcut, comes back through the home's completion (/conquest/complete)
        /// with the field's reward; its end scroll shows the party's swords with their levels (party.slot).
        /// </summary>
        [Fact]
        public void PartyLeavesIsFinishedByTheDebugShortcutAndComesBackWithTheReward()
        {
            string serial = PartyTwoAway();
            endScroll.partyIcons = Enumerable.Range(1, 6).Select(n => PartyIcon(endScroll.transform)).ToArray();

            // The debug panel's expedition shortcut finishes it; the expedition screen shows it finished.
            Screens.DebugPanel().DebugChenge(true, false);
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Contains("Notice")));
            Assert.Contains("POST /dummylogin/conquest 200", Requests);
            ExpeditionScreen();
            Assert.True(Scene.RunUntil(() => parties.getPartyData(2).isStatusComplete(SingletonMonoBehaviour<ApptimeManager>.Instance.now)));

            // The home finds the finished party and completes it: the party waits again, the reward is in.
            Scene.Add<SwordIconDownloadManager>(); // the home scene's
            var home = Screens.HomeScreen();
            home.StartUpdateWithoutNewsCheck();
            Assert.True(Scene.RunUntil(() => home.ScrollPos.GetComponentInChildren<PartySwordManager>(true)?.data != null));
            var reply = conquest.conquestCompleteReceiveData;
            var icons = home.ScrollPos.GetComponentInChildren<PartySwordManager>(true).partyIcons;
            Assert.Equal(reply["sword"][serial]["level"].ToString(), icons[0].transform.Find("ThumContent").GetComponent<FormationStatus>().mLv.text);
            Assert.False(icons[1].activeSelf); // an empty slot
            Assert.True(parties.getPartyData(2).isWaiting());
            Assert.Equal("1", reply["item"]["1"]["num"].ToString());
            Assert.Equal("990", reply["resource"]["charcoal"].ToString()); // 1000, the mission's 10, the forge's 50 taken, the field's 30
            Assert.Equal("20", reply["sword"][serial]["exp"].ToString());
            Assert.Empty(reply["summary"].Keys);
        }

        /// <summary>
        /// Party 2, opened by the first mission and given a forged sword: the expedition screen's own load (/conquest, its
        /// bundles, party thumbnails, sounds, header and guide) runs to its fade-in, and its party tab swiped to party 2
        /// offers the start. With that sword under repair, the screen opened again does not offer it.
        /// </summary>
        [Fact]
        public void TheExpeditionScreensPartyTabOffersTheStartToPartyTwoButNotWhileItsSwordIsRepaired()
        {
            string serial = PartyTwoFilled();
            ScreenAssets.PrepareHeader();
            Scene.Add<TORVATRA.Game.Touken.Tutorial.TutorialManager>(m => (m.isManualInitialize, m.sceneName) = (true, "TUTORIAL_CONQUEST"));

            var objects = LoadExpeditionScreen();
            objects.PartySelectScroll.GetComponent<PartySelectScroll>().PageChange(); // as the tab's scroll calls it when a swipe ends
            Assert.True(objects.QuestStartBtn.GetComponent<Toggle>().interactable);
            Assert.Equal(string.Empty, objects.PartyStatusText.text);

            UnityEngine.Object.Destroy(objects.gameObject); // the screen left for the repair
            Change(p => p.Swords[int.Parse(serial)].Hp -= 10);
            Call("/repair/repair", new Dictionary<string, string> { ["serial_id"] = serial, ["slot_no"] = "1", ["use_assist"] = "0" });
            objects = LoadExpeditionScreen();
            objects.PartySelectScroll.GetComponent<PartySelectScroll>().PageChange();
            Assert.False(objects.QuestStartBtn.GetComponent<Toggle>().interactable);
            Assert.NotEqual(string.Empty, objects.PartyStatusText.text); // the reason: a sword under repair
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
        /// claimed on the mission screen; a forged sword set into it by the formation screen's call: that
        /// sword's serial id.
        /// </summary>
        string PartyTwoFilled()
        {
            BootWithMasterData();
            GiveFirstSword(3);
            conquest = Scene.Add<ConfConquestManager>(c =>
            {
                c.FinishData = ScriptableObject.CreateInstance<ConquestFinishedData>();
                c.CancelData = ScriptableObject.CreateInstance<ConquestCanceledData>();
            });
            parties = SingletonMonoBehaviour<ConfPartyDataManager>.Instance;
            // The end scroll's prefab (the bundle holds it blank) with what SetEndScroll, UsePigeon and the home read of it.
            var end = (GameObject)ScreenAssets.Load(false, "Touken/Prefabs/Effects/Expedition/ExpeditionEndAnimation.prefab").Values.Single();
            end.AddComponent<Animator>();
            end.AddComponent<RectTransform>();
            endScroll = end.AddComponent<PartySwordManager>();
            endScroll.partyIcons = new GameObject[0];
            ScreenAssets.PrepareSwordIcons();
            ScreenAssets.PrepareSwordSprites();
            MissionTests.Prepare();
            MissionTests.OpenMissions().clearButton(new GameObject("1", typeof(Toggle)));
            Assert.True(Scene.RunUntil(() => Player.max_party == 2));
            string serial = ForgeSword();
            Call("/party/setsword", new Dictionary<string, string> { ["party_no"] = "2", ["order"] = "1", ["serial_id"] = serial });
            return serial;
        }

        /// <summary>Party 2 filled (PartyTwoFilled) and sent from the expedition screen to the first field of the first era: that sword's serial id.</summary>
        string PartyTwoAway()
        {
            string serial = PartyTwoFilled();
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

        /// <summary>
        /// The expedition screen as its scene holds it, its own load (OnEnable) run to its fade-in: the objects its load fills
        /// (the filled ExpeditionObjects; each countdown under its area, the drop item places, the party panel's six
        /// thumbnails with their parts, the party tabs 2 to 4 (2 on), the party's status views, the start button), era 1's area 1 picked, the
        /// party panel hidden with its tab scroll on it, the pigeon and the header.
        /// </summary>
        ExpeditionObjects LoadExpeditionScreen()
        {
            var go = Scene.Hidden("Expedition");
            var manager = go.AddComponent<ExpenditionManager>();
            (manager.SelectedEraId, manager.SelectedAreaId) = (1, 1); // as the scene holds them
            var objects = Filled(go.AddComponent<ExpeditionObjects>(), 1);
            foreach (var field in typeof(ExpeditionObjects).GetFields().Where(f => f.FieldType == typeof(List<GameObject>)))
                field.SetValue(objects, new List<GameObject>());
            objects.ConquestTimes = Enumerable.Range(1, 4).Select(i =>
            {
                var time = Scene.Text("ConquestTime" + i);
                time.transform.SetParent(new GameObject("Area" + i).transform, false);
                return time.gameObject;
            }).ToArray();
            objects.QuestDifficultObjs = new GameObject[0];
            objects.dropItemObj = Enumerable.Range(1, 3).Select(i => new GameObject("DropItem" + i)).ToList();
            objects.scrollThumContent = Enumerable.Range(1, 6).Select(i => Parts(new GameObject("ThumContent" + i, typeof(Image)),
                "TypeBg/TextImage", "SakuraBg", "SpecialIcon", "StatusIcon", "SakuraAnimContent", "Fatigue/FatigueIcon", "FatigueIconBg")).ToList();
            objects.PartySelectBtn = new GameObject("PartySelect", typeof(Toggle));
            objects.PartyReturnBtn = new GameObject("PartyReturn", typeof(Toggle));
            objects.QuestStartBtn = new GameObject("QuestStart", typeof(Animator), typeof(Toggle));
            var tab = new[] { "2", "3", "4" }.Select(n => new GameObject(n, typeof(Toggle))).ToList();
            objects.PartySelectTabContent = Scene.Add<TORVATRA.Game.Touken.Common.PartySelectTabScriptManager>(t =>
                (t.PartySelectTab1, t.PartySelectTab2, t.PartySelectTab3) = (tab[0].GetComponent<Toggle>(), tab[1].GetComponent<Toggle>(), tab[2].GetComponent<Toggle>())).gameObject;
            objects.ParamContent = Scene.Make<ExpeditionPartyStatusManager>("Param");
            foreach (var view in typeof(ExpeditionPartyStatusManager).GetFields())
                view.SetValue(objects.ParamContent, Scene.Add<ExpeditionPartyStatusView>(v =>
                    (v.statusName, v.meter, v.num) = (view.Name.Replace("Status", ""), v.gameObject.AddComponent<Image>(), Scene.Text())));
            objects.PartySelectContent.SetActive(false);
            var scroll = Scene.Scroll("PartySelectScroll", 3);
            scroll.transform.parent.SetParent(objects.PartySelectContent.transform, false);
            var partyScroll = scroll.gameObject.AddComponent<PartySelectScroll>();
            (partyScroll.prevBtn, partyScroll.NextBtn, partyScroll.scrollObj, partyScroll.scriptObj, partyScroll.party) =
                (new GameObject("Prev"), new GameObject("Next"), scroll.gameObject, go, tab);
            objects.PartySelectScroll = scroll.gameObject;
            var pigeon = go.AddComponent<ExpeditionPigeon>();
            pigeon.mCompleteBtn = new GameObject("Complete", typeof(Toggle), typeof(TabEvent));
            Filled(go.AddComponent<HeaderContentsManager>());
            go.SetActive(true);
            Assert.True(Scene.RunUntil(() => manager.swr_se_004 != null && !objects.PartySelectContent.activeSelf));
            Assert.True(TORVATRA.Game.Touken.Tutorial.TutorialManager.Instance.isTutorial); // the load's end placed the guide
            return objects;
        }

        /// <summary>
        /// A sword's place on the end scroll as the prefab holds it: its ThumContent card (a filled FormationStatus)
        /// with the status icon, sakura background, special icon and sakura animation that setExpeditionScroll sets.
        /// </summary>
        static GameObject PartyIcon(Transform scroll)
        {
            var icon = new GameObject("PartyIcon");
            icon.transform.SetParent(scroll, false);
            var card = Status("ThumContent");
            card.transform.SetParent(icon.transform, false);
            Parts(card.gameObject, "StatusIcon", "SakuraBg", "SpecialIcon", "SakuraAnimContent");
            return icon;
        }

        /// <summary>Children of the object, each with an Image, by path ("Fatigue/FatigueIcon": FatigueIcon under Fatigue).</summary>
        static GameObject Parts(GameObject on, params string[] paths)
        {
            foreach (string path in paths)
            {
                Transform parent = on.transform;
                foreach (string name in path.Split('/'))
                {
                    Transform child = parent.Find(name);
                    if (child == null)
                    {
                        child = new GameObject(name, typeof(Image)).transform;
                        child.SetParent(parent, false);
                    }
                    parent = child;
                }
            }
            return on;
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
