using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>
    /// The shop (ShopManager): the shop_master goods, paid in points (free points first), each giving
    /// the item that item_image_master names for its shop id, as many as the row's count (Dummy_1,
    /// which the client does not read); the player's items and the
    /// purchase check, which verifies no receipt.
    /// </summary>
    sealed partial class Endpoints
    {
        void MapShop(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/shop/list", ShopList);
            MapWorld(app, "/shop/buy", ShopBuy);
            MapWorld(app, "/item/use", ItemUse);
            MapWorld(app, "/user/param", UserParam);
            MapWorld(app, "/sp/buyandroid", call => throw new Refused(Status.DataInvalid));
        }

        /// <summary>
        /// ShopManager.GetShopInfo: shop keyed by shop id (JsonSplitter, ShopItemManager, and
        /// VCShopManager.BillingProductsSet, which skips a null store_product_id), goods keyed by shop
        /// id (what one purchase gives), item (the owned list).
        /// </summary>
        static object ShopList(Call call)
        {
            var rows = call.Master.Rows("shop_master");
            return new
            {
                shop = rows.ToDictionary(r => r[0], r => new Dictionary<string, object>
                {
                    ["shop_id"] = r[0], ["name"] = r[1], ["description"] = r[2], ["category"] = r[3], ["order_num"] = r[0],
                    ["price"] = r[6], ["sale_price"] = r[7], ["sale_type"] = r[8], ["store_product_id"] = null,
                }),
                goods = rows.ToDictionary(r => r[0], r => Goods(call.Master, r)),
                item = call.Player.ItemsJson(),
            };
        }

        /// <summary>
        /// The item_image_master row of a shop_master row's shop id as the "goods" entry: shop_id, item_type,
        /// item_id, num (the shop row's count).
        /// </summary>
        static Dictionary<string, object> Goods(MasterData master, string[] shopRow)
        {
            string[] row = master.Rows("item_image_master").FirstOrDefault(r => r[3] == shopRow[0]);
            if (row == null) return null;
            return new Dictionary<string, object> { ["shop_id"] = shopRow[0], ["item_type"] = row[1], ["item_id"] = row[2], ["num"] = shopRow[4] };
        }

        /// <summary>ShopManager.SendPayment: POST shop_id. Too few points refuse it. Read: item, resource, currency.</summary>
        static object ShopBuy(Call call)
        {
            Player p = call.Player;
            int shopId = call.Int("shop_id");
            string[] row = call.Master.Rows("shop_master").FirstOrDefault(r => int.Parse(r[0]) == shopId);
            Dictionary<string, object> goods = row == null ? null : Goods(call.Master, row);
            if (goods == null) throw new Refused(Status.Param);
            int price = int.Parse(row[row[8] == "0" ? 6 : 7]);
            if (p.Point + p.PointFree < price) throw new Refused(Status.Param);
            int free = Math.Min(price, p.PointFree);
            p.PointFree -= free;
            p.Point -= price - free;
            Give(p, int.Parse((string)goods["item_type"]), int.Parse((string)goods["item_id"]), int.Parse((string)goods["num"]));
            return new { item = p.ItemsJson(), resource = p.ResourceJson(), currency = p.CurrencyJson() };
        }

        /// <summary>ShopManager.UseItemAndReload: POST consumable_id; one is used up (refused when none). Read: resource, item.</summary>
        static object ItemUse(Call call)
        {
            Player p = call.Player;
            int id = call.Int("consumable_id");
            if (p.Items.GetValueOrDefault(id) <= 0) throw new Refused(Status.Param);
            p.Items[id]--;
            return new { item = p.ItemsJson(), resource = p.ResourceJson() };
        }

        /// <summary>ShopManager.ReloadItemInfo: max_sword, max_equip, resource, forge_slot, repair_slot, item.</summary>
        static object UserParam(Call call)
        {
            Player p = call.Player;
            return new
            {
                max_sword = p.MaxSword, max_equip = p.MaxEquip, resource = p.ResourceJson(),
                forge_slot = p.ForgeSlot, repair_slot = p.RepairSlot, item = p.ItemsJson(),
            };
        }

    }
}
