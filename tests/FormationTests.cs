using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Master;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The set-up of the screens that work on the player's swords, against the server stand-in.</summary>
    public abstract class SwordScreenTest : SwordTest
    {
        /// <summary>
        /// A registered player with the master tables loaded as the Notice scene loads them, and the first
        /// sword (id 3) chosen as the Register scene sends it.
        /// </summary>
        protected void BootWithFirstSword()
        {
            BootWithMasterData();
            Filled(new GameObject("ConfSwordSpriteManager").AddComponent<ConfSwordSpriteManager>());
            GiveFirstSword(3);
        }

        /// <summary>
        /// A screen component as the scene holds it: each unset serialized field gets a blank object of its
        /// type: a GameObject with an Image and a Text, as the UI's are; a component on a GameObject of its
        /// own (with an Image where it is no graphic), the game's own filled the same way and left inactive;
        /// an array of five (or as given); a ScriptableObject with its arrays. Texts read "0" in a font.
        /// </summary>
        protected static T Filled<T>(T target, int depth = 2, int length = 5) where T : class
        {
            for (Type type = target.GetType(); type != null && type.Assembly != typeof(GameObject).Assembly; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && field.GetValue(target) == null)
                        field.SetValue(target, Blank(field.FieldType, field.Name, depth, (target as Component)?.transform, length));
            return target;
        }

        static object Blank(Type type, string name, int depth, Transform parent, int length)
        {
            if (type == typeof(GameObject)) return Shown(Child(name, parent).AddComponent<Image>().gameObject.AddComponent<Text>()).gameObject;
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                var array = Array.CreateInstance(type.GetElementType(), length);
                for (int i = 0; i < array.Length; i++) array.SetValue(Blank(type.GetElementType(), name, depth, parent, length), i);
                return array;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) return Filled(ScriptableObject.CreateInstance(type), 0, 10);
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || depth <= 0) return null;
            bool game = type.Assembly != typeof(GameObject).Assembly;
            var go = Child(name, parent);
            go.SetActive(!game);
            Component component = go.AddComponent(type);
            if (component is Text text) Shown(text);
            if (!(component is Graphic)) go.AddComponent<Image>();
            if (game) Filled(component, depth - 1, length);
            return component;
        }

        /// <summary>A filled FormationStatus on an object of its own, as the screens' cards and previews hold one.</summary>
        protected static FormationStatus Status(string name, int length = 5)
        {
            return Filled(new GameObject(name).AddComponent<FormationStatus>(), 1, length);
        }

        static Text Shown(Text text)
        {
            text.text = "0";
            text.font = new Font();
            return text;
        }

        static GameObject Child(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent ?? new GameObject(name + "Parent").transform, false);
            return go;
        }

        /// <summary>A ListScroll as a screen holds one: under a masked parent, with three pages of six filled FormationStatus.</summary>
        protected static ListScroll Pages()
        {
            return Pages(node =>
            {
                for (int i = 0; i < 6; i++)
                {
                    var cell = new GameObject("Cell" + i);
                    cell.transform.SetParent(node.transform, false);
                    cell.AddComponent<Toggle>();
                    Filled(cell.AddComponent<FormationStatus>(), 1);
                    Filled(cell.AddComponent<FormationPartyStatus>(), 1);
                }
            });
        }

        /// <summary>A ListScroll under a masked parent with three pages, each given its cells.</summary>
        protected static ListScroll Pages(Action<GameObject> cells)
        {
            var parent = new GameObject("Scroll");
            parent.AddComponent<UnityEngine.UI.Mask>();
            var content = new GameObject("Content");
            content.transform.SetParent(parent.transform, false);
            content.AddComponent<RectTransform>();
            content.AddComponent<HorizontalLayoutGroup>();
            for (int page = 0; page < 3; page++)
            {
                var node = new GameObject("Page" + page);
                node.transform.SetParent(content.transform, false);
                node.AddComponent<RectTransform>();
                node.AddComponent<LayoutElement>();
                cells(node);
            }
            var scroll = content.AddComponent<ListScroll>();
            scroll.InitScroll();
            return scroll;
        }
        }

    /// <summary>
    /// The formation screen (FormationParty, FormationSword, FormationEquip on one object): its lists as
    /// /party/list fills them, then its own buttons and request coroutines.
    /// </summary>
    public class FormationTests : SwordScreenTest
    {
        FormationParty party;
        FormationSword sword;
        FormationEquip equip;
        SwordScrollList list;

        public override void Dispose()
        {
            // The screen closes while the resident managers are still up, as on leaving the scene.
            if (party != null) UnityEngine.Object.Destroy(party.gameObject);
            PlayerLoop.RunFrame();
            base.Dispose();
        }

        /// <summary>
        /// The screen's object as the scene holds it, run through FormationParty's own load to its fade-in: its
        /// assets, /party/list, the swords' icons, the lists and party 1's rows filled.
        /// </summary>
        void OpenScreen()
        {
            ScreenAssets.PrepareSwordIcons();
            ScreenAssets.PrepareHeader();
            Scene.Add<TORVATRA.Game.Touken.Tutorial.TutorialManager>(m => m.isManualInitialize = true);
            SceneManager.Instance.currentUIViewName = "Formation"; // as EnableUIView leaves it (a scene change then clears the texts at once)
            var screen = Scene.Hidden("ScriptObj");
            Scene.Fill(screen.AddComponent<HeaderContentsManager>());
            party = screen.AddComponent<FormationParty>();
            sword = Filled(screen.AddComponent<FormationSword>());
            list = Filled(screen.AddComponent<SwordScrollList>());
            list.enabled = false;
            list.mScrollObject = Pages();
            list.mListParent = list.mScrollObject.NodeList.ToArray();
            equip = Filled(screen.AddComponent<FormationEquip>(), 2, 6);
            Filled(party);
            (party.mPartyNum, party.mPartyNumBack) = (new Sprite[6], new Sprite[2]);
            foreach (GameObject tab in party.mPartyTab) tab.AddComponent<Toggle>();
            party.mScrollParty = Pages(); // the party's rows, as its OnEnable takes them
            party.mListParent = party.mScrollParty.NodeList.ToArray();
            equip.mEquipScroll = Pages();
            equip.mListParent = equip.mEquipScroll.NodeList.ToArray();
            foreach (GameObject button in equip.mSoldierBtn.Concat(equip.mSoldierRemoveBtn).Append(equip.mAllRemoveBtn))
                button.AddComponent<Toggle>();
            foreach (GameObject slot in equip.mSoldierSlot.Append(equip.mHorseSlot).Append(equip.mItemSlot))
                slot.AddComponent<Button>();
            equip.mAllRemoveBtn.AddComponent<TabEvent>();
            // The equipment card has rarity backs and soldier icons for three slots; its preview ten stat marks.
            equip.mEquipChara = Status("EquipChara", 6).gameObject;
            equip.mStatusChange = Status("StatusChange", 10).gameObject;
            sword.mScrollList = list;
            sword.mSwordDetail = Status("SwordDetail").gameObject;
            sword.mDetailCard = Status("DetailCard").gameObject;
            screen.SetActive(true);
            Assert.True(Scene.RunUntil(() => (int)Scene.Field(party, "mRNo") == 3));
        }

        /// <summary>
        /// The card the detail view loads, given the FormationAssetSword it reads, then the sword picked in the
        /// list for party 1's slot and its set button pressed.
        /// </summary>
        void SetIntoPartyOne(int slot, string serial, string card)
        {
            ((GameObject)ScreenAssets.Load(false, "Touken/Prefabs/Characters/Cards/" + card + ".prefab").Values.Single()).AddComponent<FormationAssetSword>();
            FormationParty.mPartyId = 0;
            FormationParty.mMemberId = slot;
            list.GetSwordObj(Enumerable.Range(0, 6).First(i => list.GetSelectSwordSerialId(i) == serial)).mSelectBtn.isOn = true;
            sword.SwordSelectBtn();
            sword.SwordChangeBtn();
        }

        /// <summary>
        /// Two cards whose swords' icons are not cached yet: the first card is turned off while its icon loads,
        /// as a screen change leaves it. The second card's icon still loads, and the first card's loads once it
        /// is shown again.
        /// </summary>
        [Fact]
        public void ACardTurnedOffWhileItsIconLoadsHoldsUpNoOtherCard()
        {
            BootWithMasterData();
            ScreenAssets.PrepareSwordIcons();
            FormationStatus.mAssets.Remove(3);
            FormationStatus.mAssets.Remove(7);
            FormationStatus first = Status("First"), second = Status("Second");
            first.InitSetSwordImage(3);
            PlayerLoop.RunFrames(1);
            Assert.False(first.mCharaFace.enabled);
            first.gameObject.SetActive(false);

            second.InitSetSwordImage(7);
            Assert.True(Scene.RunUntil(() => second.mCharaFace.enabled));
            first.gameObject.SetActive(true);
            Assert.True(Scene.RunUntil(() => first.mCharaFace.enabled));
        }

        [Fact]
        public void ASwordIsSetIntoAPartyAndPartyOnesLeaderIsNotRemoved()
        {
            BootWithFirstSword();
            OpenScreen();
            string serial = FormationParty.mJsonParty[0][0];
            Assert.Equal(Player.secretary_serial_id.ToString(), serial); // party 1's leader, from the screen's /party/list

            // Party 1's first slot, the sword in the list, its set button: the tutorial's call.
            SetIntoPartyOne(0, serial, "000003");
            Assert.True(Scene.RunUntil(() => (Player.tutorial & (int)TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_PARTY) != 0));
            Assert.True(Scene.RunUntil(() => !SceneManager.Instance.Mask.activeSelf));

            Assert.Equal(serial, FormationParty.mJsonParty[0][0]);
            Assert.All(FormationParty.mJsonParty.Skip(1), p => Assert.All(p.Values, s => Assert.Equal("", s)));
            Assert.Equal(int.Parse(serial), Player.secretary_serial_id);
            Assert.Equal(3, Player.secretary);
            Assert.Empty(UnityEngine.SceneManagement.SceneManager.LoadedScenes);

            // Its removal button: party 1 keeps its leader, the server refuses and the client shows its error.
            party.RemoveBtn();
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Count > 0));
            Assert.Equal(new[] { "Error" }, UnityEngine.SceneManagement.SceneManager.LoadedScenes);
            Assert.Equal(serial, FormationParty.mJsonParty[0][0]);
        }

        [Fact]
        public void ASecondSwordIsSetIntoPartyOneAndRemoved()
        {
            BootWithFirstSword();
            string second = ForgeSword(); // sword 12
            FinishTutorialSteps(TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_PARTY | TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_EQUIP);
            OpenScreen();
            string first = FormationParty.mJsonParty[0][0];

            // Party 1's second slot, the forged sword in the list, its set button.
            SetIntoPartyOne(1, second, "000012");
            Assert.True(Scene.RunUntil(() => Requests.Contains("POST /party/setsword 200") && !SceneManager.Instance.Mask.activeSelf));

            Assert.Equal(new[] { first, second, "", "", "", "" }, FormationParty.mJsonParty[0].Values);
            Assert.Equal(int.Parse(first), Player.secretary_serial_id);

            // The slot's removal button.
            party.RemoveBtn();
            Assert.True(Scene.RunUntil(() => Requests.Contains("POST /party/removesword 200") && !SceneManager.Instance.Mask.activeSelf));

            Assert.Equal(new[] { first, "", "", "", "", "" }, FormationParty.mJsonParty[0].Values);
            Assert.Null(Call("/party/list", null)["party"]["1"]["slot"]["2"]["serial_id"]);
            Assert.Empty(UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        [Fact]
        public void EquipmentIsSetOnASwordAndRemoved()
        {
            BootWithFirstSword();
            string made = Call("/produce/start", new Dictionary<string, string>
            {
                ["charcoal"] = "50", ["steel"] = "50", ["coolant"] = "50", ["file"] = "50", ["consumable_id"] = "",
            })["serial_id"].ToString();
            OpenScreen();
            string serial = FormationParty.mJsonParty[0][0];

            // The equip button of the party's leader, a soldier slot's plus, the made piece, the change button.
            equip.Initialize();
            equip.EquipStatusCopy(Status("Member", 6), FormationSword.mJsonSword[serial], 1);
            equip.mSoldierBtn[0].GetComponent<Toggle>().isOn = true;
            equip.SelectSoldierBtn(0);
            equip.GetEquipObj(0).GetComponent<Toggle>().isOn = true;
            equip.SelectEquip();
            equip.EquipChangeBtn();
            Assert.True(Scene.RunUntil(() => FormationSword.mJsonSword[serial]["equip_serial_id1"] != null));

            Assert.Equal(made, FormationSword.mJsonSword[serial]["equip_serial_id1"].ToString());
            Assert.Contains(int.Parse(made), FormationEquip.mUseEquip);
            Assert.NotEqual(0, Player.tutorial & (int)TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_EQUIP);

            equip.mSoldierRemoveBtn[0].GetComponent<Toggle>().isOn = true;
            equip.RemoveSoldierBtn();
            Assert.True(Scene.RunUntil(() => FormationSword.mJsonSword[serial]["equip_serial_id1"] == null));

            Assert.DoesNotContain(int.Parse(made), FormationEquip.mUseEquip);
            Assert.Null(Call("/party/list", null)["sword"][serial]["equip_serial_id1"]);
            Assert.Empty(UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }
    }
}
