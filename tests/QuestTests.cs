using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using LitJson;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Battle.Conf;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Quest;
using TORVATRA.Game.Touken.QuestMap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using LoadedScenes = UnityEngine.SceneManagement.SceneManager;

namespace Tests
{
    /// <summary>The sortie from the quest screen, the moves on the field's map and the battle on a square.</summary>
    public class QuestTests : ServerTest
    {
        const int FirstSwordId = 3;

        [Fact]
        public void ASortieStartsOnTheChosenFieldAndMovesToItsNextSquares()
        {
            SallyData sally = StartSortie();

            Assert.Equal(1, sally.sally.layer_num);
            Assert.Equal(1, Player.layer_num);
            Assert.Equal(new[] { Player.secretary_serial_id.ToString() }, Player.MemberInfo.Keys);
            Assert.Contains("QuestMap", LoadedScenes.LoadedScenes);

            QuestMapScript map = OpenMap();
            Forward(map);
            // Square 1 of field 1-1 is an item square with nothing on it.
            Assert.Equal(1, map.NowSquareId);
            Assert.Equal(1, map.GetComponent<Animator>().GetInteger("IconEffect"));
            Assert.False(map.APIValue.QuestMap.is_finish);

            Forward(map);
            // Square 2, the last, is a battle: its enemy is scouted (the party's scout beats its hide).
            Assert.Equal(2, map.NowSquareId);
            Assert.True(map.GetComponent<Animator>().GetBool("Return"));
            Assert.Equal(new[] { "20001" }, map.APIValue.QuestMap.scout.enemy);
            Assert.NotEqual(0, map.APIValue.QuestMap.scout.formation_id);
        }

        [Fact]
        public void TheQuestScreensLoadPlacesTheFieldsArtFromTheirBundlesAndShowsTheEvent()
        {
            var quest = OpenQuestTop();

            // Episode 1's fields and era, the drop of the event's field 1 and its banner, from their bundles.
            Assert.Equal(new[] { "BgArea1_1(Clone)", "BgArea1_2(Clone)", "BgArea1_3(Clone)", "BgArea1_4(Clone)" },
                quest.QuestThumObjs.Select(t => t.transform.GetChild(0).name));
            Assert.Equal("BgEra01(Clone)", quest.EraThumListObjs[0].transform.GetChild(0).GetChild(0).name);
            Assert.False(quest.EraThumListObjs[1].activeSelf);
            Assert.Equal("ItemBgContent(Clone)", quest.DropItemThumBgObjs[0].transform.GetChild(0).name);
            Assert.Equal(Vector3.one, quest.DropItemThumBgObjs[0].transform.localScale);
            Assert.Equal(Vector3.zero, quest.DropItemThumBgObjs[1].transform.localScale);
            Assert.Equal("EventBannerType000001(Clone)", quest.EventBannerContent.transform.GetChild(0).name);
            Assert.Equal("Event Field One", quest.fieldNameText.GetComponent<Text>().text);
        }

        /// <summary>
        /// A player just registered, the battle tutorial ahead, opens the quest select screen as its scene holds it:
        /// its own load (the header, its sounds and the battle tutorial's guide) runs to its end and places the guide.
        /// </summary>
        [Fact]
        public void TheQuestSelectScreensLoadInTheBattleTutorialPlacesItsGuide()
        {
            BootRegistered();
            ScreenAssets.LoadMasterData();
            GiveFirstSword(FirstSwordId);
            ScreenAssets.PrepareHeader();

            var select = Scene.Add<TORVATRA.Game.Touken.QuestSelect.QuestSelect>(q =>
            {
                q.HeaderContentsManager = Scene.Fill(q.gameObject.AddComponent<HeaderContentsManager>());
                q.mConquestBtn = Scene.Make<Toggle>("ConquestBtn");
                q.mConquestBtn.gameObject.AddComponent<TabEvent>();
                q.tutorial = Screens.TutorialCheck(q.gameObject, "TUTORIAL_BATTLE");
            });

            Assert.True(Scene.RunUntil(() => select.tutorial.isTutorial));
            Assert.Equal("TutorialNaviQuestSelectCanvas(Clone)", select.tutorial.instance.name);
            Assert.NotNull(select.BGM);
            Assert.False(select.mConquestBtn.interactable);
            Assert.Empty(LoadedScenes.LoadedScenes);
        }

