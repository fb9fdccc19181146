using System;
using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Home;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class HomeTests : SwordTest
    {
        /// <summary>
        /// A player just registered through the Register screen (a first sword that is not sword 3), the battle tutorial
        /// ahead, on the home as its scene holds it: the home's own load (/home, then its bundles with the secretary's
        /// art and voices and the battle tutorial's canvas) runs to its Initialize, which places that canvas.
        /// </summary>
        [Fact]
        public void TheHomeLoadsItsSecretaryThenShowsItsResourcesPresentsAndMissions()
        {
            BootRegistered();
            ScreenAssets.LoadMasterData();
            GiveFirstSword(7);
            Player.charcoal = Player.steel = Player.coolant = Player.file = 0;
            Screens.PrepareHomeGuide();

            var home = Screens.Home(7);
            var status = home.GetComponent<HomePartyStatus>();
            home.enabled = true;
            Assert.True(Scene.RunUntil(() => status.mRNo == 1));

            Assert.Contains("POST /home 200", Requests);
            Assert.Equal(new[] { 1000, 1000, 1000, 1000 }, new[] { Player.charcoal, Player.steel, Player.coolant, Player.file });
            Assert.Equal("3", home.presentNotificationNumber.GetComponent<Text>().text);
            Assert.Equal(1, Player.missionCount);
            GameObject placed = home.GetComponent<HomeTutorial>().mInstanceTutorial;
            Assert.Same(home.GetComponent<HomeTutorial>().mTutorialPos.transform, placed.transform.parent);
            Assert.True(placed.GetComponent<Home_1>().navi.GetComponent<FoxNavi>().TutorialNaviAnim.gameObject.activeSelf);
            Assert.False(home.GetComponent<HomePartyStatus>().enabled);
            Assert.DoesNotContain("Error", UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        /// <summary>
        /// A player past the tutorial whose account the stand-in created a year and a day ago (its created_at, which
        /// /login/start hands the client): the home's own load takes the anniversary calendar too and shows it, with the
        /// day the account was created.
        /// </summary>
        [Fact]
        public void TheHomeOfAnAccountCreatedAYearAgoShowsTheAnniversaryCalendar()
        {
            PastTheTutorial();
            DateTime created = DateTime.Now.AddYears(-1).AddDays(-1);
            Change(p => p.CreatedAt = created.ToString("yyyy-MM-dd HH:mm:ss"));
            PlayerLoop.Reset();
            Boot();
            // The calendar as its bundle holds it once loaded: its headers, bodies, days and effects, the created day's text.
            const string path = "Touken/Prefabs/Home/AnniversaryCalendar.prefab";
            var prefab = (GameObject)ScreenAssets.Load(false, path)[path];
            prefab.AddComponent<Animator>();
            var calendar = prefab.AddComponent<AnniversaryCalender>();
            GameObject[] Parts(int count) => Enumerable.Range(0, count).Select(n => Scene.Hidden("Part" + n)).ToArray();
            calendar.calendarHeader = Parts(3);
            calendar.calendarBody = Parts(3);
            calendar.daysObj = Parts(10);
            calendar.effectObj = Parts(2);
            calendar.InaugurationDayText = Scene.Text("InaugurationDay").gameObject;

            HomeContentsManager home = HomeWithNews();
            Assert.True(Scene.RunUntil(() => home.GetComponent<HomePartyStatus>().mRNo == 1));

            Assert.Equal("AnniversaryCalendar(Clone)", home.anniversaryCalendarPos.transform.GetChild(0).name);
            Assert.True(home.anniversaryCalendarPos.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(calendar.calendarHeader[2].activeSelf && calendar.calendarBody[2].activeSelf);
            Assert.Contains(created.Year + "年\n" + created.Month.ToString("d2") + "月" + created.Day.ToString("d2") + "日",
                calendar.InaugurationDayText.GetComponent<Text>().text);
            Assert.DoesNotContain("Error", UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        /// <summary>
        /// A player with every step before the summary done (as TutorialManager.RequestForUpdate sends them): the home's own
        /// load ends in HomeTutorial.PlayTutorial, which opens the view TutorialSummary. The summary's own load (its BGM and SE,
        /// then /tutorial/update) sends the summary's step, which the client and the server keep; its Next taps, and the
        /// animator states that steps 3, 5 and 7 play to their end, lead to the last, which opens the view Home.
        /// </summary>
        [Fact]
        public void TheHomeOpensTheSummaryWhichSendsItsStepAndEndsOnTheHome()
        {
            BootRegistered();
            ScreenAssets.LoadMasterData();
            GiveFirstSword(7);
            FinishTutorialSteps(StepsBeforeSummary);
            Screens.Home(7).enabled = true;
            Assert.True(Scene.RunUntil(() => LoadedScenes.Contains("TutorialSummary")));
            Assert.DoesNotContain("Error", LoadedScenes);

            var summary = Scene.Add<TutorialSummaryScript>(s =>
            {
                Scene.Fill(s);
                s.TypeScriptObj = Typer();
                s.TypeScriptObj2 = Typer();
            });
            Assert.True(Scene.RunUntil(() => Tutorial.isCompelte((uint)Player.tutorial, Tutorial.TUTORIAL_SUMMARY)));
            Assert.Equal(Player.tutorial, Server.Store.PlayersOf(1).Single().Tutorial);
            var animator = summary.SummaryAnimatorObj;
            for (int step = 2; summary.NextCounter < 11;)
            {
                summary.NextCheck(); // the Next button's tap
                if (step <= 4 && animator.GetBool("Step" + step + "Flg"))
                {
                    // The controller moves on the flag to the step's state; Update goes on at its end.
                    int counter = summary.NextCounter;
                    animator.Play("Tutorial_Summary_Step" + step++);
                    Assert.True(Scene.RunUntil(() => summary.NextCounter == counter + 1));
                }
            }
            Assert.True(Scene.RunUntil(() => LoadedScenes.Last() == "Home"));
        }

        /// <summary>
        /// A player past the tutorial, on the home after its login: the home's own load takes the news banner
        /// (EventModal), NewsManager places one banner per news entry of the login, the server's first on top, each
        /// with its image from the static server (Data/news.csv: entries 3 and 2) or, for the entry whose image the
        /// server does not serve (1), the error sprite; the load then reaches Initialize.
        /// </summary>
        [Fact]
        public void TheHomePastTheTutorialShowsABannerPerNewsEntry()
        {
            PastTheTutorial();
            var status = HomeWithNews().GetComponent<HomePartyStatus>();
            Assert.True(Scene.RunUntil(() => status.mRNo == 1));

            Assert.DoesNotContain("Error", LoadedScenes);
            EventParam[] banners = Banners();
            Assert.Equal(new[] { "3", "2", "1" }, banners.Select(b => b.newsId));
            Assert.All(banners.Take(2), b => Assert.Equal(1, b.EventWindow.sprite.texture.width));
            Assert.Same(banners[2].ErrorSprite, banners[2].EventWindow.sprite);
        }

        /// <summary>
        /// A banner closed with its radio box on (EventParam.CloseWindow) is kept as seen: the next login's home shows
        /// the other entries and not it.
        /// </summary>
        [Fact]
        public void ABannerClosedWithItsRadioBoxOnIsNotShownByTheNextLoginsHome()
        {
            PastTheTutorial();
            var status = HomeWithNews().GetComponent<HomePartyStatus>();
            Assert.True(Scene.RunUntil(() => status.mRNo == 1));
            EventParam[] banners = Banners();
            banners[0].RadioboxToggle.isOn = true;
            foreach (var banner in banners) banner.CloseWindow();

            PlayerLoop.Reset();
            Boot();
            status = HomeWithNews().GetComponent<HomePartyStatus>();
            Assert.True(Scene.RunUntil(() => status.mRNo == 1));
            Assert.Equal(new[] { "2", "1" }, Banners().Select(b => b.newsId));
        }

        /// <summary>The steps of the tutorial before its summary: the battle, repair, forge, equipment-making, party and equipment.</summary>
        static readonly uint StepsBeforeSummary = Tutorial.TUTORIAL_BATTLE | Tutorial.TUTORIAL_REPAIR_START | Tutorial.TUTORIAL_REPAIR_END
            | Tutorial.TUTORIAL_FORGE_START | Tutorial.TUTORIAL_FORGE_END | Tutorial.TUTORIAL_EQUIP_FORGE | Tutorial.TUTORIAL_PARTY | Tutorial.TUTORIAL_EQUIP;

        static List<string> LoadedScenes
        {
            get { return UnityEngine.SceneManagement.SceneManager.LoadedScenes; }
        }

        /// <summary>A player registered, its first sword 7 chosen, and every step of the tutorial through its summary done.</summary>
        void PastTheTutorial()
        {
            BootRegistered();
            ScreenAssets.LoadMasterData();
            GiveFirstSword(7);
            FinishTutorialSteps(StepsBeforeSummary | Tutorial.TUTORIAL_SUMMARY);
        }

        /// <summary>
        /// The home (secretary 7), its own load started; the news banner as its bundle holds it once loaded, with its
        /// EventParam (the window's Image, the radio box, the error sprite).
        /// </summary>
        static HomeContentsManager HomeWithNews()
        {
            const string modal = "Touken/Prefabs/Common/EventModal.prefab";
            var banner = ((GameObject)ScreenAssets.Load(false, modal)[modal]).AddComponent<EventParam>();
            banner.EventWindow = Ui("Window", banner.gameObject, typeof(Image)).GetComponent<Image>();
            banner.RadioboxToggle = Ui("Radiobox", banner.gameObject, typeof(Toggle)).GetComponent<Toggle>();
            banner.ErrorSprite = new Sprite();
            var home = Screens.Home(7);
            home.enabled = true;
            return home;
        }

        /// <summary>The banners NewsManager shows, the top one (its last child) first.</summary>
        static EventParam[] Banners()
        {
            return NewsManager.Instance.GetComponentsInChildren<EventParam>().Reverse().ToArray();
        }

        /// <summary>A typewriter of the summary's text on an inactive object, as the scene holds it.</summary>
        static TypeScript Typer()
        {
            var typer = Scene.Hidden("Text").AddComponent<TypeScript>();
            typer.NextArrowObj = new GameObject("Arrow");
            return typer;
        }

        [Fact]
        public void APresentIsReceivedOnceAndItsItemsGoToThePlayer()
        {
            BootRegistered();
            ScreenAssets.LoadMasterData();
            ScreenAssets.PrepareCommonItems();
            HomeScene();
            var present = PresentPopUp();
            present.StartCoroutine(present.Initialize());
            Assert.True(Scene.RunUntil(() => present.presentStateManager.activeSelf));
            var firstSlot = present.GetComponent<PresentScrollList>().listScroll.NodeList[1].transform.GetChild(0).GetChild(0).gameObject;

            present.OnGetPresent(firstSlot);
            Assert.True(Scene.RunUntil(() => present.presentGetActionContent.activeSelf));

            Assert.Equal(5, Player.getItemNum(8)); // a new player's two and the present's three
            Assert.Equal("Help Token  ×3", present.getPresentTextContent.transform.GetChild(0).GetComponent<Text>().text);
            Assert.False(present.presentOverPopContent.activeSelf);

            // Opened again, the box lists the other two presents only, and the history the one received.
            present.presentStateManager.SetActive(false);
            present.StartCoroutine(present.Initialize());
            Assert.True(Scene.RunUntil(() => present.presentStateManager.activeSelf));
            Assert.Equal("Lunch Box  ×2", firstSlot.transform.GetChild(0).GetChild(2).GetComponent<Text>().text);
            Assert.False(firstSlot.transform.parent.GetChild(2).gameObject.activeSelf);
            present.OnChangeToPresentHistory();
            Assert.Equal("Help Token  ×3", firstSlot.transform.GetChild(0).GetChild(2).GetComponent<Text>().text);
        }

        /// <summary>The home under the present box: its camera, present badge and header.</summary>
        static HomeContentsManager HomeScene()
        {
            return Scene.Add<HomeContentsManager>(h =>
            {
                h.gameObject.AddComponent<HomeTutorial>().mTutorialPos = new GameObject("TutorialPos");
                Scene.SetField(h, "canvasCamera", new GameObject("CanvasCamera", typeof(Camera)));
                h.presentNotificationNumber = Ui("Number", new GameObject("Badge"), typeof(Text));
                h.HeaderContentsManager = Header(h.gameObject);
            });
        }

        /// <summary>The present box prefab: its list of three pages of four presents, tabs, buttons and popups.</summary>
        static PresentManager PresentPopUp()
        {
            var box = Scene.Hidden("PresentPopUpContent");
            var scroll = box.AddComponent<PresentScrollList>();
            var list = Ui("ListScroll", Ui("Mask", box), typeof(ListScroll)).GetComponent<ListScroll>();
            scroll.listScroll = list;
            scroll.listParent = new GameObject[3];
            for (int node = 0; node < 3; node++)
            {
                var page = Ui("Page", Ui("Node" + node, list.gameObject, typeof(LayoutElement)));
                scroll.listParent[node] = page;
                for (int slot = 0; slot < 4; slot++)
                {
                    var body = Ui("Body", Ui(slot.ToString(), page));
                    body.transform.parent.tag = slot.ToString();
                    Ui("Frame", body);
                    Ui("Icon", body, typeof(Image));
                    Ui("Name", body, typeof(Text));
                    Ui("Message", body, typeof(Text));
                    Ui("Limit", body, typeof(Text));
                    Ui("GetButton", body);
                    Ui("Received", body);
                }
            }
            scroll.pageNoText = Enumerable.Range(1, 5).Select(n => Ui("Page" + n, box, typeof(Text)).GetComponent<Text>()).ToArray();
            scroll.pageNoBG = Enumerable.Range(1, 5).Select(n => Ui("PageBg" + n, box, typeof(Image)).GetComponent<Image>()).ToArray();
            scroll.pageNoBGSprite = new[] { new Sprite(), new Sprite() };
            scroll.nextArrowContent = Ui("Next", box);
            scroll.prevArrowContent = Ui("Prev", box);
            box.AddComponent<CommonItemManager>().itemSprites = ScriptableObject.CreateInstance<TORVATRA.Game.Touken.Conf.CommonItemSprite>();
            box.AddComponent<PresentStatus>();
            var present = box.AddComponent<PresentManager>();
            Scene.SetField(present, "scrollObject", list);
            present.presentStateManager = Ui("State", box, false);
            present.presentAllGetBtn = Ui("GetAll", box, typeof(Button));
            present.presentGetActionContent = Ui("GetAction", box, false);
            present.getPresentIconContent = Ui("Icons", present.presentGetActionContent);
            present.getPresentTextContent = Ui("Names", present.presentGetActionContent);
            present.presentOverPopContent = Ui("Over", box, false);
            present.presentOverText = Ui("OverNames", present.presentOverPopContent);
            for (int i = 0; i < 4; i++)
            {
                Ui("Icon" + i, present.getPresentIconContent, typeof(Image));
                Ui("Name" + i, present.getPresentTextContent, typeof(Text));
                Ui("Over" + i, present.presentOverText, typeof(Text));
            }
            present.iconContent = Ui("IconContent", box, typeof(Animator));
            present.presentDontTouchLayer = Ui("DontTouch", box);
            present.listTab = Ui("ListTab", box, typeof(Toggle));
            present.historyTab = Ui("HistoryTab", box, typeof(Toggle));
            box.SetActive(true);
            return present;
        }

        static GameObject Ui(string name, GameObject parent, params Type[] components)
        {
            return Ui(name, parent, true, components);
        }

        static GameObject Ui(string name, GameObject parent, bool active, params Type[] components)
        {
            var go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
            go.SetActive(active);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
