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
            ScreenAssets.PrepareHeader();
            GiveFirstSword(7);
            Player.charcoal = Player.steel = Player.coolant = Player.file = 0;

            HomeContentsManager home = OpenHome(7);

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
        /// The stand-in's account created a year and a day ago (its created_at, which /login/start hands the client): the
        /// home's own load takes the anniversary calendar too and shows it, with the day the account was created.
        /// </summary>
        [Fact]
        public void TheHomeOfAnAccountCreatedAYearAgoShowsTheAnniversaryCalendar()
        {
            BootRegistered();
            GiveFirstSword(7);
            DateTime created = DateTime.Now.AddYears(-1).AddDays(-1);
            Change(p => p.CreatedAt = created.ToString("yyyy-MM-dd HH:mm:ss"));
            PlayerLoop.Reset();
            Boot();
            ScreenAssets.LoadMasterData();
            ScreenAssets.PrepareHeader();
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

            HomeContentsManager home = OpenHome(7);

            Assert.Equal("AnniversaryCalendar(Clone)", home.anniversaryCalendarPos.transform.GetChild(0).name);
            Assert.True(home.anniversaryCalendarPos.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(calendar.calendarHeader[2].activeSelf && calendar.calendarBody[2].activeSelf);
            Assert.Contains(created.Year + "年\n" + created.Month.ToString("d2") + "月" + created.Day.ToString("d2") + "日",
                calendar.InaugurationDayText.GetComponent<Text>().text);
            Assert.DoesNotContain("Error", UnityEngine.SceneManagement.SceneManager.LoadedScenes);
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

            Assert.Equal(3, Player.getItemNum(8));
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

        /// <summary>
        /// The home as its scene holds it, its own load run to its Initialize: the secretary's art and the battle tutorial's
        /// canvas as their bundles hold them once loaded, with the Image the home sets and the canvas's guide (Home_1 with
        /// its fox) that Initialize shows (the stand-in's are blank).
        /// </summary>
        static HomeContentsManager OpenHome(int secretary)
        {
            string sword = $"Touken/Prefabs/Characters/Swords/{secretary:D6}/Common/Normal.prefab";
            const string canvas = "Touken/Effects/Tutorial/TutorialPrefabs/TutorialNaviHome_1_NewCanvas.prefab";
            var assets = ScreenAssets.Load(false, sword, canvas);
            ((GameObject)assets[sword]).AddComponent<Image>();
            var guide = ((GameObject)assets[canvas]).AddComponent<Home_1>();
            guide.navi = new GameObject("Navi");
            guide.navi.transform.SetParent(guide.transform, false);
            guide.navi.AddComponent<FoxNavi>().TutorialNaviAnim = guide.navi.AddComponent<Animator>();

            var status = Screens.HomeScreen();
            var home = status.GetComponent<HomeContentsManager>();
            home.gameObject.AddComponent<HomeTutorial>().mTutorialPos = new GameObject("TutorialPos");
            Scene.Add<NewsManager>();
            home.presentNotificationNumber = Ui("Number", new GameObject("Badge"), typeof(Text));
            Scene.Fill(home);
            Scene.Fill(home.HeaderContentsManager);
            home.enabled = true;
            Assert.True(Scene.RunUntil(() => status.mRNo == 1));
            return home;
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