        /// <summary>
        /// The first sortie of a player just registered, the battle tutorial ahead: the map screen's own load (the
        /// leader's art, the pre-battle screen, the battle tutorial's guide, then the field's road map and the shaders)
        /// runs to its end, places the guide and the horse on the road map, and waits for its scenes.
        /// </summary>
        [Fact]
        public void TheMapScreensLoadInTheBattleTutorialPlacesItsGuideAndTheFieldsRoadMap()
        {
            StartSortie();
            PrepareMapArt(FirstSwordId);

            QuestMapScript map = LoadMap();

            Assert.True(Scene.RunUntil(() => map.GetComponent<Animator>().GetBool("FinishTutorial")));
            Assert.Equal("TutorialNaviBattleCanvas(Clone)", map.tutorial.instance.name);
            Assert.Equal("RoadMap1_1(Clone)", map.RoadMapObj.name);
            Assert.Same(map.RoadMapObj.GetComponent<Squares>().PathContent.transform, map.Horse.transform.parent);
            Assert.NotNull(map.PreBattlePrefab);
            Assert.NotNull(map.MapBGM);
            Assert.DoesNotContain("Error", LoadedScenes.LoadedScenes);
        }

        [Fact]
        public void ASortieToAFieldNotYetOpenIsRefused()
        {
            SallyData sally = StartSortie(fieldId: 2, sceneReached: "Error");

            Assert.Null(sally.sally);
            Assert.Contains("POST /sally/sally 200", Requests);
        }

        [Fact]
        public void AMoveWithTheSquaresBattleNotFoughtIsRefused()
        {
            StartSortie();
            QuestMapScript map = OpenMap();
            Forward(map);
            Forward(map);

            map.StartCoroutine(map.ForwardAPI());

            Assert.True(Scene.RunUntil(() => LoadedScenes.LoadedScenes.Contains("Error")));
            Assert.Equal(2, map.NowSquareId);
        }

        [Fact]
        public void TheBattleOnTheSquareIsDecryptedAndItsResultKept()
        {
            BattleScript battle = BattleOnLastSquare(out QuestMapScript map);

            battle.StartCoroutine(battle.InitBattle(1));

            Assert.True(Scene.RunUntil(() => battle.debugBattleJsonLog != string.Empty));
            JsonData result = JsonMapper.ToObject(battle.BattleConf.battleJsonString)["result"];
            JsonData slot = result["player"]["party"]["slot"]["1"];
            string serial = Player.secretary_serial_id.ToString();
            // A win with some harm taken.
            Assert.Equal(2, (int)result["rank"]);
            // The client keeps the sword's hp after the battle and the drop for the map's reward.
            Assert.Equal(slot["hp"].ToString(), Player.MemberInfo[serial]["hp"].ToString());
            Assert.True((int)slot["hp"] < (int)slot["hp_max"]);
            Assert.Equal(new List<int> { 1 }, map.getItemId);
            // The server keeps the hp, the exp, the drop, the sortie's end and the next field opened.
            JsonElement player = SavedPlayer();
            JsonElement sword = player.GetProperty("Swords").GetProperty(serial);
            Assert.Equal((int)slot["hp"], sword.GetProperty("Hp").GetInt32());
            Assert.Equal((int)slot["get_exp"], sword.GetProperty("Exp").GetInt32());
            Assert.True(sword.GetProperty("Exp").GetInt32() > 0);
            Assert.Equal(1, player.GetProperty("Items").GetProperty("1").GetInt32());
            Assert.Equal(JsonValueKind.Null, player.GetProperty("Sortie").ValueKind);
            Assert.Equal(2, player.GetProperty("OpenFieldId").GetInt32());

            // The result screen, handed the record as EndBattle hands it, reads the sortie's end and no sword dropped.
            var resultScreen = Scene.Add<TORVATRA.Game.Touken.QuestResult.QuestResultScriptManager>(r =>
            {
                r.enabled = false;
                r.gameObject.AddComponent<Animator>();
                r.questResult = r.gameObject.AddComponent<TORVATRA.Game.Touken.QuestResult.QuestResult>();
                r.playerData = Player;
                r.battleJsonString = battle.BattleConf.battleJsonString;
            });
            resultScreen.ReadBattle();
            Assert.True(resultScreen.GetComponent<Animator>().GetBool("IsFinish"));
            Assert.False(resultScreen.GetComponent<Animator>().GetBool("ResultDropSword"));
        }

