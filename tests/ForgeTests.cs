using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Forge;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>A test on the screens that work on the player's swords, which it first gets from the forge.</summary>
    public abstract class SwordTest : ServerTest
    {
        /// <summary>Changes the server's state of the player where no call of the test makes it (a wound, time passing).</summary>
        protected void Change(Action<GameServer.Player> change)
        {
            lock (Server.Store.Gate)
                change(Server.Store.Find(GameDataManager.Load<string>("sp_id"), GameDataManager.Load<string>("passwd")).Player);
        }

        /// <summary>One each of these shop goods bought, as ShopManager.SendPayment buys them and keeps the items.</summary>
        protected static void Buy(params int[] shopIds)
        {
            foreach (int shopId in shopIds)
                Player.UpdateItemNum(Call("/shop/buy", new Dictionary<string, string> { ["shop_id"] = shopId.ToString() }), "item");
        }

        /// <summary>Sword 3 sent on training as the leave screen sends it, the time given past since: its serial id.</summary>
        protected string SendOnTraining(TimeSpan since)
        {
            BootWithMasterData();
            string serial = ForgeSword(51);
            Buy(14, 15, 16); // the three training items
            Call("/home/leave", new Dictionary<string, string> { ["serial_id"] = serial, ["is_leave"] = "1" });
            Change(p => p.Training[int.Parse(serial)] = (DateTime.Now + TimeSpan.FromDays(4) - since).ToString("yyyy-MM-dd HH:mm:ss"));
            return serial;
        }

        /// <summary>A registered player's boot, then the master tables as the Notice scene loads them from the server's bundle.</summary>
        protected void BootWithMasterData()
        {
            BootRegistered();
            ScreenAssets.LoadMasterData();
        }

        /// <summary>
        /// A new sword from the forge's slot 1, its time let pass: its serial id. 50 of each material but
        /// steel make sword 12 with 50 steel, 3 with 51 and 7 with 52 (the server picks by their sum).
        /// </summary>
        protected string ForgeSword(int steel = 50)
        {
            Call("/forge/start", new Dictionary<string, string>
            {
                ["slot_no"] = "1", ["charcoal"] = "50", ["steel"] = steel.ToString(), ["coolant"] = "50", ["file"] = "50", ["use_assist"] = "0",
            });
            Change(p => p.Forges[1].FinishedAt = DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss"));
            return Call("/forge/complete", new Dictionary<string, string> { ["slot_no"] = "1" })["serial_id"].ToString();
        }

        /// <summary>A screen's list of swords as its load reads it from the server (for the list's InitData).</summary>
        protected static JsonData ListOf(string path)
        {
            return JsonMapper.ToObject(TORVATRA.Game.Touken.API.ForgeData.ConvJsonText(Call(path, null).ToJson()));
        }

        /// <summary>
        /// A sword list on the object as the screens hold it: a scroll of three pages of six blank rows, the
        /// sprite set that ConfSwordSpriteManager hands out, and the swords' icons.
        /// </summary>
        protected static SwordScrollList SwordList(GameObject on)
        {
            if (ConfSwordSpriteManager.Instance == null) ScreenAssets.PrepareSwordSprites();
            // The sword icons, as SwordIconDownloadManager.DownloadSwordIcon leaves them before a list is filled.
            foreach (var row in GameServer.StaticFiles.ReadResources("Data/", ".csv")["sword_master"].Split('\n').Where(r => r.Length > 0))
                TORVATRA.Game.Touken.Formation.FormationStatus.mAssets[int.Parse(row.Split(',')[0])] =
                    PlayerLoop.CreatePrefab("Icon", typeof(SwordInfoAssetBundle));
            var mask = new GameObject("Mask");
            var scroll = new GameObject("Scroll");
            scroll.AddComponent<RectTransform>();
            scroll.transform.SetParent(mask.transform);
            var rows = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                new GameObject("Node" + i).AddComponent<LayoutElement>().transform.SetParent(scroll.transform);
                rows[i] = new GameObject("Rows" + i);
                for (int j = 0; j < 6; j++)
                {
                    var row = new GameObject("Row" + j);
                    row.transform.SetParent(rows[i].transform);
                    var status = row.AddComponent<TORVATRA.Game.Touken.Formation.FormationStatus>();
                    status.mCharaFace = row.AddComponent<Image>();
                    status.mSelectBtn = row.AddComponent<Toggle>();
                    status.mRarity = new Image[0];
                    status.HeiBack = new Image[0];
                    status.HeiName = new Text[0];
                    status.mPartyNum = new GameObject("PartyNum").AddComponent<Image>(); // the party mark and the lock the screens set
                    status.mPartyNumObj = status.mPartyNum.gameObject;
                    status.mPartyStatus01 = new GameObject("Lock", typeof(Image));
                    status.mPartyStatus02 = new GameObject("LockBack", typeof(Image));
                }
            }
            var list = on.AddComponent<SwordScrollList>();
            list.mScrollObject = scroll.AddComponent<ListScroll>();
            list.mListParent = rows;
            list.mPageNo = new Text[0];
            list.mPageNoBack = new Image[0];
            return list;
        }
    }

    public class ForgeTests : SwordScreenTest
    {
        /// <summary>
        /// A player just registered, the forge tutorial ahead, opens the forge as its scene holds it: its own load (its
        /// assets with the tutorial's guide, /forge, the swords' icons, the slots and the lists) runs to its fade-in,
        /// which places the guide.
        /// </summary>
        [Fact]
        public void TheForgesLoadInTheForgeTutorialPlacesItsGuide()
        {
            BootWithFirstSword();
            ScreenAssets.PrepareHeader();
            ScreenAssets.PrepareSwordIcons();
            var circle = (GameObject)ScreenAssets.Load(false, "Touken/Prefabs/Effects/Forge/TouchAndFlickCircleL.prefab").Values.Single();
            circle.AddComponent<ForgeTouchAndFlickCircle>();
            circle.SetActive(false); // shown when a digit is touched (ForgeMaterial)
            var go = Scene.Hidden("Forge");
            Filled(go.AddComponent<HeaderContentsManager>());
            var status = go.AddComponent<ForgeStatus>();
            status.mForge = Filled(new GameObject("CreateSword").AddComponent<CreateSwordScript>(), 2, 4);
            status.mForge.BillNum = Enumerable.Range(4, 4).Select(id => Scene.Text("Bill" + id)).ToArray();
            status.mForgeData = ScriptableObject.CreateInstance<TORVATRA.Game.Touken.API.ForgeData>();
            status.tutorial = Screens.TutorialCheck(go, "TUTORIAL_EQUIP_FORGE");
            Filled(go.AddComponent<ForgeMaterial>(), 1);
            go.AddComponent<ForgeMaterialFlick>();
            Filled(go.AddComponent<ForgeDismantle>(), 1).mForgeData = status.mForgeData; // the scene's one ForgeData
            DismantleList(go);
            go.SetActive(true);

            Assert.True(Scene.RunUntil(() => status.tutorial.isTutorial));
            Assert.Equal("TutorialNaviForgeNewCanvas(Clone)", status.tutorial.instance.name);
            Assert.Equal(1, status.mForge.CharaNum);
            Assert.Empty(ForgeDismantle.mSwordIdList); // the first sword, in party 1, is not offered to dismantle
            Assert.NotNull(status.BGM);
            Assert.Empty(UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        [Fact]
        public void AForgeTakesItsMaterialsAndCompletesIntoANewSword()
        {
            BootWithMasterData();
            var go = Scene.Hidden("Forge");
            var status = go.AddComponent<ForgeStatus>();
            var forge = Scene.Fill(new GameObject("CreateSword").AddComponent<CreateSwordScript>());
            forge.CreateSowrdContentObj.SetActive(false);
            forge.SelectSitScript = new[] { Scene.Fill(new GameObject("Slot1").AddComponent<CreateSelectSitScript>()) };
            forge.SelectSitScript[0].CreateSowrdScript = forge;
            forge.CharaMaxNum = Player.max_sword;
            status.mForge = forge;
            status.mConfPlayer = Player;
            status.mForgeData = ScriptableObject.CreateInstance<TORVATRA.Game.Touken.API.ForgeData>();
            // The screen's list as ForgeStatus.SetData reads it from /forge (its load needs the art bundles).
            status.mForgeData.Forge = JsonMapper.ToObject<TORVATRA.Game.Touken.API.Forge>(ListOf("/forge").ToJson());
            var material = go.AddComponent<ForgeMaterial>();
            SwordList(go);
            go.SetActive(true);
            ForgeStatus.mRNo = ForgeStatus.UPDATE_RNO_STAY_; // the screen's own load (SetData) is not run: the slots are driven directly
            material.mConfPlayer = Player;
            material.mMaterialNum = new[] { 300, 50, 120, 50 }; // as the dials leave them
            ForgeMaterial.mUseSelectPict = "";
            ForgeMaterial.mUseHelp = ForgeMaterial.USE_HELP_OFF_;
            ForgeStatus.mSelectId = 0;

            material.ForgeStartBtn();
            Assert.True(Scene.RunUntil(() => Requests.Contains("POST /tutorial/forge 200") && !forge.CreateStartLockLayerObj.activeSelf));

            Assert.Equal(new[] { 700, 950, 880, 950 }, new[] { Player.charcoal, Player.steel, Player.coolant, Player.file });
            Assert.True(forge.SelectSitScript[0].CreateAnimObj.activeSelf); // the slot counts down
            Assert.Empty(status.mForgeData.Forge.sword);

            Change(p => p.Forges[1].FinishedAt = DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss"));
            forge.SelectSitScript[0].CompleteBtn.AddComponent<Toggle>().isOn = true;
            status.CompleteBtn();
            Assert.True(Scene.RunUntil(() => status.mForgeData.Forge.sword.Count == 1));

            var sword = status.mForgeData.Forge.sword.Values.Single();
            Assert.Contains(sword.serial_id, ForgeDismantle.mSwordIdList);
            Assert.Equal("1", sword.level);
            Assert.Equal(1, forge.CharaNum);
            Assert.Contains("POST /tutorial/forgefinish 200", Requests);
        }

        [Fact]
        public void ADismantledSwordIsGoneAndItsMaterialsComeBack()
        {
            BootWithMasterData();
            string serial = ForgeSword();
            var go = Scene.Hidden("Forge");
            var status = go.AddComponent<ForgeStatus>();
            status.mForge = Scene.Fill(new GameObject("CreateSword").AddComponent<CreateSwordScript>());
            status.mConfPlayer = Player;
            var dismantle = Scene.Fill(go.AddComponent<ForgeDismantle>());
            dismantle.mForgeData = ScriptableObject.CreateInstance<TORVATRA.Game.Touken.API.ForgeData>();
            var list = DismantleList(go);
            Header(go);
            go.SetActive(true);
            ForgeStatus.mRNo = ForgeStatus.UPDATE_RNO_STAY_;
            // The lists as ForgeStatus.SetData fills them from /forge.
            JsonData forge = ListOf("/forge");
            dismantle.mForgeData.Forge = JsonMapper.ToObject<TORVATRA.Game.Touken.API.Forge>(forge.ToJson());
            list.InitData(forge);
            dismantle.InitSwordIdList(forge);
            Assert.Equal(new[] { serial }, ForgeDismantle.mSwordIdList);
            var master = TORVATRA.Game.Touken.Master.SwordMasterTable.getData(int.Parse(forge["sword"][serial]["sword_id"].ToString()));
            int charcoal = 1000 - 50, file = 1000 - 50; // a new player's stock, less ForgeSword's materials

            // The first sword of the list picked, as SelectBtn leaves it.
            Scene.SetField(dismantle, "mSwordSerialId", serial);
            dismantle.DismantleStartBtn();
            Assert.True(Scene.RunUntil(() => ForgeDismantle.mSwordIdList.Count == 0));

            Assert.Equal(charcoal + master.Get_charcoal, Player.charcoal);
            Assert.Equal(file + master.Get_file, Player.file);
            Assert.Contains("POST /sword/dismantle 200", Requests);
            Assert.Empty(ListOf("/forge")["sword"]);
        }

        /// <summary>The forge's sword list, each row with the dismantle status (ForgeDisStatus) that the dismantle tab reads.</summary>
        static SwordScrollList DismantleList(GameObject on)
        {
            var list = SwordList(on);
            foreach (var rows in list.mListParent)
                foreach (Transform row in rows.transform)
                    row.gameObject.AddComponent<ForgeDisStatus>().mDisStatus = Scene.Fill(new GameObject("Dis").AddComponent<DisSwordSitScript>());
            return list;
        }
    }
}
