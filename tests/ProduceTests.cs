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

        /// <summary>The screen's object as the scene holds it; its Awake starts the load.</summary>
        void OpenScreen()
        {
            var go = new GameObject("ScriptObj");
            go.SetActive(false);
            go.AddComponent<Animator>();
            go.AddComponent<ToggleGroup>();
            Filled(go.AddComponent<HeaderContentsManager>());
            var list = Filled(go.AddComponent<ProduceScrollList>());
            screen = Filled(go.AddComponent<ProduceScript>());
            screen.mUseSelectPict = "";
            list.mScrollObject = Pages(node => { });
            list.mListParent = list.mScrollObject.NodeList.ToArray();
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
            var content = Filled(row.AddComponent<Content>(), 1);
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
                status.CancelButton.AddComponent<Toggle>();
            }
            return row;
        }

        [Fact]
        public void EquipmentIsMadeFromTheChosenResources()
        {
            BootWithFirstSword();
            // Past the equipment-making tutorial, whose first make the client plays without a call.
            Player.tutorial |= (int)(TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_EQUIP_FORGE | TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_PARTY);
            OpenScreen();
            Assert.True(Scene.RunUntil(() => screen.ProduceData.Produce != null && screen.ProduceData.Produce.resource != null));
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
        public void AMakeWithLessThanTheLeastOfAResourceIsRefused()
        {
            BootWithFirstSword();
            Player.tutorial |= (int)(TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_EQUIP_FORGE | TORVATRA.Game.Touken.Tutorial.Tutorial.TUTORIAL_PARTY);
            OpenScreen();
            Assert.True(Scene.RunUntil(() => screen.ProduceData.Produce != null && screen.ProduceData.Produce.resource != null));

            screen.material.mMaterialNum[ProduceScript.MATERIAL_TYPE_STEEL_] = 40;
            screen.CreateEquipmentAction();
            Assert.True(Scene.RunUntil(() => UnityEngine.SceneManagement.SceneManager.LoadedScenes.Count > 0));

            Assert.Equal(new[] { "Error" }, UnityEngine.SceneManagement.SceneManager.LoadedScenes);
            Assert.Equal(1000, Player.steel);
            Assert.Empty(screen.ProduceData.Produce.equip);
        }
    }
}