        /// <summary>
        /// A won battle on field 1-1's last square, whose item the battle drops: the map's reward check (RewardCheckSmb, as
        /// its state calls it) loads the item icons, the result's panel and its clear text, and shows the panel.
        /// </summary>
        [Fact]
        public void AfterAWonBattleOnAnItemSquareTheRewardCheckLoadsTheResultsClearArt()
        {
            BattleScript battle = BattleOnLastSquare(out QuestMapScript map);
            battle.StartCoroutine(battle.InitBattle(1));
            var state = map.GetComponent<Animator>();
            Assert.True(Scene.RunUntil(() => state.GetBool("Reward")));
            // The map's item icons and panel, as its scene holds them; the result's panel as its bundle holds it once loaded.
            map.gameObject.AddComponent<CommonItemManager>().itemSprites = ScriptableObject.CreateInstance<TORVATRA.Game.Touken.Conf.CommonItemSprite>();
            ScreenAssets.PrepareCommonItems();
            map.Panel = new GameObject("Panel", typeof(RectTransform));
            const string panel = "Touken/Prefabs/Effects/Battle/AfterBattle/SystemAddResultAnimationContent.prefab";
            var prefab = (GameObject)ScreenAssets.Load(false, panel)[panel];
            prefab.AddComponent<RectTransform>();
            var content = prefab.AddComponent<KyotoFinalResult>();
            content.TextObject = Scene.Make<Image>("Text");
            content.OverTextObject = Scene.Make<Image>("OverText");

            state.AddStateBehaviour("RewardCheck", ScriptableObject.CreateInstance<RewardCheckSmb>());
            state.Play("RewardCheck");

            Assert.True(Scene.RunUntil(() => map.Panel.transform.childCount == 1));
            var result = map.Panel.GetComponentInChildren<KyotoFinalResult>();
            Assert.True(result.gameObject.activeSelf);
            Assert.Equal("Battle_Clear", result.TextObject.sprite.texture.name);
            Assert.Equal("Battle_Clear_Over", result.OverTextObject.sprite.texture.name);
            Assert.Same(map.gameObject, result.QuestMapObj);
            Assert.DoesNotContain("Error", LoadedScenes.LoadedScenes);
        }

        /// <summary>
        /// On square 1 of field 1-1, an item square, the map's item popup (GetItemPopupSmb, as its state calls it) loads its
        /// bundle "getitempopup" and opens the popup on the map's panel with its stamp (the square holds nothing: no icon).
        /// </summary>
        [Fact]
        public void TheMapsItemPopupLoadsItsBundleAndOpensOnTheMapsPanel()
        {
            StartSortie();
            QuestMapScript map = OpenMap();
            Forward(map);
            // The item icons on the resident ConfManager and the map's panel, as the scenes hold them; the popup as its bundle
            // holds it once loaded, its stamp hidden.
            ConfManager.Instance.gameObject.AddComponent<CommonItemManager>().itemSprites = ScriptableObject.CreateInstance<TORVATRA.Game.Touken.Conf.CommonItemSprite>();
            ScreenAssets.PrepareCommonItems();
            var mapPanel = new GameObject("Panel", typeof(RectTransform));
            mapPanel.transform.SetParent(new GameObject("CameraSpaceCanvas").transform, false);
            mapPanel.transform.parent.SetParent(map.transform, false);
            const string window = "Touken/Prefabs/Common/GetItemPopupWindow.prefab";
            var prefab = (GameObject)ScreenAssets.Load(true, "getitempopup")[window];
            prefab.AddComponent<RectTransform>();
            var popup = prefab.AddComponent<GetItemPopup>();
            popup.clearStamp = Scene.Hidden("ClearStamp");
            popup.clearStamp.AddComponent<Animator>();
            Scene.Fill(popup);

            var state = map.GetComponent<Animator>();
            state.AddStateBehaviour("GetItemPopup", ScriptableObject.CreateInstance<GetItemPopupSmb>());
            state.Play("GetItemPopup");

            Assert.True(Scene.RunUntil(() => popup.clearStamp.activeSelf));
            GameObject shown = mapPanel.transform.GetChild(0).gameObject;
            Assert.Equal("GetItemPopupWindow(Clone)", shown.name);
            Assert.True(shown.activeSelf);
            Assert.Same(state, shown.GetComponent<GetItemPopup>().ParentAnimator);
            Assert.DoesNotContain("Error", LoadedScenes.LoadedScenes);
        }

