using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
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
    public abstract class SwordScreenTest : ServerTest
    {
        /// <summary>A plain behaviour that runs the set-up calls, as the register and equipment-making screens make them.</summary>
        public sealed class Caller : MonoBehaviour { }

        protected Caller Runner;

        /// <summary>
        /// A registered player with the master tables loaded as the Notice scene loads them, and the first
        /// sword (id 3) chosen as the Register scene sends it.
        /// </summary>
        protected void BootWithFirstSword()
        {
            BootRegistered();
            Runner = new GameObject("Caller").AddComponent<Caller>();
            var assets = new Dictionary<string, UnityEngine.Object>();
            Run(AssetBundleManager.Instance.Load(new List<string> { "masterdata" }, assets));
            SwordMasterTable.Load(assets);
            EquipMasterTable.Load(assets);
            ConsumableMasterTable.Load(assets);
            VoiceMasterTable.Load(assets);
            Filled(new GameObject("ConfSwordSpriteManager").AddComponent<ConfSwordSpriteManager>());
            Api("/tutorial/sword", new Dictionary<string, string> { ["sword_id"] = "3" });
        }

        protected void Run(IEnumerator routine)
        {
            bool done = false;
            Runner.StartCoroutine(Then(routine, () => done = true));
            Assert.True(Scene.RunUntil(() => done));
        }

        IEnumerator Then(IEnumerator routine, Action done)
        {
            yield return Runner.StartCoroutine(routine);
            done();
        }

        protected JsonData Api(string path, Dictionary<string, string> param)
        {
            var request = new ToukenAppServerRequest(Runner);
            Run(request.api(path, param, false));
            return request.getReceiveJsonData();
        }

        /// <summary>
        /// A screen component as the scene holds it: each unset serialized field gets a blank object of its
        /// type (a GameObject with an Image, as the UI's are; a component on a GameObject of its own, the game's own filled the same way
        /// and left inactive; an array of ten; a ScriptableObject with its arrays); texts read "0".
        /// </summary>
        protected static T Filled<T>(T target, int depth = 2) where T : class
        {
            for (Type type = target.GetType(); type != null && type.Assembly != typeof(GameObject).Assembly; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && field.GetValue(target) == null)
                        field.SetValue(target, Blank(field.FieldType, field.Name, depth));
            return target;
        }

        static object Blank(Type type, string name, int depth)
        {
            if (type == typeof(GameObject)) return new GameObject(name).AddComponent<Image>().gameObject;
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), 10);
                for (int i = 0; i < array.Length; i++) array.SetValue(Blank(type.GetElementType(), name, depth), i);
                return array;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) return Filled(ScriptableObject.CreateInstance(type), 0);
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || depth <= 0) return null;
            bool game = type.Assembly != typeof(GameObject).Assembly;
            var go = new GameObject(name);
            go.SetActive(!game);
            Component component = go.AddComponent(type);
            if (component is Text text) text.text = "0";
            if (game) Filled(component, depth - 1);
            return component;
        }

        protected static FormationStatus Status(string name)
        {
            return Filled(new GameObject(name).AddComponent<FormationStatus>(), 1);
        }

        /// <summary>A ListScroll as a screen holds one: under a masked parent, with three pages of six filled FormationStatus.</summary>
        protected static ListScroll Pages()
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
                for (int i = 0; i < 6; i++)
                {
                    var cell = new GameObject("Cell" + i);
                    cell.transform.SetParent(node.transform, false);
                    cell.AddComponent<Toggle>();
                    Filled(cell.AddComponent<FormationStatus>(), 1);
                }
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

        public override void Dispose()
        {
            // The screen closes while the resident managers are still up, as on leaving the scene.
            if (party != null) UnityEngine.Object.Destroy(party.gameObject);
            PlayerLoop.RunFrame();
            base.Dispose();
        }

        /// <summary>The screen's object with the lists of FormationParty.InitSwordInfo filled from /party/list.</summary>
        void OpenScreen()
        {
            JsonData list = Api("/party/list", null);
            FormationParty.mJsonStatus = list["party"];
            FormationSword.mJsonSword.Clear();
            foreach (string serial in list["sword"].Keys) FormationSword.mJsonSword[serial] = list["sword"][serial];
            FormationEquip.mJsonEquip.Clear();
            FormationEquip.mJsonEquip.Add(list["equip"]);
            FormationEquip.mUseEquip.Clear();
            for (int p = 0; p < 4; p++)
                for (int s = 0; s < 6; s++)
                    FormationParty.mJsonParty[p][s] = list["party"][(p + 1).ToString()]["slot"][(s + 1).ToString()]["serial_id"]?.ToString() ?? "";

            var screen = new GameObject("ScriptObj");
            screen.SetActive(false);
            party = screen.AddComponent<FormationParty>();
            party.enabled = false;
            sword = Filled(screen.AddComponent<FormationSword>());
            Filled(screen.AddComponent<SwordScrollList>()).enabled = false;
            equip = Filled(screen.AddComponent<FormationEquip>());
            Filled(party);
            party.mConfPlayer = Player;
            party.mSwordInfo = ConfSwordSpriteManager.Instance.swordInfoSprite;
            equip.mEquipScroll = Pages();
            equip.mListParent = equip.mEquipScroll.NodeList.ToArray();
            foreach (GameObject button in equip.mSoldierBtn.Concat(equip.mSoldierRemoveBtn).Append(equip.mAllRemoveBtn))
                button.AddComponent<Toggle>();
            foreach (GameObject slot in equip.mSoldierSlot.Append(equip.mHorseSlot).Append(equip.mItemSlot))
                slot.AddComponent<Button>();
            equip.mAllRemoveBtn.AddComponent<TabEvent>();
            equip.mEquipChara = Status("EquipChara").gameObject;
            equip.mStatusChange = Status("StatusChange").gameObject;
            screen.SetActive(true);
        }

        [Fact]
        public void EquipmentIsSetOnASwordAndRemoved()
        {
            BootWithFirstSword();
            string made = Api("/produce/start", new Dictionary<string, string>
            {
                ["charcoal"] = "50", ["steel"] = "50", ["coolant"] = "50", ["file"] = "50", ["consumable_id"] = "",
            })["serial_id"].ToString();
            OpenScreen();
            string serial = FormationParty.mJsonParty[0][0];

            // The equip button of the party's leader, a soldier slot's plus, the made piece, the change button.
            equip.Initialize();
            equip.EquipStatusCopy(Status("Member"), FormationSword.mJsonSword[serial], 1);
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
            Assert.Null(Api("/party/list", null)["sword"][serial]["equip_serial_id1"]);
            Assert.Empty(UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }
    }
}
