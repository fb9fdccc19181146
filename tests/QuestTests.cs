using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using LitJson;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Battle.Conf;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Home;
using TORVATRA.Game.Touken.Quest;
using TORVATRA.Game.Touken.QuestMap;
using TORVATRA.Game.Touken.QuestResultStateAnimator;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using LoadedScenes = UnityEngine.SceneManagement.SceneManager;

namespace Tests
{
    /// <summary>The sortie from the quest screen, the moves on the field's map and the battle on a square.</summary>
    public class QuestTests : SwordScreenTest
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

        /// <summary>
        /// A player's first sortie to a field plays the field's scene (sortie_scene) through the map's own PlayScenes, as
        /// its PlayScene state starts it, to its end; the player's second sortie there has none.
        /// </summary>
        [Fact]
        public void AFieldsFirstSortiePlaysItsSceneThroughTheMapAndTheSecondDoesNot()
        {
            StartSortie();
            Screens.Adv();
            QuestMapScript map = OpenMap();

            new PlaySceneSmb().OnStateEnter(map.GetComponent<Animator>(), default, 0);

            Assert.True(Screens.PlayStory(() => map.GetComponent<Animator>().GetBool("FinishScenePlay")));
            Assert.Contains("GET /d/" + GameDataManager.calcMd5("swr_talk_000004SALT_PLACEHOLDER") + ".json 200", Requests);
            Assert.Equal("The road starts here. Stay close.", AdvManager.Instance.advMessage.TextFild.text);
            LoadedScenes.LoadedScenes.Clear();
            Assert.Empty(Sortie(LoadQuestTop(), 1, "QuestMap").sally.scene);
        }

