using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Funitures;
using TORVATRA.Game.Touken.Master;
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
            Assert.True(Scene.RunUntil(() => screen.getFurnitureShopListLength() == 2));
            Assert.Equal(1, screen.nowSetFurnitureId);
            Assert.Equal(300, Player.money);

            // The first piece on sale is bought.
            screen.pushButtonNo = 0;
            screen.GetComponent<PopUp>().ButtonPush();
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
        /// three prefabs, made here as the bundle's UI prefabs are (a RectTransform and their scripts).
        /// </summary>
        FurnitureContentsManager FurnitureScreen()
        {
            var prefabs = new Dictionary<string, Object>();
            var bundles = SingletonMonoBehaviour<AssetBundleManager>.Instance;
            var paths = new List<string> { "Header", "HeaderButton", "GlobalMenuContent" }.Select(AssetPathUtil.GetHeaderPath).ToList();
            bundles.StartCoroutine(bundles.LoadAssets(paths, prefabs));
            Assert.True(Scene.RunUntil(() => prefabs.Count == 3));
            var header = (GameObject)prefabs[paths[0]];
            header.AddComponent<RectTransform>();
            var script = header.AddComponent<HeaderScript>();
            script.CharcoalObj = Scene.Text(); script.SteelObj = Scene.Text(); script.CoolantObj = Scene.Text(); script.FileObj = Scene.Text();
            script.NameObj = Scene.Text(); script.LevelObj = Scene.Text(); script.AccountingObj = Scene.Text();
            script.EXPObj = new GameObject("Exp").AddComponent<Image>();
            script.JewelsBtn1 = Button(); script.JewelsBtn2 = Button(); script.GoJewelTabBtn = Button(); script.CloseJewelPopUp = Button();
            var button = (GameObject)prefabs[paths[1]];
            button.AddComponent<RectTransform>();
            button.AddComponent<HeaderButton>().ToggleButton = new GameObject("HeaderToggle", typeof(Toggle));
            var menu = (GameObject)prefabs[paths[2]];
            menu.AddComponent<RectTransform>();
            var menuScript = menu.AddComponent<GlobalMenuContentScript>();
            menuScript.CloseButton = new GameObject("Close", typeof(Toggle));
            menuScript.menuBts = new Toggle[0];
            Scene.Add<TutorialManager>();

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

        static Button Button()
        {
            return new GameObject("Button", typeof(Image), typeof(Button)).GetComponent<Button>();
        }
    }
}
