using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Shop;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

namespace Tests
{
    public class ShopBillingTests : EngineTest
    {
        internal const string ShopJson =
            "{\"status\":0,\"shop\":{\"20001\":{\"store_product_id\":\"vc120\",\"name\":\"120\",\"description\":\"pack\",\"price\":\"120\"}}}";

        static T Make<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

        /// <summary>The shop's currency tab (VCShopManager) on the shop's object, as the shop screen holds it.</summary>
        internal static VCShopManager VirtualCurrencyShop(GameObject shop, ShopManager shopManager)
        {
            var vcsm = shop.AddComponent<VCShopManager>();
            shopManager.vcsm = vcsm;
            vcsm.shopManager = shopManager;
            vcsm.VCScroll = new GameObject("VCScroll", typeof(RectTransform), typeof(ListScroll)).GetComponent<ListScroll>();
            vcsm.VCScroll.NextBt = Make<Image>("Next").gameObject.AddComponent<Button>();
            vcsm.VCScroll.PrevBt = Make<Image>("Prev").gameObject.AddComponent<Button>();
            vcsm.VCItemScroll = Tabs("VCTabs");
            vcsm.backLayer = Scene.Hidden("BackLayer");
            vcsm.BuyCancelPopUp = Scene.Hidden("BuyCancelPopUp");
            vcsm.BuyPopUpContent = Scene.Hidden("BuyPopUpContent");
            return vcsm;
        }

        /// <summary>A page tab strip with its page numbers (ShopNombre).</summary>
        internal static PartySelectTabScriptManager Tabs(string name)
        {
            var tabs = Scene.Hidden(name);
            var nombre = tabs.AddComponent<ShopNombre>();
            nombre.nombre = new[] { Make<Image>("PageBack") };
            nombre.nombreText = new[] { Make<Text>("PageNo") };
            nombre.nombreText[0].font = new Font();
            return tabs.AddComponent<PartySelectTabScriptManager>();
        }

        [Fact]
        public void UnpaidCurrencyPurchaseGrantsNothingAndShowsTheCancelPopup()
        {
            // The resident managers the shop finds as singletons.
            var conf = Scene.Hidden("Conf");
            var confManager = conf.AddComponent<ConfManager>();
            confManager.PlayerData = ScriptableObject.CreateInstance<PlayerData>();
            conf.AddComponent<ConfSwordSpriteManager>();
            conf.AddComponent<SoundManager>();
            var scene = conf.AddComponent<SceneManager>();
            scene.FadeObj = Make<Image>("Fade");
            scene.LoadingLogoObj = Scene.Hidden("Logo");
            scene.LoadingLogoAnim = scene.LoadingLogoObj.AddComponent<Animation>();
            conf.SetActive(true);

            // The shop screen: ShopManager stays disabled, as its OnEnable asks the game server for
            // /shop/list; the test hands the list to BillingProductsSet as GetShopInfo does.
            var shop = Scene.Hidden("Shop");
            var shopManager = shop.AddComponent<ShopManager>();
            shopManager.enabled = false;
            shopManager.NombreSprite = new Sprite[2];
            var vcsm = VirtualCurrencyShop(shop, shopManager);
            shop.SetActive(true);

            vcsm.BillingProductsSet(JsonMapper.ToObject(ShopJson));
            Assert.True(PlayerLoop.RunUntil(() => shopManager.RequestFlg, 10));
            var billing = shop.GetComponent<ShopBilling>();
            var product = Assert.Single(billing.BillingProductList);

            // A pack slot as ChangeVCTab fills it (its display part needs master data and sprites).
            var slot = Make<VirtualCurrencyTabManager>("Slot");
            Scene.SetField(slot, "gameConf", ScriptableObject.CreateInstance<ToukenConf>());
            slot.stateFlg = true;
            slot.billingProduct = product;
            slot.shopBilling = billing;
            slot.shopManager = shop.GetComponent<ShopManager>();
            slot.shopId = 20001;
            slot.price = "120";

            slot.showPopup();
            Assert.True(vcsm.backLayer.activeSelf);
            Assert.True(billing.GetLockFlg());
            PlayerLoop.RunFrames(3);

            // The game's failure branch: cancel popup, shop unblocked, lock released for a retry.
            Assert.True(vcsm.BuyCancelPopUp.activeSelf);
            Assert.False(vcsm.backLayer.activeSelf);
            Assert.False(scene.LoadingLogoObj.activeSelf);
            Assert.False(billing.GetLockFlg());
            // Nothing granted or recorded.
            Assert.False(vcsm.BuyPopUpContent.activeSelf);
            Assert.False(billing._GameDataManagerHasReceipt());
            Assert.False(billing.IsProductPurchased(product.ProductIdentifier));
            Assert.Equal(0, PlayerPrefs.GetInt("Accounting"));
            Assert.Equal(0, confManager.PlayerData.point + confManager.PlayerData.freePoint);
        }
    }
}