        /// <summary>
        /// The move onto a field's story square (sortie_scene) plays its scene through the map's own CheckPlayScene, as
        /// its PlayingScene state starts it on the move's trigger, to its end; the next sortie's move there has none.
        /// </summary>
        [Fact]
        public void AMoveOntoAStorySquarePlaysItsSceneOnce()
        {
            StartSortie();
            Screens.Adv();
            QuestMapScript map = OpenMap();
            Forward(map);
            Forward(map);
            Assert.True(map.GetComponent<Animator>().GetBool("StartScenePlay"));

            new PlayingSceneSmb().OnStateEnter(map.GetComponent<Animator>(), default, 0);

            Assert.True(Screens.PlayStory(() => map.GetComponent<Animator>().GetBool("EndScenePlay")));
            Assert.Contains("GET /d/" + GameDataManager.calcMd5("swr_talk_000005SALT_PLACEHOLDER") + ".json 200", Requests);
            Assert.Equal("The ford is shallow. Cross now.", AdvManager.Instance.advMessage.TextFild.text);
            LoadedScenes.LoadedScenes.Clear();
            Sortie(LoadQuestTop(), 1, "QuestMap");
            map = OpenMap();
            Forward(map);
            Forward(map);
            Assert.Empty(map.APIValue.QuestMap.scene);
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
            var resultScreen = ResultScreen(battle.BattleConf.battleJsonString);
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

        /// <summary>
        /// A win on field 1-2's drop square (sortie_drop) gives its sword: the result screen reads the drop with that
        /// sword id, the player's first of it, and its NewSwordADV state plays the new sword's reveal (its first-get
        /// line) to its end; the server holds the sword.
        /// </summary>
        [Fact]
        public void AWinOnADropSquareGivesItsSwordAndPlaysItsReveal()
        {
            Fight(SortieTo(1, OpenQuestTop(12)), 2);
            MendWithAHelpToken(Player.secretary_serial_id); // else badly hurt by the drop's win: the result's event branch

            string record = Fight(SortieTo(2), 2);

            var resultScreen = ResultScreen(record);
            Animator animator = resultScreen.GetComponent<Animator>();
            Assert.True(animator.GetBool("ResultDropSword"));
            Assert.Equal(3, animator.GetInteger("NomalDropSwordId"));
            Assert.True((bool)JsonMapper.ToObject(record)["result"]["is_first_get_sword"]);
            var adv = Screens.Adv();
            new NewSwordADVSmb().OnStateEnter(animator, default, 0);
            Assert.Equal("Line 904 of Three", Screens.PlayReveal(adv)); // sword 3's first-get line (voice_master 904)
            Assert.True(Scene.RunUntil(() => animator.GetBool("ADVEnd")));
            Assert.Contains(SavedPlayer().GetProperty("Swords").EnumerateObject(), s => s.Value.GetProperty("SwordId").GetInt32() == 3);
        }

        /// <summary>The same drop won a second time gives the sword again, no longer the player's first of it.</summary>
        [Fact]
        public void TheSameDropASecondTimeIsNotTheFirst()
        {
            Fight(SortieTo(1, OpenQuestTop(12)), 2);
            Fight(SortieTo(2), 2);
            MendWithAHelpToken(Player.secretary_serial_id); // hurt by the two wins

            JsonData result = JsonMapper.ToObject(Fight(SortieTo(2), 2))["result"];

            Assert.Equal(3, (int)result["get_sword_id"]);
            Assert.False((bool)result["is_first_get_sword"]);
        }

        /// <summary>With as many swords as its limit (max_sword), the player gets no sword from a drop square.</summary>
        [Fact]
        public void WithTheSwordLimitReachedADropGivesNoSword()
        {
            Fight(SortieTo(1, OpenQuestTop(12)), 2);
            Change(p => p.MaxSword = p.Swords.Count);

            string record = Fight(SortieTo(2), 2);

            Assert.Equal(0, (int)JsonMapper.ToObject(record)["result"]["get_sword_id"]);
            Assert.False(ResultScreen(record).GetComponent<Animator>().GetBool("ResultDropSword"));
            Assert.Single(SavedPlayer().GetProperty("Swords").EnumerateObject());
        }

        /// <summary>
        /// A battle that leaves sword 7 one level below its rank-up level (sword_rankup) leaves it as it is; the next,
        /// which takes it to that level, lists it in the result's evolution, the result screen's RankUpADVStart state
        /// plays its rank-up reveal (the form's line) to its end, and the sword is then its rank-up form, on the server
        /// and in the party the screen reloads (SetRankUpInfo).
        /// </summary>
        [Fact]
        public void ABattleTakingASwordToItsRankUpLevelRanksItUp()
        {
            JsonData first = JsonMapper.ToObject(Fight(SortieTo(1, OpenQuestTop(7)), 2))["result"];
            string serial = Player.secretary_serial_id.ToString();
            Assert.Equal(0, first["player"]["evolution"].Count);
            Assert.Equal(7, SavedPlayer().GetProperty("Swords").GetProperty(serial).GetProperty("SwordId").GetInt32());
            MendWithAHelpToken(Player.secretary_serial_id); // half hurt by the first win

            string record = Fight(SortieTo(2), 2); // the sortie goes on past this square

            JsonData evolution = JsonMapper.ToObject(record)["result"]["player"]["evolution"];
            Assert.Equal(new[] { 7, 2007 }, new[] { (int)evolution[0]["sword_id"], (int)evolution[0]["after_id"] });
            var resultScreen = ResultScreen(record);
            Assert.Equal(new Dictionary<int, int> { [7] = 2007 }, resultScreen.rankUpSwordList.Single());
            var adv = Screens.Adv();
            new RankUpADVStartSmb().OnStateEnter(resultScreen.GetComponent<Animator>(), default, 0);
            Assert.Equal("Line 23 of Seven Ranked", Screens.PlayReveal(adv)); // the form's rank-up line (voice_master 23)
            Assert.True(Scene.RunUntil(() => Player.secretary == 2007));
            Assert.Equal("2007", Player.MemberInfo[serial]["sword_id"].ToString());
            Assert.Equal(2007, SavedPlayer().GetProperty("Swords").GetProperty(serial).GetProperty("SwordId").GetInt32());
        }

        /// <summary>
        /// The first defeat of a field's boss (its last square; sortie_scene) gives its scene in the battle's record, which
        /// the client queues for the home; the next home's own load plays it to its end.
        /// </summary>
        [Fact]
        public void ABossFirstDefeatQueuesItsSceneWhichTheNextHomePlays()
        {
            Fight(SortieTo(1, OpenQuestTop()), 2);

            Assert.Equal(new List<int> { 6 }, ConfManager.Instance.HomePlaySceneIDs);
            Screens.PrepareHomeGuide();
            var home = Screens.Home(FirstSwordId);
            Screens.Adv();
            home.enabled = true;
            Assert.True(Screens.PlayStory(() => !ConfManager.Instance.isHomePlayScene() && home.GetComponent<ShortCut>().CanOpen));
            Assert.Contains("GET /d/" + GameDataManager.calcMd5("swr_talk_000006SALT_PLACEHOLDER") + ".json 200", Requests);
            Assert.Equal("The field is ours. Back home.", AdvManager.Instance.advMessage.TextFild.text);
        }

        /// <summary>
        /// The boss of field 1-1 beaten twice (powerful_field's count) through the map and battle screens: the first win
        /// brings nothing; the second's finish gives the strong enemy's advance notice, the quest screen's next load shows
        /// its icon on field 1-1 (not on 1-2), and the next sortie's move onto the field's category 2 square shows its
        /// icon and, the first time, starts the fox's warning.
        /// </summary>
        [Fact]
        public void AFieldWhoseBossIsBeatenOftenBecomesTheStrongEnemysField()
        {
            QuestTopScriptManager quest = OpenQuestTop();
            PrepareBattleArt(FirstSwordId, 20001);
            foreach (GameObject background in ScreenAssets.Load(true, "episode01-fieldicons").Values) // the fields' backgrounds
                background.AddComponent<Image>();
            for (int win = 1; win <= 2; win++)
            {
                if (win == 2) MendWithAHelpToken(Player.secretary_serial_id); // half hurt by the first win
                Sortie(quest, 1, "QuestMap");
                QuestMapScript map = OpenMap();
                Forward(map);
                Forward(map);
                Assert.False(map.GetComponent<Animator>().GetBool("IconKebiishi"));
                BattleScript battle = Battle(map);

                battle.StartCoroutine(battle.InitBattle(1));

                Assert.True(Scene.RunUntil(() => battle.GetComponent<Animator>().GetBool("BattleStartFlg")));
                Assert.InRange((int)JsonMapper.ToObject(battle.BattleConf.battleJsonString)["result"]["rank"], 1, 2); // won
                Assert.Equal(win == 2, battle.kebiishiAdvanceNotice != null);
                LoadedScenes.LoadedScenes.Clear();
                quest = LoadQuestTop();
                TapEra(quest, 1);
                Assert.Equal(win == 2, quest.QuestThumObjs[0].transform.Find("KebiisiIcon").gameObject.activeSelf);
            }
            Assert.False(quest.QuestThumObjs[1].transform.Find("KebiisiIcon").gameObject.activeSelf);

            Sortie(quest, 1, "QuestMap");
            QuestMapScript next = OpenMap();
            Forward(next);
            Forward(next);
            Animator animator = next.GetComponent<Animator>();
            Assert.True(animator.GetBool("IconKebiishi"));
            Assert.True(animator.GetBool("KebiishiTutorial"));
            PrepareInfoFox();
            new KebiishiTutorialSmb().OnStateEnter(animator, default, 0);

            Assert.True(Scene.RunUntil(() => next.InfoFoxIns != null));
            var fox = next.InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>();
            Assert.Equal((List<string>)Scene.Field(next, "FoxText"), fox.FoxText);
            Assert.Equal("検非違使", fox.InText.GetComponent<TypeScript>().KeyWord); // the lines of status 1, the first field met
        }

        /// <summary>The sword mended at once with a help token of the new player's, as the repair screen sends it in its tutorial.</summary>
        static void MendWithAHelpToken(int serial)
        {
            Call("/tutorial/repair", new Dictionary<string, string> { ["serial_id"] = serial.ToString(), ["slot_no"] = "1", ["use_assist"] = "1" });
        }

        /// <summary>
        /// A move onto square 1 of field 1-1, which field_info names, loads the fox (its InfoFox state) with the square's
        /// two texts in order, as the stand-in serves them; the move onto square 2, which it does not name, ends on the
        /// map's tap prompt without the fox.
        /// </summary>
        [Fact]
        public void AMoveOntoASquareTheFieldInfoNamesLoadsTheFoxWithItsTexts()
        {
            StartSortie();
            PrepareInfoFox();
            QuestMapScript map = OpenMap();
            Animator animator = map.GetComponent<Animator>();
            Forward(map);
            Assert.True(animator.GetBool("InfoFox"));
            var state = new InfoFoxSmb();

            state.OnStateEnter(animator, default, 0);

            Assert.True(Scene.RunUntil(() => map.InfoFoxIns != null));
            Assert.Equal(new[] { "The fox's text ep_1_1_01.", "The fox's text ep_1_1_02." },
                map.InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FoxText);
            state.OnStateExit(animator, default, 0);
            Forward(map);
            Assert.False(animator.GetBool("InfoFox"));
            Assert.True(animator.GetBool("TapToNext"));
        }

        /// <summary>
        /// The first battle's turns played as the battle's animator states call BattleScript, to the result: the
        /// enemy's blow leaves the first sword half hurt, and its wound's cut-in plays between the blows, with no
        /// exception on the way; the same with member cards that have no soldier counts.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheFirstBattlesTurnsPlayTheSwordsWoundToTheResult(bool soldierCounts)
        {
            StartSortie();
            PrepareTurnArt(soldierCounts);
            BattleScript battle = BattleOnSquare();
            var errors = new System.IO.StringWriter();
            System.IO.TextWriter stderr = System.Console.Error;
            System.Console.SetError(errors); // where the engine stand-in reports an exception its loop caught

            List<(string name, Animator animator)> played;
            try { played = PlayTurns(battle); } finally { System.Console.SetError(stderr); }

            Assert.DoesNotContain("exception:", errors.ToString());

            // The sword strikes, the enemy's blow (30 to 13 hp: half hurt) and its wound's cut-in, the last blow, the finish.
            Assert.Equal(new[] { "Attacker", "Attacker", "DamageScratch", "Attacker", "Finish" }, played.Select(e => e.name));
            Assert.True(played[2].animator.GetBool("SlanderFlg"));
            Assert.Equal(13, battle.BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[0].GetComponent<MemberStatus>().mHp);
            var result = battle.BattleResult.GetComponent<TORVATRA.Game.Touken.QuestResult.QuestResultScriptManager>();
            Assert.True(Scene.RunUntil(() => result.GetComponent<Animator>().GetBool("ResultStartFlg")));
            Assert.Equal("2", result.jsonResult["rank"].ToString());
        }

        /// <summary>
        /// The battle's first win raises a new player to level 2: the result's last state shows level_master's
        /// koban of it, and the server has added them to the player's money (300 to start).
        /// </summary>
        [Fact]
        public void ALevelUpsKobanAreGivenAndTheResultShowsThem()
        {
            StartSortie();
            PrepareTurnArt();
            BattleScript battle = BattleOnSquare();
            PlayTurns(battle);
            var result = battle.BattleResult.GetComponent<TORVATRA.Game.Touken.QuestResult.QuestResultScriptManager>();
            Assert.True(Scene.RunUntil(() => result.GetComponent<Animator>().GetBool("ResultStartFlg")));

            new TORVATRA.Game.Touken.QuestResultStateAnimator.WaitSmb().OnStateEnter(result.GetComponent<Animator>(), default, 0);

            Assert.Equal(2, Player.level);
            Assert.True(result.playerLvUpObj.activeSelf);
            Assert.Equal("小判10枚獲得！", result.levelUpMoneyText.text);
            Assert.Equal("310", Call("/furniture/index")["money"].ToString()); // as the furniture screen reads it
        }

        /// <summary>
        /// The first battle's win drops a charm, which the formation's call puts on the sword, half hurt; in the next
        /// sortie the enemy's blow would take the sword down: the charm saves it at 1 hp (its break, then the charm's
        /// cut-in), and is used up.
        /// </summary>
        [Fact]
        public void ACharmWornSavesTheSwordOnceFromGoingDown()
        {
            StartSortie();
            PrepareTurnArt();
            BattleScript first = BattleOnSquare();
            string serial = Player.secretary_serial_id.ToString();
            Call("/equip/setitem", new Dictionary<string, string> { ["sword_serial_id"] = serial, ["consumable_id"] = "1" });
            NextSortie(first);
            BattleScript battle = BattleOnSquare();

            var played = PlayTurns(battle);

            Assert.Equal(new[] { "Attacker", "Attacker", "Break", "Resurrection", "Attacker", "Finish" }, played.Select(e => e.name));
            Assert.True(played[2].animator.GetBool("ShirahasenBreakFlg"));
            Assert.Equal(1, battle.BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[0].GetComponent<MemberStatus>().mHp);
            JsonData sword = Call("/party/list")["sword"][serial];
            Assert.Equal("1", sword["hp"].ToString());
            Assert.Null(sword["item_id"]); // used up
            Assert.Equal("2", JsonMapper.ToObject(battle.debugBattleJsonLog)["result"]["rank"].ToString()); // won, with harm taken
        }

        /// <summary>
        /// The record screen of a player back from an expedition and then in two sorties, the first won, the second
        /// lost (its sword, half hurt, goes down): the profile counts them.
        /// </summary>
        [Fact]
        public void TheProfileCountsTheBattlesWonAndLostAndTheExpedition()
        {
            var quest = OpenQuestTop();
            Call("/conquest/start", new Dictionary<string, string> { ["party_no"] = "1", ["field_id"] = "1" });
            Call("/dummylogin/conquest"); // the debug panel's shortcut: the expedition's time is up
            Call("/conquest/complete", new Dictionary<string, string> { ["party_no"] = "1" }); // as the home completes it
            Sortie(quest, 1, "QuestMap");
            PrepareTurnArt();
            BattleScript first = BattleOnSquare();
            NextSortie(first);
            BattleOnSquare();

            var record = RecordTests.Open();

            Assert.Equal("2戦", record.battle_num_text.text);
            Assert.Equal("1勝", record.battle_win_num.text);
            Assert.Equal("1負", record.battle_lose.text);
            Assert.Equal("1回", record.conquest_num_text.text);
            Assert.Equal("1成功", record.conquest_success_num.text);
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
        internal static QuestTopScriptManager LoadQuestTop()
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
        internal static SallyData Sortie(QuestTopScriptManager quest, int fieldId, string sceneReached)
        {
            Scene.SetField(quest, "SelectEventId", 0);
            Scene.SetField(quest, "SelectEventAreaId", 0);
            Scene.SetField(quest, "SelectedAreaId", fieldId);
            Player.MemberInfo.Clear(); // as Quest, which the tap starts, clears it before SendQuestInfo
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

        /// <summary>
        /// A tap on the era's check button, the eras' buttons in their toggle group as the scene holds them: its
        /// EraToggleScript hands it to the screen, which shows the era's fields.
        /// </summary>
        static void TapEra(QuestTopScriptManager quest, int era)
        {
            var group = new GameObject("Eras").AddComponent<ToggleGroup>();
            foreach (GameObject place in quest.EraThumListObjs) place.transform.Find("ChekBtn").GetComponent<Toggle>().group = group;
            var button = quest.EraThumListObjs[era - 1].transform.Find("ChekBtn").gameObject;
            var tap = button.AddComponent<EraToggleScript>();
            tap.ScriptObj = quest.gameObject;
            PlayerLoop.RunFrame(); // its Start
            button.GetComponent<Toggle>().isOn = true;
            tap.OnPointerClick(null);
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
        internal static QuestMapScript OpenMap()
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

        /// <summary>
        /// The battle on the map's square, as the map scene holds it: its pre-battle screen, animator, canvas and the strong
        /// enemy's advance notice.
        /// </summary>
        internal static BattleScript Battle(QuestMapScript map)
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
                Scene.SetField(b, "KebiishiAdvanceNotice", new GameObject("KebiishiAdvanceNotice"));
            });
        }

        /// <summary>
        /// The swords' battle art and the battle's start canvas as the bundles hold them once loaded, given the
        /// components InitBattle reads from them (the stand-in's prefabs are blank).
        /// </summary>
        internal static void PrepareBattleArt(params int[] swordIds)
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
            startCanvas.SelectFormationText = new GameObject("SelectFormationText", typeof(Image));
            startCanvas.SelectFormationText.transform.SetParent(canvas.transform, false);
        }

