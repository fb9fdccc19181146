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
            scene.FadeObj = Scene.Make<Image>("Fade");
            scene.LoadingLogoObj = Scene.Hidden("Logo");
            scene.LoadingLogoAnim = scene.LoadingLogoObj.AddComponent<Animation>();
            conf.SetActive(true);

            // The shop screen: ShopManager stays disabled, as its OnEnable asks the game server for
            // /shop/list; the test hands the list to BillingProductsSet as GetShopInfo does.
            var shop = Scene.Hidden("Shop");
            var shopManager = shop.AddComponent<ShopManager>();
            shopManager.enabled = false;
            shopManager.NombreSprite = new Sprite[2];
            var vcsm = Screens.VirtualCurrencyShop(shop, shopManager);
            shop.SetActive(true);

            vcsm.BillingProductsSet(JsonMapper.ToObject(Screens.ShopJson));
            Assert.True(PlayerLoop.RunUntil(() => shopManager.RequestFlg, 10));
            var billing = shop.GetComponent<ShopBilling>();
            var product = Assert.Single(billing.BillingProductList);

            // A pack slot as ChangeVCTab fills it (its display part needs master data and sprites).
            var slot = Scene.Make<VirtualCurrencyTabManager>("Slot");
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