        [Fact]
        public void TwoBattlesInARowOfAnotherSwordEachEndOnTheirResult()
        {
            StartSortie(swordId: 7);
            PrepareBattleArt(7, 20001);
            for (int sortie = 1; sortie <= 2; sortie++)
            {
                if (sortie == 2)
                {
                    Player.MemberInfo.Clear(); // as the first battle's result screen leaves it
                    LoadedScenes.LoadedScenes.Clear();
                    Sortie(LoadQuestTop(), 1, "QuestMap");
                }
                QuestMapScript map = OpenMap();
                Forward(map);
                Forward(map);
                BattleScript battle = Battle(map);

                battle.StartCoroutine(battle.InitBattle(1));

                // InitBattle runs through its loads (sword 7's voices among them) to the battle's start.
                Assert.True(Scene.RunUntil(() => battle.GetComponent<Animator>().GetBool("BattleStartFlg")));
                Assert.NotNull(battle.BattleStartInstance.GetComponent<BattleStartCanvas>().StartVoiceObject.clip);
                JsonData slot = JsonMapper.ToObject(battle.BattleConf.battleJsonString)["result"]["player"]["party"]["slot"]["1"];
                Assert.Equal(slot["hp"].ToString(), Player.MemberInfo[Player.secretary_serial_id.ToString()]["hp"].ToString());
                Assert.Equal(new[] { "QuestMap" }, LoadedScenes.LoadedScenes);
            }
        }

        [Fact]
        public void APracticeBattleWithNoOpponentScoutedIsRefused()
        {
            BootRegistered();
            GiveFirstSword(FirstSwordId);
            var battle = Scene.Add<BattleScript>(b =>
            {
                b.eventSystem = new GameObject("EventSystem");
                b.BattleConf = ScriptableObject.CreateInstance<BattleConf>();
                b.BattleConf.isPractice = true;
            });

            battle.StartCoroutine(battle.InitBattle(1));

            Assert.True(Scene.RunUntil(() => LoadedScenes.LoadedScenes.Contains("Error")));
            Assert.Contains("POST /battle/practicebattle 200", Requests);
            Assert.Equal(string.Empty, battle.debugBattleJsonLog);
        }

        /// <summary>
        /// A registered player with a first sword (as the Register scene gives it) and the master data (as the
        /// Notice scene loads it) opens the quest screen: its own load of /sally (GetQuestInfo) places the
        /// fields' art from their bundles and keeps the reply.
        /// </summary>
        QuestTopScriptManager OpenQuestTop(int swordId = FirstSwordId)
        {
            BootRegistered();
            ScreenAssets.LoadMasterData();
            GiveFirstSword(swordId);
            Scene.Add<ConfSallyManager>(s => s.SallyData = ScriptableObject.CreateInstance<SallyData>());
            return LoadQuestTop();
        }

        /// <summary>The quest screen opened anew, through its own load of /sally.</summary>
        QuestTopScriptManager LoadQuestTop()
        {
            if (SwordIconDownloadManager.Instance == null) Scene.Add<SwordIconDownloadManager>(); // the scene's
            var quest = QuestTop(ConfSallyManager.Instance.SallyData);
            quest.StartCoroutine(quest.GetQuestInfo());
            // Its load ran to its end: BundleLoad's sounds in, then the troops panel closed as the screen is shown.
            Assert.True(Scene.RunUntil(() => quest.BGM != null && !quest.TroopsContensObj.activeSelf));
            Assert.Equal(1, quest.SallyData.NewestEpisodeId);
            return quest;
        }

        /// <summary>The first sword's sortie from the quest screen opened by a new registered player.</summary>
        SallyData StartSortie(int fieldId = 1, string sceneReached = "QuestMap", int swordId = FirstSwordId)
        {
            return Sortie(OpenQuestTop(swordId), fieldId, sceneReached);
        }

        /// <summary>
        /// The sortie from the quest screen opened: party 1 on the field chosen (a tap on a normal field clears
        /// the event's ids that the screen's load selected), through the screen's own request.
        /// </summary>
        SallyData Sortie(QuestTopScriptManager quest, int fieldId, string sceneReached)
        {
            Scene.SetField(quest, "SelectEventId", 0);
            Scene.SetField(quest, "SelectEventAreaId", 0);
            Scene.SetField(quest, "SelectedAreaId", fieldId);
            quest.StartCoroutine(quest.SendQuestInfo());
            Assert.True(Scene.RunUntil(() => LoadedScenes.LoadedScenes.Contains(sceneReached)));
            return quest.SallyData;
        }