        /// <summary>A sortie to the field from the quest screen given or opened anew: its map, opened.</summary>
        QuestMapScript SortieTo(int fieldId, QuestTopScriptManager quest = null)
        {
            LoadedScenes.LoadedScenes.Clear();
            Sortie(quest ?? LoadQuestTop(), fieldId, "QuestMap");
            return OpenMap();
        }

        /// <summary>The moves on the map up to the square (from the one it stands on), then the battle there: its record.</summary>
        static string Fight(QuestMapScript map, int square)
        {
            while (map.NowSquareId < square) Forward(map);
            BattleScript battle = Battle(map);
            battle.StartCoroutine(battle.InitBattle(1));
            Assert.True(Scene.RunUntil(() => battle.debugBattleJsonLog != string.Empty));
            return battle.BattleConf.battleJsonString;
        }

        /// <summary>The result screen handed the battle's record as EndBattle hands it, which it has read.</summary>
        static TORVATRA.Game.Touken.QuestResult.QuestResultScriptManager ResultScreen(string record)
        {
            var resultScreen = Scene.Add<TORVATRA.Game.Touken.QuestResult.QuestResultScriptManager>(r =>
            {
                r.enabled = false;
                r.gameObject.AddComponent<Animator>();
                (r.MVPMark, r.rankUpMask) = (new GameObject("MVPMark"), new GameObject("RankUpMask")); // placed by the screen's load
                r.questResult = r.gameObject.AddComponent<TORVATRA.Game.Touken.QuestResult.QuestResult>();
                r.playerData = Player;
                r.battleJsonString = record;
            });
            resultScreen.ReadBattle();
            return resultScreen;
        }

