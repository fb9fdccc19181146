using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Produce;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The equipment-making screen (ProduceScript): its load from /produce, then its make button.</summary>
    public class ProduceTests : SwordScreenTest
    {
        ProduceScript screen;

        /// <summary>
        /// The screen's object as the scene holds it; its Awake starts the load, run to its end: /produce, the
        /// lists, its assets (the flick circle given the ForgeTouchAndFlickCircle it reads), the header.
        /// </summary>
        void OpenScreen()
        {
            ScreenAssets.PrepareHeader();
            var circle = (GameObject)ScreenAssets.Load(false, "Touken/Prefabs/Effects/Forge/TouchAndFlickCircleL.prefab").Values.Single();
            circle.AddComponent<TORVATRA.Game.Touken.Forge.ForgeTouchAndFlickCircle>();
            circle.SetActive(false); // shown when a digit is touched (ForgeMaterial)
            var go = Scene.Hidden("ScriptObj");
            go.AddComponent<Animator>();
            go.AddComponent<ToggleGroup>();
            Filled(go.AddComponent<HeaderContentsManager>());
            var list = Filled(go.AddComponent<ProduceScrollList>());
            screen = Filled(go.AddComponent<ProduceScript>());
            screen.mUseSelectPict = "";
            // Each page holds the content that the rows are made into (the screen's NodeContent1 to 3).
            list.mScrollObject = Pages(node => new GameObject("NodeContent").transform.SetParent(node.transform, false));
            list.mListParent = list.mScrollObject.NodeList.Select(node => node.transform.GetChild(0).gameObject).ToArray();
            screen.NodeContent1 = list.mListParent[0];
            screen.NodeContent2 = list.mListParent[1];
            screen.NodeContent3 = list.mListParent[2];
            screen.FirstContent = Row();
            foreach (GameObject button in new[] { screen.CreateStartButton, screen.tenEquipCreateBtn })
                button.AddComponent<Button>();
            screen.DisStartBtn.AddComponent<Toggle>();
            screen.AnimFixBtn.AddComponent<Toggle>();
            // The material picker's up and down buttons, three a material, each with its greyed look as child 1.
            screen.material.mMaterialUpBtn = Enumerable.Range(0, 12).Select(i => Button("Up" + i)).ToArray();
            screen.material.mMaterialDownBtn = Enumerable.Range(0, 12).Select(i => Button("Down" + i)).ToArray();
            go.SetActive(true);
            Assert.True(Scene.RunUntil(() => go.GetComponent<Animator>().GetBool("Idle"))); // ReSetContentData, after the load
        }

        static GameObject Button(string name)
        {
            var button = new GameObject(name);
            button.AddComponent<Button>();
            new GameObject("Face").transform.SetParent(button.transform, false);
            new GameObject("Grey").transform.SetParent(button.transform, false);
            return button;
        }

        /// <summary>A row of the scrap list: two equipment cells with their select and cancel toggles.</summary>
        static GameObject Row()
        {
            var row = PlayerLoop.CreatePrefab("Row", typeof(RectTransform));
            var content = row.AddComponent<Content>();
            // The two cells come first: the screen finds a row's cells as its children 0 and 1.
            foreach (string side in new[] { "Left", "Right" })
                new GameObject(side + "EqPos").transform.SetParent(row.transform, false);
            content.LeftEqPos = row.transform.GetChild(0).gameObject;
            content.RightEqPos = row.transform.GetChild(1).gameObject;
            Filled(content, 1);
            foreach (Toggle select in new[] { content.LeftSelectBtn, content.RightSelectBtn })
                select.gameObject.AddComponent<SelectToggle>();
            foreach (Toggle cancel in new[] { content.LeftCancelBtn, content.RightCancelBtn })
                cancel.gameObject.AddComponent<EventTrigger>();
            foreach (GameObject cell in new[] { content.LeftEqPos, content.RightEqPos })
            {
                var status = Filled(cell.AddComponent<EquipStatus>(), 1);
                status.EqContent.AddComponent<EqContent>();
                status.EqContent.AddComponent<Animator>();
                status.SelectButton.AddComponent<Toggle>();
                status.SelectButton.AddComponent<SelectToggle>();
                status.CancelButton.AddComponent<Toggle>();
            }
            return row;
        }

        [Fact]
        public void EquipmentIsMadeFromTheChosenResources()
        {
            BootWithFirstSword();
            // Past the equipment-making tutorial (whose first make the client plays without a call), as its steps are kept.
            FinishTutorialSteps(TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_EQUIP_FORGE | TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_PARTY);
            OpenScreen();
            Assert.Empty(screen.ProduceData.Produce.equip);

            screen.CreateEquipmentAction();
            Assert.True(Scene.RunUntil(() => screen.ProduceData.Produce.equip.Count == 1));

            ProduceStart made = screen.ProduceData.Start;
            Assert.Equal("1", made.success);
            Assert.Equal(made.equip_id, screen.ProduceData.Produce.equip[made.serial_id].equip_id);
            Assert.Equal(950, Player.charcoal);
            Assert.Equal(950, Player.steel);
            Assert.Equal(950, Player.coolant);
            Assert.Equal(950, Player.file);
            Assert.Empty(UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        [Fact]
        public void ScrappedEquipmentGivesItsResourcesBack()
        {
            BootWithFirstSword();
            FinishTutorialSteps(TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_EQUIP_FORGE | TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_PARTY);
            Call("/produce/start", new Dictionary<string, string>
            {
                ["charcoal"] = "50", ["steel"] = "60", ["coolant"] = "70", ["file"] = "80", ["consumable_id"] = "",
            });
            OpenScreen();
            Assert.Single(screen.ProduceData.Produce.equip);

            // The scrap tab's first cell on the shown page, then the scrap button.
            var list = screen.GetComponent<ProduceScrollList>();
            EquipStatus cell = list.mSwordListObj[int.Parse(list.mScrollObject.NodeList[1].tag), 0];
            cell.SelectButton.GetComponent<Toggle>().isOn = true;
            screen.SelectDestroyButton(cell.EqPosNum);
            screen.ExecuteDestroy();
            Assert.True(Scene.RunUntil(() => screen.ProduceData.Produce.equip.Count == 0));

            // equip_master's Dispose* of both rarity-1 pieces: 5 each.
            Assert.Equal(new[] { 955, 945, 935, 925 }, new[] { Player.charcoal, Player.steel, Player.coolant, Player.file });
            Assert.Equal("955", screen.ProduceData.Destroy.resource.charcoal);
            Assert.Empty(UnityEngine.SceneManagement.SceneManager.LoadedScenes);
        }

        [Fact]
        public void AMakeWithLessThanTheLeastOfAResourceIsRefused()
        {
            BootWithFirstSword();
            FinishTutorialSteps(TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_EQUIP_FORGE | TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_PARTY);
            OpenScreen();

            screen.material.mMaterialNum[ProduceScript.MATERIAL_TYPE_STEEL_] = 40;
            screen.CreateEquipmentAction();
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Count > 0));

            Assert.Equal(new[] { "Error" }, UnityEngine.SceneManagement.SceneManager.LoadedScenes);
            Assert.Equal(1000, Player.steel);
            Assert.Empty(screen.ProduceData.Produce.equip);
        }
    }
}