        /// <summary>
        /// The quest screen as its scene holds what its load of /sally fills: the eras (one an episode) with their
        /// check buttons, the field thumbnails (1 to 4) with their marks, the nine drop item places, the party
        /// scroll, the texts; no party panels.
        /// </summary>
        static QuestTopScriptManager QuestTop(SallyData sallyData)
        {
            return Scene.Add<QuestTopScriptManager>(q =>
            {
                q.enabled = false;
                q.SallyData = sallyData;
                q.SceneMgr = SceneManager.Instance;
                q.tutorial = q.gameObject.AddComponent<TORVATRA.Game.Touken.Tutorial.CheckTutorial>();
                q.tutorial.isManualInitialize = true; // the sortie's guide, not run here
                Scene.SetField(q, "Playerconf", Player);
                q.DetailText = Scene.Text("DetailText").gameObject;
                q.fieldNameText = Scene.Text("FieldName").gameObject;
                q.PartySelectScroll = Scene.Scroll("PartySelectScroll", 4).gameObject;
                q.EraThumListObjs = Places(2, "ChekBtn");
                q.QuestThumObjs = Places(4, "FixIcon", "KebiisiIcon", "KebiisiBgIcon1");
                q.DropItemThumObj = new GameObject("DropItemThum");
                q.DropItemThumBgObjs = Enumerable.Range(1, 9).Select(i => new GameObject("ThumBg" + i)).ToArray();
                foreach (var place in q.DropItemThumBgObjs)
                    place.transform.SetParent(q.DropItemThumObj.transform, false);
                Scene.Fill(q);
            });
        }

        /// <summary>Toggles named 1 to count, each with the named children (toggles too).</summary>
        static GameObject[] Places(int count, params string[] children)
        {
            return Enumerable.Range(1, count).Select(i =>
            {
                var place = new GameObject(i.ToString(), typeof(Toggle));
                foreach (string child in children)
                    new GameObject(child, typeof(Toggle)).transform.SetParent(place.transform, false);
                return place;
            }).ToArray();
        }

        /// <summary>
        /// The map screen, its own start (which loads the characters' art) left out: what that start
        /// leaves for ForwardAPI (the characters' images and sprites) is set in its place.
        /// </summary>
        static QuestMapScript OpenMap()
        {
            return Scene.Add<QuestMapScript>(m =>
            {
                m.enabled = false;
                m.gameObject.AddComponent<Animator>();
                m.gameObject.AddComponent<GetFoxText>();
                m.PlayerData = Player;
                m.SallyData = ConfSallyManager.Instance.SallyData;
                m.APIValue = ScriptableObject.CreateInstance<APIValue>();
                m.BattleBG = new GameObject("BattleBG", typeof(Image));
                m.EnemyEncountCharPref = new GameObject("EnemyEncount", typeof(Image));
                var itemText = new GameObject("ItemText", typeof(Text));
                itemText.GetComponent<Text>().font = new Font();
                Scene.SetField(m, "ItemText", itemText);
                Scene.SetField(m, "EnemySearchCharPref", new GameObject("EnemySearch", typeof(Image)));
                Scene.SetField(m, "ItemGetPref", new GameObject("ItemGet", typeof(Image)));
                var sprites = (Dictionary<string, Sprite>)Scene.Field(m, "EffectCharaSprites");
                foreach (string name in new[] { "Normal", "Battle", "Injury", "ItemNormal", "ItemInjury" }) sprites[name] = null;
            });
        }

        /// <summary>The map screen as its scene holds it, its own load (OnEnable) run: the places its art goes, the horse, its tutorial check.</summary>
        static QuestMapScript LoadMap()
        {
            return Scene.Add<QuestMapScript>(m =>
            {
                m.gameObject.AddComponent<Animator>();
                m.APIValue = ScriptableObject.CreateInstance<APIValue>();
                m.Horse = new GameObject("Horse", typeof(RectTransform));
                m.tutorial = Screens.TutorialCheck(m.gameObject, "TUTORIAL_BATTLE");
                Scene.Fill(m);
            });
        }