        /// <summary>
        /// The fox's prefab as the bundle holds it once loaded, given what InfoFoxLoad reads: its InfoFox and the FoxNavi
        /// child with its text (a typewriter, not yet shown) and its animator.
        /// </summary>
        static void PrepareInfoFox()
        {
            var prefab = (GameObject)ScreenAssets.Load(false, "Touken/Effects/Tutorial/TutorialPrefabs/InfoFox.prefab").Values.Single();
            var navi = new GameObject("FoxNavi", typeof(Animator)).AddComponent<FoxNavi>();
            navi.transform.SetParent(prefab.transform, false);
            navi.InText = Scene.Hidden("InText");
            navi.InText.transform.SetParent(navi.transform, false);
            navi.TypeScriptObj = navi.InText.AddComponent<TypeScript>();
            navi.TutorialNaviAnim = navi.GetComponent<Animator>();
            prefab.AddComponent<InfoFox>().FoxNavi = navi.gameObject;
        }

        /// <summary>
        /// The sortie's map moved on to its battle square, and the battle there as the map scene holds it, with what
        /// its turns and its end reach: the result screen that EndBattle opens (its place three levels under the map,
        /// whose road map the result's last state shows again) and the next field's place; run to the battle's start.
        /// </summary>
        BattleScript BattleOnSquare()
        {
            QuestMapScript map = OpenMap();
            Forward(map);
            Forward(map);
            BattleScript battle = Battle(map);
            battle.mSwordInfo = ConfSwordSpriteManager.Instance.swordInfoSprite;
            map.BattleScript = battle.gameObject;
            map.RoadMapContent = new GameObject("RoadMapContent", typeof(CanvasGroup));
            map.AddNewStage_EraThum = Scene.Make<Image>("NewEra");
            map.AddNewStage_AreaThum = Scene.Make<Image>("NewArea");
            var place = new GameObject("BattleResultPos");
            place.transform.SetParent(new GameObject("ResultCanvas").transform, false);
            place.transform.parent.SetParent(map.transform, false);
            var prefab = PlayerLoop.CreatePrefab("QuestResult", typeof(Animator));
            var screen = Filled(prefab.AddComponent<TORVATRA.Game.Touken.QuestResult.QuestResultScriptManager>(), 1, 6);
            Filled(prefab.AddComponent<ResultPartyStatus>(), 1, 6);
            foreach (var icon in screen.partyPlayerIcons.Concat(screen.partyEnemyIcons).Concat(screen.partyPlayerIcons2))
            {
                Filled(icon.AddComponent<TORVATRA.Game.Touken.Formation.FormationStatus>());
                new GameObject("StatusIcon", typeof(Image)).transform.SetParent(icon.transform, false);
                var frame = new GameObject("Frame").transform; // each icon in a frame of its own, which an empty slot hides
                frame.SetParent(prefab.transform, false);
                icon.transform.SetParent(frame, false);
            }
            var results = Scene.Fill(new GameObject("QuestResult").AddComponent<TORVATRA.Game.Touken.QuestResult.QuestResult>());
            results.battleResultPOS = place;
            results.QuestResultPrefab = prefab;
            results.mToggleObj.AddComponent<Toggle>();
            battle.QuestResultScriptObj = results.gameObject;

            battle.StartCoroutine(battle.InitBattle(1));
            Assert.True(Scene.RunUntil(() => battle.GetComponent<Animator>().GetBool("BattleStartFlg")));
            return battle;
        }

