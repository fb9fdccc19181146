/*
 * Checks the furniture shop end to end against the server harness. A registered player's screen
 * loads its shop list. Buying a piece with koban moves it from the shop list to the owned list and
 * takes 100 of the 300. Setting it through FurnitureChangeButton posts /furniture/setting, and a
 * fresh boot reads the set piece back. FurnitureScreen wires the screen's parts on an inactive
 * object and activates it last, which starts its load.
 */
using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Funitures;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class FurnitureTests : ServerTest
    {
        [Fact]
        public void PieceBoughtWithKobanIsOwnedAndThenSet()
        {
            BootRegistered();
            ScreenAssets.LoadMasterData();
            var screen = FurnitureScreen();
            // The list arrives asynchronously, so the test waits until two pieces are on sale;
            // piece 1 is already set.
            Assert.True(Scene.RunUntil(() => screen.getFurnitureShopListLength() == 2));
            Assert.Equal(1, screen.nowSetFurnitureId);
            Assert.Equal(300, Player.money);

            // The first piece on sale is bought.
            screen.pushButtonNo = 0;
            screen.GetComponent<PopUp>().ButtonPush();
            // Money drops only once the server replies: 300 down to 200 means the piece costs 100.
            Assert.True(Scene.RunUntil(() => Player.money == 200));
            Assert.Equal(new[] { 1, 2 }, screen.getFurnitureList().Select(f => f["furniture_id"]).OrderBy(id => id));
            Assert.Equal(1, screen.getFurnitureShopListLength());

            // It is chosen among the owned pieces and set.
            screen.pushButtonNo = screen.getFurnitureList().FindIndex(f => f["furniture_id"] == 2);
            var change = Scene.Add<FurnitureChangeButton>(c =>
            {
                c.furnitureManager = screen.gameObject;
                c.changePopUp = Scene.Hidden("Changing");
                c.scrollContent = new GameObject("OwnedScroll", typeof(RectTransform), typeof(ListScroll));
            });
            change.ButtonPush();
            Assert.True(Scene.RunUntil(() => change.changePopUp.activeSelf));
            Assert.Equal(2, Player.furniture_id);
            Assert.Contains("POST /furniture/setting 200", Requests);

            // The game started again gets the set piece back from the server.
            PlayerLoop.Reset();
            Boot();
            Assert.Equal(2, Player.furniture_id);
        }

        /// <summary>
        /// The furniture screen, its OnEnable asking for /furniture/index. The header it builds comes from
        /// three prefabs, given what it reads as ScreenAssets.PrepareHeader gives them.
        /// </summary>
        FurnitureContentsManager FurnitureScreen()
        {
            ScreenAssets.PrepareHeader();
            Scene.Add<TutorialManager>();

            // Kept inactive until every field is set, because activation starts the
            // /furniture/index request.
            var go = Scene.Hidden("Furniture");
            var manager = go.AddComponent<FurnitureContentsManager>();
            var headerContents = go.AddComponent<HeaderContentsManager>();
            foreach (var position in new[] { "HeaderPos", "HeaderButtonPos", "GlobalMenuPos" })
                Scene.SetField(headerContents, position, new GameObject(position, typeof(RectTransform)));
            go.AddComponent<PopUp>();
            manager.settingButton = new GameObject("Setting", typeof(Toggle), typeof(ButtonEvent));
            manager.purchaseButton = new GameObject("Purchase", typeof(Toggle), typeof(ButtonEvent));
            manager.kobanObj = new GameObject("Koban");
            Scene.Text().transform.SetParent(manager.kobanObj.transform, false);
            go.SetActive(true);
            return manager;
        }
    }
}
