using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Battle.Conf;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Practice;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PracticeTests : ServerTest
    {
        const string SwordArt = "Touken/Prefabs/Characters/Swords/000007/Common/";

        static FormationStatus Status(string name)
        {
            var status = Scene.Fill(new GameObject(name).AddComponent<FormationStatus>());
            status.mCharaFace = status.gameObject.AddComponent<Image>();
            status.mHpGauge = status.mExpGauge = null; // the gauges, damage and fatigue marks are left out
            status.mDamageState = null;
            status.mFatigue = status.mFatigueIcon = null;
            return status;
        }

        /// <summary>
        /// What the scenes before practice leave: the master tables, the sprite set ConfSwordSpriteManager
        /// hands out, a tutorial manager, and the prefabs the screen loads given the components it reads
        /// from them (the stand-in's bundles hold them blank).
        /// </summary>
        static void Prepare()
        {
            ScreenAssets.LoadMasterData();
            ScreenAssets.PrepareSwordSprites();
            Scene.Add<TutorialManager>(m => m.isManualInitialize = true);
            ScreenAssets.PrepareSwordIcons();
            foreach (GameObject art in ScreenAssets.Load(false, SwordArt + "Battle.prefab", SwordArt + "Injury.prefab").Values) art.AddComponent<Image>();
            ScreenAssets.PrepareHeader();
        }

        PracticeSelect select;
        PracticeInfo info;
        PracticeData data;
        MathSinScript search;
        string serial;

        /// <summary>
        /// A registered player with its first sword (7), on the practice screen as the scene holds it: the
        /// opponents' cards, the party tabs, the opponent's detail, the header, and the pre-battle screen
        /// (left inactive) with its prefab, search light and battle script. Runs until the list is shown.
        /// </summary>
        void OpenPractice()
        {
            BootRegistered();
            Prepare();
            serial = GiveFirstSword(7).ToString();

            var screen = Scene.Hidden("Practice");
            data = ScriptableObject.CreateInstance<PracticeData>();
            var practice = Scene.Add<PracticeScript>(p => Scene.Fill(p));
            select = screen.AddComponent<PracticeSelect>();
            select.mPracticeData = data;
            select.mSelectOpp = Enumerable.Range(1, 5).Select(n =>
            {
                var opponent = Status("Opponent" + n).gameObject;
                var script = opponent.AddComponent<PracticeOppSelectScript>();
                Scene.Fill(script).PracticeScriptObj = practice;
                script.mResult = Enumerable.Range(1, 6).Select(rank => new GameObject("Result" + rank)).ToArray(); // a mark for each rank
                script.EnemySlideObj = opponent.AddComponent<RectTransform>();
                return opponent;
            }).ToArray();
            var party = Scene.Fill(screen.AddComponent<PracticeParty>());
            party.mTab = Enumerable.Range(1, 4).Select(n => new GameObject("Tab" + n).AddComponent<Toggle>()).ToArray();
            party.mTabNot = Enumerable.Range(1, 4).Select(n => new GameObject("TabNot" + n)).ToArray();
            party.mPracticeObj = practice.gameObject;
            var scroll = Scene.Hidden("PartyScroll");
            party.mScrollParty = scroll.AddComponent<ListScroll>();
            info = Scene.Fill(screen.AddComponent<PracticeInfo>());
            info.mPracticeData = data;
            info.mOppSword = Enumerable.Range(1, 6).Select(n => Status("Member" + n)).ToArray();
            info.mTotalStatus = Enumerable.Range(1, 9).Select(n => new GameObject("Total" + n).AddComponent<Text>()).ToArray();
            info.mTotalStatusGauge = Enumerable.Range(1, 9).Select(n => new GameObject("Gauge" + n).AddComponent<Image>()).ToArray();
            Scene.Fill(screen.AddComponent<HeaderContentsManager>());

            var before = Scene.Hidden("BattleBefore");
            select.mBattleBefore = Scene.Fill(before.AddComponent<PracticeBattleBefore>());
            select.mBattleBefore.mPracticeData = data;
            select.mBattleBefore.mPreBattle = null; // made by the screen itself
            var preBattle = PlayerLoop.CreatePrefab("PreBattle", typeof(Animator));
            var light = Scene.Hidden("SearchLight");
            search = light.AddComponent<MathSinScript>();
            search.ShaderObj = light.AddComponent<Image>();
            search.ShaderObj.material = new Material();
            var pre = Scene.Fill(preBattle.AddComponent<TORVATRA.Game.Touken.PreBattle.PreBattle>());
            pre.SearchLightObject = light;
            pre.EnemyFormationText.AddComponent<Text>();
            var battle = new GameObject("Battle");
            var script = battle.AddComponent<BattleScript>();
            script.eventSystem = new GameObject("EventSystem");
            script.BattleConf = ScriptableObject.CreateInstance<BattleConf>();
            select.mBattleBefore.mPreBattlePrefab = preBattle;
            select.mBattleBefore.mBattleScript = battle;

            screen.SetActive(true);
            Assert.True(Scene.RunUntil(() => data.Practice != null && select.mSelectOpp[0].GetComponent<FormationStatus>().mLv.text == "1"));
        }

        [Fact]
        public void AnOpponentIsListedOfferedAndScouted()
        {
            OpenPractice();

            // Alone in its world, the player meets its own party 1 in each place.
            Assert.Equal(5, data.Practice.summary.Count);
            Assert.Equal(TORVATRA.Game.Touken.Boot.Auth.playingUserId, data.Practice.summary["1"].enemy_id);
            Assert.Equal(serial, data.Practice.party["1"].slot["1"].serial_id);

            select.mSelectOpp[0].GetComponent<FormationStatus>().mSelectBtn.isOn = true;
            select.ApplyBtn();

            Assert.True(Scene.RunUntil(() => data.Offer != null && info.mTotalStatus[0].text != ""));
            Assert.Equal(serial, data.Offer.enemy_party["1"].slot["1"].serial_id);
            Assert.Equal(data.Offer.enemy_sword[serial].hp_max, info.mTotalStatus[0].text);

            Scout();
            var formation = select.mBattleBefore.mPreBattle.GetComponent<TORVATRA.Game.Touken.PreBattle.PreBattle>().EnemyFormationText.GetComponent<Text>().text;
            Assert.True(search.ScoutScuccessFlag); // its own party's scouting (18) reaches its hiding (10)
            Assert.Contains(formation, new[] { "Line", "Wedge", "Circle" });
        }

        /// <summary>The pre-battle screen opened with party 1 on the opponent offered: its scout, until the search light is lit.</summary>
        void Scout()
        {
            PracticeParty.mSelectParty = 0;
            select.mBattleBefore.gameObject.SetActive(true);
            Assert.True(Scene.RunUntil(() => select.mBattleBefore.mPreBattle != null && search.ShaderObj.material.shader != null));
        }

        [Fact]
        public void TheScoutedOpponentIsFoughtAndThePracticeHurtsNoSword()
        {
            OpenPractice();
            select.mSelectOpp[0].GetComponent<FormationStatus>().mSelectBtn.isOn = true;
            select.ApplyBtn();
            Assert.True(Scene.RunUntil(() => data.Offer != null));
            Scout();
            string hp = data.Practice.sword[serial].hp; // as the practice screen lists the player's sword
            var battle = select.mBattleBefore.mBattleScript.GetComponent<BattleScript>();

            // The first formation's tab, then the battle as the pre-battle's animator starts it on finishing.
            var animator = select.mBattleBefore.mPreBattle.GetComponent<Animator>();
            animator.SetInteger("FormationId", 1);
            new TORVATRA.Game.Touken.PreBattle.FinishPreBattleSmb().OnStateEnter(animator, default, 0);

            Assert.True(Scene.RunUntil(() => battle.debugBattleJsonLog != string.Empty));
            Assert.Contains("POST /battle/practicebattle 200", Requests);
            LitJson.JsonData slot = LitJson.JsonMapper.ToObject(battle.BattleConf.battleJsonString)["result"]["player"]["party"]["slot"]["1"];
            Assert.True((int)slot["get_exp"] > 0);
            Assert.Equal(hp, Player.secretary_hp.ToString());
            LitJson.JsonData sword = Call("/party/list", null)["sword"][serial];
            Assert.Equal(hp, sword["hp"].ToString());
            Assert.Equal(slot["get_exp"].ToString(), sword["exp"].ToString());
        }

        /// <summary>
        /// The player, alone in its world, sets its profile comment (RecordMessage's request) and fights its own party:
        /// the practice screen shown again marks each place of that opponent with the practice's rank (2, a win with
        /// harm taken), offers no pick of it, and shows its comment.
        /// </summary>
        [Fact]
        public void AnOpponentFoughtShowsItsRankAndCommentAndIsNotPickedAgain()
        {
            OpenPractice();
            Call("/user/edit", new Dictionary<string, string> { ["introduction_id"] = "Come and spar" });
            select.mSelectOpp[0].GetComponent<FormationStatus>().mSelectBtn.isOn = true;
            select.ApplyBtn();
            Assert.True(Scene.RunUntil(() => data.Offer != null));
            Scout();
            var battle = select.mBattleBefore.mBattleScript.GetComponent<BattleScript>();
            var animator = select.mBattleBefore.mPreBattle.GetComponent<Animator>();
            animator.SetInteger("FormationId", 1);
            new TORVATRA.Game.Touken.PreBattle.FinishPreBattleSmb().OnStateEnter(animator, default, 0);
            Assert.True(Scene.RunUntil(() => battle.debugBattleJsonLog != string.Empty));

            select.gameObject.SetActive(false); // the screen shown again after the battle, its list loaded anew
            select.gameObject.SetActive(true);
            Assert.True(Scene.RunUntil(() => data.Practice.summary["1"].rank != "0"));
            Assert.True(Scene.RunUntil(() => select.mSelectOpp[0].GetComponent<PracticeOppSelectScript>().mResult[1].activeSelf));

            foreach (var place in select.mSelectOpp)
            {
                Assert.Equal(new[] { false, true, false, false, false, false }, place.GetComponent<PracticeOppSelectScript>().mResult.Select(r => r.activeSelf));
                Assert.False(place.GetComponent<FormationStatus>().mSelectBtn.gameObject.activeSelf);
                Assert.Equal("Come and spar", place.GetComponent<FormationStatus>().mSwordTypeNameText.text);
            }
        }

        [Fact]
        public void OtherPlayersOfTheWorldAreOfferedBeforeThePlayerItself()
        {
            BootRegistered();
            GiveFirstSword(12);
            string other = TORVATRA.Game.Touken.Boot.Auth.playingUserId;
            PlayerLoop.Reset();
            Application.persistentDataPath = System.IO.Path.Combine(DataPath, "second"); // another device: a new guest

            OpenPractice();

            Assert.Equal(other, data.Practice.summary["1"].enemy_id);
            Assert.Equal("12", data.Practice.summary["1"].sword_id);
            Assert.Equal(TORVATRA.Game.Touken.Boot.Auth.playingUserId, data.Practice.summary["2"].enemy_id);
        }

        [Fact]
        public void ScoutingWithAPartyNotOpenIsRefused()
        {
            OpenPractice();
            PracticeSelect.mSelectId = 0;
            PracticeParty.mSelectParty = 1; // party 2: a new player has only party 1 open
            foreach (var text in Object.FindObjectsOfType<Text>()) text.font = new Font(); // as a scene's texts have theirs

            select.mBattleBefore.gameObject.SetActive(true);

            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Contains("Error")));
            Assert.Null(select.mBattleBefore.mPreBattle);
        }
    }
}