        /// <summary>The next sortie of party 1 to field 1-1, from the quest screen opened anew, the last battle's map scene gone.</summary>
        void NextSortie(BattleScript last)
        {
            Object.DestroyImmediate(last.PreBattle.ScriptObj);
            Object.DestroyImmediate(last.gameObject);
            LoadedScenes.LoadedScenes.Clear();
            Sortie(LoadQuestTop(), 1, "QuestMap");
        }

        /// <summary>
        /// The art a battle and its turns take, as the bundles hold it once loaded, given the components their code reads
        /// (the stand-in's prefabs are blank): the sword sprites and icons, the swords' battle art (PrepareBattleArt), the
        /// next field's icons (which the battle that opens it shows), and the effects, each with the attacher through
        /// which its last state hands back to BattleScript: the members' canvas with its twelve places three levels
        /// down (their soldier counts left out where soldierCounts is false), the blows' and cut-ins' places, voices
        /// and animators, the damage numbers, the break's sword and the charm's two sprites.
        /// </summary>
        static void PrepareTurnArt(bool soldierCounts = true)
        {
            ScreenAssets.PrepareSwordSprites();
            ScreenAssets.PrepareSwordIcons();
            PrepareBattleArt(FirstSwordId, 20001);
            foreach (GameObject icon in ScreenAssets.Load(false, "Touken/Prefabs/FieldIcons/BgEra01.prefab", "Touken/Prefabs/FieldIcons/BgArea1_2.prefab").Values)
                icon.AddComponent<Image>();
            const string path = "Touken/Prefabs/Effects/Battle/";
            string[] effects = { "BattleStart/BattleMemberContentCanvas", "BattleDamage/DamageNumContent", "BattleDamage/PlayerDamageEffect",
                "BattleDamage/EnemyDamageEffect", "BattleMain/ShirahasenCanvas", "BattleDamage/AttackEffectContentCanvas",
                "BattleMain/AttackerContentCanvas", "BattleMain/FinishContentCanvas", "BattleDamage/DamageScratchContentCanvas",
                "BattleDamage/BreakSwordContent", "BattleDamage/ResurrectionContentCanvas" };
            var art = new[] { FirstSwordId, 20001 }.SelectMany(id => new[] { "Battle", "Injury" }.Select(a => $"Touken/Prefabs/Characters/Swords/{id:D6}/Common/{a}.prefab"));
            var prefabs = ScreenAssets.Load(false, effects.Select(e => path + e + ".prefab").ToArray());
            foreach (var prefab in prefabs.Values.Cast<GameObject>())
            {
                prefab.AddComponent<RectTransform>();
                prefab.AddComponent<Animator>();
                prefab.AddComponent<BattleScriptAttacher>();
            }
            foreach (var prefab in ScreenAssets.Load(false, art.ToArray()).Values.Cast<GameObject>()) prefab.AddComponent<RectTransform>();
            ((GameObject)ScreenAssets.Load(false, "Touken/Prefabs/Characters/Icons/020001.prefab").Values.Single()).AddComponent<TORVATRA.Game.Touken.Conf.SwordInfoAssetBundle>();
            var start = (GameObject)ScreenAssets.Load(false, path + "BattleStart/BattleStartCanvas.prefab").Values.Single();
            start.GetComponent<BattleStartCanvas>().SelectFormationText = new GameObject("SelectFormationText", typeof(Image));
            start.GetComponent<BattleStartCanvas>().SelectFormationText.transform.SetParent(start.transform, false);
            GameObject Effect(string name) => (GameObject)prefabs[path + name + ".prefab"];
            var members = Effect("BattleStart/BattleMemberContentCanvas").AddComponent<BattleMemberContentCanvas>();
            members.PlayerP = Enumerable.Range(0, 12).Select(i =>
            {
                var row = new GameObject("Row" + i);
                row.transform.SetParent(new GameObject("Side" + i).transform, false);
                row.transform.parent.SetParent(members.transform, false);
                var member = new GameObject("PlayerP" + i, typeof(RectTransform), typeof(Animator));
                member.transform.SetParent(row.transform, false);
                Filled(member.AddComponent<PlayerPCanvas>());
                var status = Filled(member.AddComponent<MemberStatus>(), 1, 3);
                if (!soldierCounts) status.mTousouHpNum = null;
                status.mPlayerL.AddComponent<RectTransform>();
                status.mPlayerD.AddComponent<RectTransform>();
                return member;
            }).ToArray();
            Filled(Effect("BattleDamage/DamageNumContent").AddComponent<DamageNumContent>());
            var blow = Filled(Effect("BattleDamage/AttackEffectContentCanvas").AddComponent<AttackEffectContentCanvas>());
            blow.PlayerEffect.AddComponent<Animator>();
            blow.EnemyEffect.AddComponent<Animator>();
            var attacker = Filled(Effect("BattleMain/AttackerContentCanvas").AddComponent<AttackerContentCanvas>());
            attacker.Player.AddComponent<Animator>();
            attacker.Enemy.AddComponent<Animator>();
            new GameObject("Finish", typeof(Animator)).transform.SetParent(Effect("BattleMain/FinishContentCanvas").transform, false);
            Filled(Effect("BattleDamage/DamageScratchContentCanvas").AddComponent<DamageScratchContentCanvas>());
            Filled(Effect("BattleDamage/BreakSwordContent").AddComponent<BreakSwordCanvas>());
            var sword = Filled(Effect("BattleDamage/BreakSwordContent").AddComponent<TORVATRA.Game.Touken.Effect.BreakEffect.BreakSword>());
            Scene.SetField(Filled(sword.Sword.AddComponent<TORVATRA.Game.Touken.Effect.BreakEffect.BreakEffectBehaviour>()), "CharacterMaterial", new Material());
            var charm = Filled(Effect("BattleDamage/ResurrectionContentCanvas").AddComponent<ResurrectionContentCanvas>());
            charm.AmuletSprite = charm.RotateAmuletSprite = new Sprite[2];
        }

