using System;
using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Repair;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class RepairTests : SwordTest
    {
        RepairManager manager;
        RepairSelectManager select;
        RepairSlotManager[] slots;

        /// <summary>
        /// A player with its first sword (3), a forged sword wounded by ten hp on the server, and the repair screen
        /// opened on it: RepairManager's GetRepairInfo reads /repair, fills the list from it (the swords' icons
        /// downloaded) and loads its assets.
        /// </summary>
        string OpenOnAWoundedSword()
        {
            BootWithMasterData();
            GiveFirstSword(3);
            string serial = ForgeSword();
            Change(p => p.Swords[int.Parse(serial)].Hp -= 10);
            ScreenAssets.PrepareSwordIcons();
            ScreenAssets.PrepareHeader();
            Scene.Add<TORVATRA.Game.Touken.Tutorial.TutorialManager>(m => m.isManualInitialize = true);

            var repairData = ScriptableObject.CreateInstance<RepairData>();
            repairData.slots = new RepairInfo[4];
            var screen = Scene.Hidden("Repair");
            var selectObject = Scene.Hidden("ToukenSelect");
            var list = SwordList(selectObject);
            select = Scene.Fill(selectObject.AddComponent<RepairSelectManager>());
            select.MaterialNum = new GameObject[0];
            new GameObject("HelpBillBtnDon'tUseOff").transform.SetParent(select.HelpBillBtn.transform);
            var use = new GameObject("HelpBillBtnUse"); // with the images SetBillDisp turns on and off
            use.transform.SetParent(select.HelpBillBtn.transform);
            foreach (string part in new[] { "BackgroundOff", "MaskOff", "Background", "Mask" }) new GameObject(part).transform.SetParent(use.transform);
            new GameObject("TextImageOff").transform.SetParent(use.transform.Find("MaskOff"));
            new GameObject("TextImage").transform.SetParent(use.transform.Find("Mask"));
            select.repairData = repairData;
            select.scriptObj = screen;
            slots = Enumerable.Range(1, 4).Select(n => Slot(n, repairData, screen, selectObject)).ToArray();
            manager = screen.AddComponent<RepairManager>();
            manager.ToukenSelect = selectObject;
            manager.repairData = repairData;
            manager.playerData = Player;
            (manager.mLockBtnIcon, manager.mLockBtnBack, manager.mPartyNum) = (new Sprite[2], new Sprite[2], new Sprite[4]);
            (manager.slot1, manager.slot2, manager.slot3, manager.slot4) = (slots[0].slot, slots[1].slot, slots[2].slot, slots[3].slot);
            Scene.Fill(screen.AddComponent<HeaderContentsManager>());
            screen.SetActive(true);
            Assert.True(Scene.RunUntil(() => manager.BGM != null));
            Assert.Equal(serial, list.GetSelectSwordSerialId(0)); // the list sorted by damage: the wounded sword first
            return serial;
        }

        /// <summary>A repair slot as the screen holds it: named with its number, its parts blank.</summary>
        static RepairSlotManager Slot(int number, RepairData data, GameObject screen, GameObject select)
        {
            var slot = new GameObject("Slot" + number);
            slot.SetActive(false);
            slot.AddComponent<Toggle>();
            var manager = Scene.Fill(slot.AddComponent<RepairSlotManager>());
            manager.slot = slot;
            manager.data = data;
            manager.scriptObj = screen;
            manager.toukenSelect = select;
            manager.HelpBtn.AddComponent<Toggle>();
            manager.HelpOffBtn.AddComponent<Toggle>();
            manager.HpMeter.AddComponent<Image>();
            foreach (var text in new[] { manager.HpNum, manager.NameText, manager.LvContensNum }) text.AddComponent<Text>().font = new Font(); // the scene's fonts
            new GameObject("ThumContentPos").AddComponent<Animator>().transform.SetParent(manager.playerContentsOn.transform);
            var thumb = Scene.Fill(manager.ThumContents.AddComponent<FormationStatus>());
            thumb.mFatigue.AddComponent<Image>();
            thumb.mFatigueIcon.AddComponent<Image>();
            thumb.mCharaFace = thumb.gameObject.AddComponent<Image>();
            slot.SetActive(true);
            return manager;
        }

        /// <summary>Starts the repair of the sword in a slot, as the start button does with that sword picked in the list.</summary>
        void StartRepair(string serial, int slotNo)
        {
            select.gameObject.SetActive(true); // the list, as the slot's DisplaySwordLists shows it
            Scene.SetField(select, "mSwordSerialId", serial);
            select.SelectedSlotNo = slotNo;
            select.StartRepair();
        }

        [Fact]
        public void ARepairStartedThenCompletedRestoresTheSwordsHp()
        {
            string serial = OpenOnAWoundedSword();
            int hpMax = int.Parse(RepairManager.swordData[serial].hp_max);
            Assert.Equal(hpMax - 10, int.Parse(RepairManager.swordData[serial].hp));
            int charcoal = Player.charcoal;

            StartRepair(serial, 1);
            Assert.True(Scene.RunUntil(() => manager.repairData.slots[0] != null));

            var master = TORVATRA.Game.Touken.Master.SwordMasterTable.getData(int.Parse(RepairManager.swordData[serial].sword_id));
            Assert.Equal(charcoal - 10 * master.Care_charcoal, Player.charcoal);
            Assert.Equal("1", RepairManager.swordData[serial].status);
            Assert.Contains(serial, RepairManager.mNotRepairList);
            // The screen plays the sword's (12's) repair voice: its bundle is fetched.
            Assert.True(Scene.RunUntil(() => Requests.Any(r => r.EndsWith("/voice_repair.unity3d.zip 200"))));
            // The slot's finish time: SwordStatus.getRepairTimeInt's rule, as the list showed it.
            int seconds = new GameObject().AddComponent<SwordStatus>().getRepairTimeInt(RepairManager.swordData[serial]);
            var info = manager.repairData.slots[0];
            Assert.Equal(seconds, (DateTime.Parse(info.finished_at) - DateTime.Parse(info.now)).TotalSeconds);

            Change(p => p.Repairs[1].FinishedAt = DateTime.Now.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss"));
            slots[0].StartCoroutine(slots[0].CompleteRepair());
            Assert.True(Scene.RunUntil(() => manager.repairData.slots[0] == null));

            Assert.Equal(hpMax.ToString(), RepairManager.swordData[serial].hp);
            Assert.Equal("0", RepairManager.swordData[serial].status);
            Assert.Contains("POST /repair/complete 200", Requests);
            Assert.Equal(hpMax.ToString(), ListOf("/repair")["sword"][serial]["hp"].ToString());
        }

        /// <summary>
        /// In the repair tutorial a repair under way is finished by the slot's help step (CompleteRepair with a help
        /// token, /tutorial/repairfinish): one of the new player's help tokens is taken on both sides.
        /// </summary>
        [Fact]
        public void TheRepairTutorialsHelpStepTakesAHelpToken()
        {
            string serial = OpenOnAWoundedSword();
            StartRepair(serial, 1);
            Assert.True(Scene.RunUntil(() => manager.repairData.slots[0] != null));

            slots[0].StartCoroutine(slots[0].CompleteRepair(true));
            Assert.True(Scene.RunUntil(() => Requests.Contains("POST /tutorial/repairfinish 200") && manager.repairData.slots[0] == null));

            Assert.Equal(1, Player.item[8]);
            Assert.Equal("1", Call("/user/param")["item"]["8"]["num"].ToString());
        }

        [Fact]
        public void AHelpTokenReceivedAsAPresentMendsTheSwordAtOnce()
        {
            string serial = OpenOnAWoundedSword();
            ReceivePresent(8); // the welcome present of three help tokens, to a new player's two
            select.gameObject.SetActive(true); // the list, the sword picked
            Scene.SetField(select, "mSwordSerialId", serial);
            select.clickHelpBillBtn();
            Assert.True(select.UseBillFlag);

            StartRepair(serial, 1);
            Assert.True(Scene.RunUntil(() => manager.repairData.slots[0] != null));

            Assert.Equal(4, Player.item[8]);
            Assert.Equal("0", RepairManager.swordData[serial].status);
            var repair = ListOf("/repair");
            Assert.Equal(RepairManager.swordData[serial].hp_max, repair["sword"][serial]["hp"].ToString());
            Assert.Empty(repair["repair"].Keys);
            Assert.Equal("4", Call("/user/param")["item"]["8"]["num"].ToString());
        }

        /// <summary>
        /// Once a repair from the repair screen has passed the repair tutorial's first step (its /tutorial/repair sets
        /// tutorial bit 8), the secretary, wearing a piece of equipment made and set by their calls, goes on a sortie:
        /// the battle's start (ToNextStateSmb) builds the members (BattleMemberInStart), the secretary's card showing
        /// its equipment's soldiers.
        /// </summary>
        [Fact]
        public void AQuestBattleAfterTheRepairTutorialShowsTheSoldiersOfTheEquipmentWorn()
        {
            StartRepair(OpenOnAWoundedSword(), 1);
            Assert.True(Scene.RunUntil(() => manager.repairData.slots[0] != null));
            Assert.NotEqual(0, Player.tutorial & (int)TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_REPAIR_START);
            var made = Call("/produce/start", new Dictionary<string, string>
            {
                ["charcoal"] = "50", ["steel"] = "50", ["coolant"] = "50", ["file"] = "50", ["consumable_id"] = "",
            });
            Call("/equip/setequip", new Dictionary<string, string>
            {
                ["slot_no"] = "1", ["sword_serial_id"] = Player.secretary_serial_id.ToString(), ["serial_id"] = made["serial_id"].ToString(),
            });
            Scene.Add<ConfSallyManager>(s => s.SallyData = ScriptableObject.CreateInstance<TORVATRA.Game.Touken.Quest.SallyData>());
            QuestTests.Sortie(QuestTests.LoadQuestTop(), 1, "QuestMap");
            QuestTests.PrepareBattleArt(3, 20001);
            QuestTests.PrepareBattleMembers();
            var map = QuestTests.OpenMap();
            QuestTests.Forward(map);
            QuestTests.Forward(map);
            var battle = QuestTests.Battle(map);
            battle.mSwordInfo = ConfSwordSpriteManager.Instance.swordInfoSprite;
            battle.StartCoroutine(battle.InitBattle(1));
            Assert.True(Scene.RunUntil(() => battle.GetComponent<Animator>().GetBool("BattleStartFlg")));

            ScriptableObject.CreateInstance<TORVATRA.Game.Touken.BattleStart.ToNextStateSmb>().OnStateEnter(battle.BattleStartInstance.GetComponent<Animator>(), default, 0);

            var members = battle.BattleMemberInstance.GetComponent<BattleMemberContentCanvas>().PlayerP;
            var leader = members[0].GetComponent<TORVATRA.Game.Touken.Battle.MemberStatus>();
            string soldiers = TORVATRA.Game.Touken.Master.EquipMasterTable.getData(int.Parse(made["equip_id"].ToString())).Soldier.ToString();
            Assert.Equal(Player.secretary_serial_id, leader.serialID);
            Assert.Equal(soldiers, leader.mTousouHpNum[0].text);
            Assert.Equal(1f, leader.mTousouHpMeter[0].GetComponent<Image>().fillAmount);
            Assert.Equal(string.Empty, leader.mTousouHpNum[1].text); // an empty slot
            Assert.True(members[6].activeSelf); // the enemy's card
            Assert.True(battle.GetComponent<Animator>().GetBool("BattleMemberInStartFlg"));
        }

        [Fact]
        public void ARepairOfASwordAlreadyUnderRepairIsRefused()
        {
            string serial = OpenOnAWoundedSword();
            StartRepair(serial, 1);
            Assert.True(Scene.RunUntil(() => manager.repairData.slots[0] != null));
            int charcoal = Player.charcoal;

            StartRepair(serial, 2);
            Assert.True(Scene.RunUntil(() => SceneManager.Instance.LoadLevelFlag));

            Assert.Null(manager.repairData.slots[1]);
            Assert.Equal(charcoal, Player.charcoal);
            Assert.Single(ListOf("/repair")["repair"].Keys);
        }
    }
}
