/*
 * Tests the shop against the in-process server after a registered boot. Two tests buy items by
 * index through ShopManager.SendPaymentInfo and check the player's points, items and request log,
 * once on success and once on refusal. The third sets up the currency tab as ShopBillingTests does
 * and forces the Android store purchase to succeed. It then checks that the receipt refused by
 * /sp/buyandroid is kept and that no points are granted. ShopScreen builds the shop screen the two
 * item tests share and waits until the list reply has filled the first tab.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Shop;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using LoadedScenes = UnityEngine.SceneManagement.SceneManager;

namespace Tests
{
    public class ShopTests : ServerTest
    {
        [Fact]
        public void ItemBoughtWithFreePointsIsKeptWithTheRestOfThePoints()
        {
            BootRegistered();
            var shop = ShopScreen();

            shop.SendPaymentInfo(1);

            // Frames run until the free points leave 150, the starting amount that the refusal
            // test expects to stay unchanged. Going from 150 to 50 with paid points still at 0
            // means the item cost 100 free points.
            Assert.True(Scene.RunUntil(() => Player.freePoint != 150));
            Assert.Equal(50, Player.freePoint);
            Assert.Equal(0, Player.point);
            // The help token pack: its row's five tokens, on a new player's two.
            Assert.Equal(7, Player.item[8]);
            // Requests holds each request line the server logged, as method, path and status. This
            // checks that the purchase went through /shop/buy with a 200.
            Assert.Contains("POST /shop/buy 200", Requests);
        }

        [Fact]
        public void ItemDearerThanThePointsIsRefusedAndNothingChanges()
        {
            BootRegistered();
            var shop = ShopScreen();

            shop.SendPaymentInfo(2);

            // The refusal shows only as the Error scene being loaded. The free points and the
            // count of item 2 must keep their starting values.
            Assert.True(Scene.RunUntil(() => LoadedScenes.LoadedScenes.Contains("Error")));
            Assert.Equal(150, Player.freePoint);
            Assert.Equal(0, Player.item[2]);
        }

        [Fact]
        public void PaidPackReceiptIsRefusedByThePurchaseCheckAndKeptForAResend()
        {
            BootRegistered();
            SingletonMonoBehaviour<ConfManager>.Instance.gameObject.AddComponent<ConfSwordSpriteManager>();
            // The currency tab as in ShopBillingTests: the list handed over as GetShopInfo hands it.
            var go = Scene.Hidden("Shop");
            var shop = go.AddComponent<ShopManager>();
            shop.enabled = false;
            shop.NombreSprite = new Sprite[2];
            var vcsm = Screens.VirtualCurrencyShop(go, shop);
            go.SetActive(true);
            vcsm.BillingProductsSet(LitJson.JsonMapper.ToObject(Screens.ShopJson));
            Assert.True(Scene.RunUntil(() => shop.RequestFlg));
            var billing = go.GetComponent<ShopBilling>();
            var slot = new GameObject("Slot").AddComponent<VirtualCurrencyTabManager>();
            Scene.SetField(slot, "gameConf", ScriptableObject.CreateInstance<TORVATRA.Game.Touken.Conf.ToukenConf>());
            slot.stateFlg = true;
            slot.billingProduct = Assert.Single(billing.BillingProductList);
            slot.shopBilling = billing;
            slot.shopManager = shop;
            slot.shopId = 20001;
            slot.price = "120";

            // The store completes the purchase; ShopBilling sends its receipt, which the server refuses.
            VoxelBusters.NativePlugins.BillingAndroid.TestPurchaseSucceeds = true;
            // The static flag is reset in finally, so a failing assertion cannot leave the store
            // purchase succeeding for any later test.
            try
            {
                slot.showPopup();
                Assert.True(Scene.RunUntil(() => LoadedScenes.LoadedScenes.Contains("Error")));
            }
            finally
            {
                VoxelBusters.NativePlugins.BillingAndroid.TestPurchaseSucceeds = false;
            }
            Assert.Contains("POST /sp/buyandroid 200", Requests);
            // The receipt is still held after the refusal, so it can be sent again. Points stay at
            // 0 and 150 because nothing was granted.
            Assert.True(billing._GameDataManagerHasReceipt());
            Assert.Equal(0, Player.point);
            Assert.Equal(150, Player.freePoint);
        }

        /// <summary>
        /// The shop screen, its OnEnable asking for /shop/list: the item pages (a ListScroll over three
        /// nodes of six slots), the category titles, the page tabs and the purchase popup.
        /// </summary>
        internal static ShopManager ShopScreen()
        {
            var conf = SingletonMonoBehaviour<ConfManager>.Instance.gameObject;
            conf.AddComponent<CommonItemManager>().itemSprites = ScriptableObject.CreateInstance<CommonItemSprite>();
            conf.AddComponent<ConfSwordSpriteManager>();
            // The Shop object stays inactive until every field below is set. ShopManager's
            // OnEnable therefore starts the list request on a fully wired screen once
            // go.SetActive(true) runs.
            var go = Scene.Hidden("Shop");
            var shop = go.AddComponent<ShopManager>();
            go.AddComponent<HeaderContentsManager>();
            shop.vcsm = Screens.VirtualCurrencyShop(go, shop);
            shop.NombreSprite = new Sprite[2];
            shop.scroll = new GameObject("ItemScroll", typeof(RectTransform), typeof(ListScroll)).GetComponent<ListScroll>();
            shop.scroll.transform.SetParent(new GameObject("ItemScrollMask").transform, false);
            shop.scroll.NextBt = new GameObject("Next", typeof(Image), typeof(Button)).GetComponent<Button>();
            shop.scroll.PrevBt = new GameObject("Prev", typeof(Image), typeof(Button)).GetComponent<Button>();
            shop.Node = new GameObject[3];
            // Three nodes each get a Page child with six Item slots, which gives eighteen slots
            // across the scroll.
            for (int i = 0; i < 3; i++)
            {
                shop.Node[i] = new GameObject("Node" + i, typeof(LayoutElement));
                shop.Node[i].transform.SetParent(shop.scroll.transform, false);
                var page = new GameObject("Page");
                page.transform.SetParent(shop.Node[i].transform, false);
                for (int j = 0; j < 6; j++) new GameObject("Item" + j).transform.SetParent(page.transform, false);
            }
            shop.itemPanel = new GameObject("ItemPanel");
            shop.categoryTitle = new GameObject[6];
            for (int i = 0; i < 6; i++) shop.categoryTitle[i] = new GameObject("Category" + i);
            shop.ItemScroll = Screens.Tabs("ItemTabs");
            shop.PurchaseActionPopup = Scene.Hidden("PurchaseAction");
            shop.PurchaseActionPopup.AddComponent<ShopPopupManager>().BuyToggle = new GameObject("Buy").AddComponent<Toggle>();
            go.SetActive(true);
            // Returns only once the list reply has put at least one item into tab 0, so callers
            // can buy by index right away.
            Assert.True(Scene.RunUntil(() => shop.tab[0].Count > 0));
            return shop;
        }
    }
}
