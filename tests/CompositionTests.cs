using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Composition;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class CompositionTests : SwordTest
    {
        /// <summary>A list row's prefab of the screen: its buttons blank toggles.</summary>
        static GameObject Row<T>() where T : Component
        {
            var prefab = PlayerLoop.CreatePrefab("Row", typeof(RectTransform));
            Buttons<T>(prefab);
            return prefab;
        }

        /// <summary>The row's component T, each of its buttons a blank toggle with its animator.</summary>
        static void Buttons<T>(GameObject row) where T : Component
        {
            var component = row.AddComponent<T>();
            foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(GameObject)))
            {
                var button = new GameObject(field.Name, typeof(Toggle), typeof(Animator));
                button.transform.SetParent(row.transform);
                field.SetValue(component, button);
            }
        }

        /// <summary>
        /// The composition screen, its Initialize run: it reads /composition, fills its sword list (the swords'
        /// icons downloaded, each row with the buttons the screen sets) and loads its assets.
        /// </summary>
        static CompositionScript Open()
        {
            ScreenAssets.PrepareSwordIcons();
            ScreenAssets.PrepareHeader();
            Scene.Add<TutorialManager>(m => m.isManualInitialize = true);
            var go = Scene.Hidden("Composition");
            go.AddComponent<Animator>();
            foreach (GameObject rows in SwordList(go).mListParent)
                foreach (Transform row in rows.transform) Buttons<TORVATRA.Game.Touken.Composition.NodeContent>(row.gameObject);
            Scene.Fill(go.AddComponent<HeaderContentsManager>());
            var script = Scene.Fill(go.AddComponent<CompositionScript>());
            script.FormationText = new Sprite[4];
            script.PartnerPartyScrollContent.AddComponent<SwordScrollList>(); // the materials' list
            var start = (GameObject)Scene.Field(script, "StartButton");
            start.AddComponent<Animator>();
            start.AddComponent<TabEvent>();
            start.AddComponent<Toggle>();
            script.MainBoardContent = Row<TORVATRA.Game.Touken.Composition.NodeContent>(); // not the global NodeContent
            script.PartnerContent = Row<CompoStatus>();
            script.MainBoardPlayerContents = new[] { new GameObject("Main0"), new GameObject("Main1"), new GameObject("Main2") };
            script.PartnerBoardPlayerContents = new[] { new GameObject("Partner0"), new GameObject("Partner1"), new GameObject("Partner2") };
            script.CompositionData = ScriptableObject.CreateInstance<TORVATRA.Game.Touken.API.CompositionData>();
            go.SetActive(true);
            Assert.True(Scene.RunUntil(() => go.GetComponent<Animator>().GetBool("Idle"))); // ReSetContentData, after the load
            return script;
        }

        [Fact]
        public void AMaterialSwordIsGoneAndTheBaseSwordsValuesRaised()
        {
            BootWithMasterData();
            string baseSword = ForgeSword(51);
            Call("/mission/reward", new Dictionary<string, string> { ["mission_id"] = "1" }); // its request bills, for a second forge
            string material = ForgeSword(52);
            var script = Open();
            var before = script.CompositionData.Composition.sword[baseSword];
            Assert.Equal("3", before.sword_id);
            Assert.Equal(new[] { int.Parse(baseSword) }, script._leaveArray); // sword 3 has a trained form
            var up = SwordCompositionMasterTable.getData(7);

            // The base sword's art as its bundle holds it once loaded, and the effect prefab, with what the screen sets on them.
            ((GameObject)ScreenAssets.Load(false, "Touken/Prefabs/Characters/Swords/000003/Common/Normal.prefab").Values.Single()).AddComponent<Image>();
            var effect = PlayerLoop.CreatePrefab("EffectComposition", typeof(RectTransform), typeof(CompositionEffect));
            effect.GetComponent<CompositionEffect>().mCharObj = new GameObject("Char");
            effect.GetComponent<CompositionEffect>().mCharObj.transform.SetParent(effect.transform, false);
            Scene.SetField(script, "EffectComposition", effect);

            // The base picked and the material set in the first slot, as OpenToukenSelect and DecideToukenSelectPartner leave them.
            Scene.SetField(script, "MyPartnerSerialId", baseSword);
            ((string[])Scene.Field(script, "SelectedPartnerSerialIds"))[0] = material;
            script.StartButtonAction();
            Assert.True(Scene.RunUntil(() => !script.CompositionData.Composition.sword.ContainsKey(material)));

            var after = script.CompositionData.Composition.sword[baseSword];
            Assert.Equal(int.Parse(before.atk) + System.Math.Min(int.Parse(before.atk_up), up.Atk_up), int.Parse(after.atk));
            Assert.Equal(int.Parse(before.def) + System.Math.Min(int.Parse(before.def_up), up.Def_up), int.Parse(after.def));
            Assert.Equal(int.Parse(before.atk_up) - (int.Parse(after.atk) - int.Parse(before.atk)), int.Parse(after.atk_up));
            Assert.Contains("POST /composition/compose 200", Requests);
            // Then the screen loads the base sword's art and composition voice into its effect.
            Assert.True(Scene.RunUntil(() => script.Effect.GetComponent<CompositionEffect>()?.voice != null));
            Assert.Single(script.Effect.GetComponent<CompositionEffect>().mCharObj.transform.Cast<Transform>());
        }

        [Fact]
        public void ASwordAwayOnTrainingIsBroughtBackAtOnceInItsTrainedForm()
        {
            BootWithMasterData();
            string serial = ForgeSword(51); // sword 3, which has a trained form
            Buy(13, 14, 15, 16); // the quick return and the three training items
            Call("/home/leave", new Dictionary<string, string> { ["serial_id"] = serial, ["is_leave"] = "1" });
            var script = Open();
            Assert.Equal("2", script.CompositionData.Composition.sword[serial].status);
            // Its row, as the screen's load filled the list, shows the return button in place of the select button.
            var row = script.GetComponent<SwordScrollList>().GetSwordObj(0).GetComponent<TORVATRA.Game.Touken.Composition.NodeContent>();
            Assert.True(row.ReturnButton.activeSelf);
            Assert.False(row.SelectButton.activeSelf);
            script.ScrollPos.AddComponent<Toggle>();

            // The sword's return button (row 0) and the popup's yes, as OpenReturnConfrimPopup and ReturnClickHandler lead to it.
            Scene.SetField(script, "NowSelectingContentNum", 0);
            script.StartCoroutine("SendBackRequest");
            Assert.True(Scene.RunUntil(() => Player.item[9] == 0));

            Assert.Contains("POST /home/back 200", Requests);
            var sword = ListOf("/composition")["sword"][serial];
            Assert.Equal("1003", sword["sword_id"].ToString());
            Assert.Equal("0", sword["status"].ToString());
        }
    }
}
