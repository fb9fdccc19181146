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
        /// The forge as its scene holds it, opened: its own load (its assets with the tutorial's guide while that is
        /// ahead, /forge, the swords' icons, the slots and the lists) run to its fade-in. Each slot is shown, its picker
        /// (CreateSowrdObj) the screen's materials page, its buttons toggles.
        /// </summary>
        ForgeStatus OpenForge()
        {
            ScreenAssets.PrepareHeader();
            ScreenAssets.PrepareSwordIcons();
            var circle = (GameObject)ScreenAssets.Load(false, "Touken/Prefabs/Effects/Forge/TouchAndFlickCircleL.prefab").Values.Single();
            circle.AddComponent<ForgeTouchAndFlickCircle>();
            circle.SetActive(false); // shown when a digit is touched (ForgeMaterial)
            var go = Scene.Hidden("Forge");
            Filled(go.AddComponent<HeaderContentsManager>());
            var status = go.AddComponent<ForgeStatus>();
            var forge = status.mForge = new GameObject("CreateSword").AddComponent<CreateSwordScript>();
            (forge.BillObj, forge.BillNum, forge.BillUseBtnOnObj, forge.BillUseBtnOffObj) = (null, null, null, null); // the four bills' parts, filled
            Filled(forge, 2, 4);
            forge.NotCreatePopObj.SetActive(false);
            (forge.mForgeStat, forge.header) = (status, go);
            foreach (var slot in forge.SelectSitScript)
            {
                (slot.CreateSowrdScript, slot.CreateSowrdObj, slot.CreateSowrdTopObj) = (forge, forge.CreateSowrdContentObj, forge.CreateSowrdTopContentObj);
                slot.CompleteBtn.AddComponent<Toggle>();
                slot.HelpAnimObj.SetActive(false); // shown while a help token is used
                slot.gameObject.SetActive(true);
            }
            status.mForgeData = ScriptableObject.CreateInstance<TORVATRA.Game.Touken.API.ForgeData>();
            status.mForgeStartBtn = new GameObject("ForgeStart", typeof(Button));
            status.tutorial = Screens.TutorialCheck(go, "TUTORIAL_EQUIP_FORGE");
            var material = forge.mForgeMat = Filled(go.AddComponent<ForgeMaterial>(), 1, 4);
            material.mMaterialMax = ForgeMaterial.MATERIAL_NUM_MAX_; // the dials' limit
            // Each material's three digits' up and down buttons, each with its look and its greyed look.
            (material.mMaterialUpBtn, material.mMaterialDownBtn) = (new GameObject[12], new GameObject[12]);
            foreach (var buttons in new[] { material.mMaterialUpBtn, material.mMaterialDownBtn })
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i] = new GameObject("Digit" + i, typeof(Button));
                    new GameObject("Look").transform.SetParent(buttons[i].transform);
                    new GameObject("Greyed").transform.SetParent(buttons[i].transform);
                }
            go.AddComponent<ForgeMaterialFlick>();
            Filled(go.AddComponent<ForgeDismantle>(), 1).mForgeData = status.mForgeData; // the scene's one ForgeData
            DismantleList(go);
            go.SetActive(true);
            Assert.True(Scene.RunUntil(() => status.tutorial.isTutorial)); // the fade-in places the tutorial's guide
            return status;
        }

        /// <summary>A slot's button: its picker opens (CreateSowrdObjCheck) with the dials at 50 (ForgeStatus.SelectBtn).</summary>
        static void PickSlot(ForgeStatus status, int slot)
        {
            var picked = status.mForge.SelectSitScript[slot];
            picked.CreateSowrdObjOpenBtn.isOn = true;
            picked.CreateSowrdObjCheck();
            status.SelectBtn();
        }

        /// <summary>The start button (CreateSwordScript.CreateStartCheck), then the state its CreateStartFlg leads to, which closes the picker.</summary>
        void StartForge(CreateSwordScript forge, string request)
        {
            forge.CreateStartCheck();
            forge.CreateAniamtor.Play("CreateStart");
            Assert.True(Scene.RunUntil(() => Requests.Contains("POST " + request + " 200") && !forge.CreateStartLockLayerObj.activeSelf));
        }

        /// <summary>
        /// A player just registered, the forge tutorial ahead, opens the forge: its own load runs to its fade-in, which
        /// places the guide.
        /// </summary>
        [Fact]
        public void TheForgesLoadInTheForgeTutorialPlacesItsGuide()
        {
            BootWithFirstSword();
            var status = OpenForge();

            Assert.Equal("TutorialNaviForgeNewCanvas(Clone)", status.tutorial.instance.name);
            Assert.Equal(1, status.mForge.CharaNum);
            Assert.Empty(ForgeDismantle.mSwordIdList); // the first sword, in party 1, is not offered to dismantle
            Assert.NotNull(status.BGM);
            Assert.Empty(UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        /// <summary>The slot's help button, then its popup's yes (HelpAnimStartCheck); the help animation plays, then the new sword's reveal: its line.</summary>
        static string FinishWithAHelpToken(TORVATRA.Game.Touken.ADV.AdvManager adv, ForgeStatus status, int slot)
        {
            var picked = status.mForge.SelectSitScript[slot];
            picked.HelpBtn.isOn = true;
            status.HelpBillBtn();
            picked.HelpAnimStartCheck();
            picked.HelpAnimator.Play("HelpAnim");
            return Screens.PlayReveal(adv);
        }

        /// <summary>
        /// A player just registered forges in the forge tutorial through the screen's buttons: the start check takes a
        /// request bill, the slot's help step (HelpAnimStartCheck) a help token, on both sides, and the new sword's
        /// reveal plays to its end with no scene Error. A second forge past the tutorial (/forge/start, /forge/fast), in
        /// the same run, then reveals its own sword's name and line.
        /// </summary>
        [Fact]
        public void TheForgeTutorialTakesABillAndAHelpTokenAndRevealsTheNewSwordThenASecondForgeItsOwn()
        {
            BootWithFirstSword();
            // Ten request bills more from the first mission's reward, the totals kept as its panel keeps them.
            Player.UpdateResourceNum(Call("/mission/reward", new Dictionary<string, string> { ["mission_id"] = "1" }));
            var adv = Screens.Adv();
            var status = OpenForge();
            var forge = status.mForge;

            PickSlot(status, 0);
            StartForge(forge, "/tutorial/forge");
            Assert.Equal(10, Player.bill);
            Assert.Equal("10", ListOf("/forge")["resource"]["bill"].ToString());

            Assert.Equal("Line 13 of Twelve", FinishWithAHelpToken(adv, status, 0)); // sword 12's forge line (voice_master category 13)
            Assert.EndsWith("　Blade Twelve", adv.advMessage.nameText.text); // after its type's name
            Assert.True(Scene.RunUntil(() => !forge.CreateStartLockLayerObj.activeSelf));

            Assert.Contains("POST /tutorial/forgefinish 200", Requests);
            Assert.Equal(1, Player.item[8]);
            Assert.Equal("1", Call("/user/param")["item"]["8"]["num"].ToString());
            Assert.Equal(2, status.mForgeData.Forge.sword.Count);

            // Sword 7 (52 steel) from the other slot, finished with the last help token; the reveal unloaded the ADV
            // bundles, which load anew.
            Screens.Adv();
            PickSlot(status, 1);
            status.GetComponent<ForgeMaterial>().mMaterialNum = new[] { 50, 52, 50, 50 }; // as the dials leave them
            StartForge(forge, "/forge/start");
            Assert.Equal("Line 13 of Seven", FinishWithAHelpToken(adv, status, 1));
            Assert.EndsWith("　Blade Seven", adv.advMessage.nameText.text);
            Assert.Contains("POST /forge/fast 200", Requests);
            Assert.Equal(3, status.mForgeData.Forge.sword.Count);
            Assert.Empty(UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        /// <summary>
        /// With the new player's request bill spent on a forge, the start check of another slot opens the not-enough
        /// popup and sends nothing.
        /// </summary>
        [Fact]
        public void WithNoBillLeftTheStartCheckOpensThePopupAndSendsNothing()
        {
            BootWithFirstSword();
            var status = OpenForge();
            PickSlot(status, 0);
            StartForge(status.mForge, "/tutorial/forge");
            int requests = Requests.Count;

            PickSlot(status, 1);
            status.mForge.CreateStartCheck();
            PlayerLoop.RunFrames(10);

            Assert.True(status.mForge.NotCreatePopObj.activeSelf);
            Assert.Equal(requests, Requests.Count);
        }

        /// <summary>
        /// The dials set, a forge started through the start check takes its materials and counts down; once its time is
        /// up its slot's complete toggle collects it (ForgeStatus.Complete) into a new sword, whose reveal plays.
        /// </summary>
        [Fact]
        public void AForgeTakesItsMaterialsAndCompletesIntoANewSword()
        {
            BootWithFirstSword();
            var adv = Screens.Adv();
            var status = OpenForge();
            var forge = status.mForge;
            PickSlot(status, 0);
            status.GetComponent<ForgeMaterial>().mMaterialNum = new[] { 300, 50, 120, 50 }; // as the dials leave them

            StartForge(forge, "/tutorial/forge");

            Assert.Equal(new[] { 700, 950, 880, 950 }, new[] { Player.charcoal, Player.steel, Player.coolant, Player.file });
            Assert.True(forge.SelectSitScript[0].CreateAnimObj.activeSelf); // the slot counts down
            Assert.Single(status.mForgeData.Forge.sword); // the first sword

            Change(p => p.Forges[1].FinishedAt = DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss"));
            forge.SelectSitScript[0].CompleteBtn.GetComponent<Toggle>().isOn = true;
            status.CompleteBtn();
            Assert.Equal("Line 13 of Seven", Screens.PlayReveal(adv));

            Assert.Equal(2, status.mForgeData.Forge.sword.Count);
            var sword = status.mForgeData.Forge.sword.Values.Single(s => s.sword_id != "3");
            Assert.Contains(sword.serial_id, ForgeDismantle.mSwordIdList);
            Assert.Equal("1", sword.level);
            Assert.Equal(2, forge.CharaNum);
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