        /// <summary>
        /// The battle's turns played from its start canvas, as its animator states hand control back to BattleScript:
        /// the start's last state, the members' entry into the melee, the melee's cut-in, then each effect's last state
        /// (an attacker's cut-in, a wound, a break, a charm's save) until the finish's ends the battle. The effects
        /// handed on after the melee's cut-in, in order: their names (Attacker, DamageScratch, Break, Resurrection,
        /// Finish) and animators.
        /// </summary>
        static List<(string name, Animator animator)> PlayTurns(BattleScript battle)
        {
            new TORVATRA.Game.Touken.BattleStart.ToNextStateSmb().OnStateEnter(battle.BattleStartInstance.GetComponent<Animator>(), default, 0);
            var member = battle.BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP[0];
            new TORVATRA.Game.Touken.BattleMemberIn.ShirahasenMemberInSmb().OnStateEnter(member.GetComponent<Animator>(), default, 0);
            var canvas = ((GameObject)Scene.Field(battle, "ScreenCanvas")).transform;
            var states = new Dictionary<string, (StateMachineBehaviour state, System.Func<GameObject, Animator> animator)>
            {
                ["ShirahasenCanvas"] = (new TORVATRA.Game.Touken.Shirahasen.ToNextStateSmb(), e => e.GetComponent<Animator>()),
                ["AttackerContentCanvas"] = (new TORVATRA.Game.Touken.AttackerCutIn.ToNextStateSmb(),
                    e => e.GetComponent<AttackerContentCanvas>().Player.activeSelf ? e.GetComponent<AttackerContentCanvas>().Player.GetComponent<Animator>() : e.GetComponent<AttackerContentCanvas>().Enemy.GetComponent<Animator>()),
                ["DamageScratchContentCanvas"] = (new TORVATRA.Game.Touken.DamageScratch.ToNextStateSmb(), e => e.GetComponent<Animator>()),
                ["BreakSwordContent"] = (new TORVATRA.Game.Touken.DamageBreak_Anim.ToNextStateSmb(), e => e.GetComponent<Animator>()),
                ["ResurrectionContentCanvas"] = (new TORVATRA.Game.Touken.Resurrection.ToNextStateSmb(), e => e.GetComponent<Animator>()),
                ["FinishContentCanvas"] = (new TORVATRA.Game.Touken.Finish.ToNextStateSmb(), e => e.transform.Find("Finish").GetComponent<Animator>()),
            };
            var handed = new List<GameObject>();
            var played = new List<(string name, Animator animator)>();
            while (battle.BattleResult == null)
            {
                GameObject effect = canvas.Cast<Transform>().Select(t => t.gameObject)
                    .Last(e => e != null && states.ContainsKey(e.name.Replace("(Clone)", "")) && !handed.Contains(e));
                var (state, animator) = states[effect.name.Replace("(Clone)", "")];
                handed.Add(effect);
                played.Add((effect.name.Replace("ContentCanvas(Clone)", "").Replace("SwordContent(Clone)", ""), animator(effect)));
                state.OnStateEnter(animator(effect), default, 0);
                if (battle.BattleResult == null) PlayerLoop.RunFrames(30); // the effect's own second: the members' delayed updates run
            }
            return played.Skip(1).ToList(); // after the melee's cut-in
        }