        /// <summary>
        /// The art the map screen's load takes, as the bundles hold it once loaded, given the components it reads (the
        /// stand-in's prefabs are blank): the leader's images, the pre-battle screen, and field 1-1's road map with its
        /// path of one point and its squares' places.
        /// </summary>
        static void PrepareMapArt(int swordId)
        {
            const string preBattle = "Touken/Prefabs/Effects/Battle/PreBattle/PreBattle.prefab";
            var art = new[] { "Normal", "Battle" }.Select(a => $"Touken/Prefabs/Characters/Swords/{swordId:D6}/Common/{a}.prefab").ToArray();
            var prefabs = ScreenAssets.Load(false, art.Append(preBattle).ToArray());
            foreach (string image in art) ((GameObject)prefabs[image]).AddComponent<Image>();
            ((GameObject)prefabs[preBattle]).AddComponent<TORVATRA.Game.Touken.PreBattle.PreBattle>();
            var roadMap = (GameObject)ScreenAssets.Load(true, "roadmap1-1").Values.Single();
            roadMap.AddComponent<RectTransform>();
            var squares = roadMap.AddComponent<Squares>();
            squares.PathContent = new GameObject("PathContent", typeof(RectTransform));
            squares.PointContent = new GameObject("PointContent", typeof(RectTransform));
            squares.PathContent.transform.SetParent(roadMap.transform, false);
            squares.PointContent.transform.SetParent(roadMap.transform, false);
            var point = new GameObject("1", typeof(RectTransform));
            point.transform.SetParent(squares.PathContent.transform, false);
            var path = roadMap.AddComponent<TweenPath>();
            path.pathName = "1";
            path.path.Add(point.GetComponent<RectTransform>());
            roadMap.AddComponent<TweenPathManager>();
        }

        /// <summary>The first sortie's map moved on to square 2 of field 1-1, its last, and the battle there, not started yet.</summary>
        BattleScript BattleOnLastSquare(out QuestMapScript map)
        {
            StartSortie();
            map = OpenMap();
            Forward(map);
            Forward(map);
            return Battle(map);
        }

        /// <summary>The battle on the map's square, as the map scene holds it: its pre-battle screen, animator and canvas.</summary>
        static BattleScript Battle(QuestMapScript map)
        {
            var preBattle = Scene.Add<TORVATRA.Game.Touken.PreBattle.PreBattle>(p =>
            {
                p.enabled = false;
                p.ScriptObj = map.gameObject;
                p.gameObject.AddComponent<Animator>();
            });
            return Scene.Add<BattleScript>(b =>
            {
                b.eventSystem = new GameObject("EventSystem");
                b.BattleConf = ScriptableObject.CreateInstance<BattleConf>();
                b.PreBattle = preBattle;
                b.gameObject.AddComponent<Animator>();
                Scene.SetField(b, "ScreenCanvas", new GameObject("ScreenCanvas"));
            });
        }

        /// <summary>
        /// The swords' battle art and the battle's start canvas as the bundles hold them once loaded, given the
        /// components InitBattle reads from them (the stand-in's prefabs are blank).
        /// </summary>
        static void PrepareBattleArt(params int[] swordIds)
        {
            const string start = "Touken/Prefabs/Effects/Battle/BattleStart/BattleStartCanvas.prefab";
            var art = swordIds.SelectMany(id => new[] { "Battle", "Injury" }.Select(a => $"Touken/Prefabs/Characters/Swords/{id:D6}/Common/{a}.prefab")).ToArray();
            var prefabs = ScreenAssets.Load(false, art.Append(start).ToArray());
            foreach (string path in art) ((GameObject)prefabs[path]).AddComponent<Image>();
            var canvas = (GameObject)prefabs[start];
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Animator>();
            canvas.AddComponent<BattleScriptAttacher>();
            var startCanvas = canvas.AddComponent<BattleStartCanvas>();
            startCanvas.StartVoiceObject = canvas.AddComponent<AnimationVoice>();
            startCanvas.PlayerFormationBg = new GameObject("PlayerFormationBg", typeof(Image));
            startCanvas.EnemyFormationBg = new GameObject("EnemyFormationBg", typeof(Image));
            startCanvas.PlayerFormationBg.transform.SetParent(canvas.transform, false);
            startCanvas.EnemyFormationBg.transform.SetParent(canvas.transform, false);
        }

        static void Forward(QuestMapScript map)
        {
            int square = map.NowSquareId;
            map.GetComponent<Animator>().ResetTrigger("TapToNext");
            map.StartCoroutine(map.ForwardAPI());
            Assert.True(Scene.RunUntil(() => map.NowSquareId != square && map.GetComponent<Animator>().GetBool("TapToNext")));
        }

        /// <summary>The player as the server saved it after its last call.</summary>
        JsonElement SavedPlayer()
        {
            var accounts = JsonDocument.Parse(File.ReadAllText(Path.Combine(DataPath, "server", "gameserver-accounts.json"))).RootElement;
            return accounts.EnumerateArray().Select(a => a.GetProperty("Player")).First(p => p.ValueKind != JsonValueKind.Null);
        }
    }
}