        /// <summary>
        /// The members' canvas (BattleMemberContentCanvas.prefab) as the bundle holds it once loaded: twelve member
        /// cards (six a side), each with its animator and its three equipment gauges and soldier counts.
        /// </summary>
        internal static void PrepareBattleMembers()
        {
            var canvas = (GameObject)ScreenAssets.Load(false, "Touken/Prefabs/Effects/Battle/BattleStart/BattleMemberContentCanvas.prefab").Values.Single();
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<BattleScriptAttacher>();
            canvas.AddComponent<BattleMemberContentCanvas>().PlayerP = Enumerable.Range(1, 12).Select(i =>
            {
                var member = new GameObject("Member" + i, typeof(Animator));
                member.transform.SetParent(canvas.transform, false);
                var status = member.AddComponent<MemberStatus>();
                (status.mTousouHp, status.mTousouMaxHp) = (new int[3], new int[3]);
                status.mTousouHpNum = Enumerable.Range(1, 3).Select(n => Scene.Text("Soldier" + n)).ToArray();
                status.mTousouHpMeter = Enumerable.Range(1, 3).Select(n => new GameObject("Gauge" + n, typeof(RectTransform), typeof(Image)).GetComponent<RectTransform>()).ToArray();
                foreach (var part in status.mTousouHpNum.Select(t => t.transform).Concat(status.mTousouHpMeter)) part.SetParent(member.transform, false);
                return member;
            }).ToArray();
        }

        internal static void Forward(QuestMapScript map)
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
