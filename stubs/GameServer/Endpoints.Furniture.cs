using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>
    /// The furniture screen (FurnitureContentsManager, PopUp, FurnitureChangeButton): the furniture_master
    /// pieces the player lacks are on sale for FurniturePrice koban (money); an owned one can be set.
    /// </summary>
    sealed partial class Endpoints
    {
        const int FurniturePrice = 100;

        void MapFurniture(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/furniture/index", FurnitureIndex);
            MapWorld(app, "/furniture/buy", FurnitureBuy);
            MapWorld(app, "/furniture/setting", FurnitureSetting);
        }

        /// <summary>
        /// FurnitureContentsManager.ServerRequest: furniture (owned, with is_set), shop keyed by id with
        /// furniture_shop_id, name and price, money.
        /// </summary>
        static object FurnitureIndex(Call call)
        {
            Player p = call.Player;
            return new
            {
                furniture = p.FurnitureJson(),
                shop = call.Master.Rows("furniture_master").Where(r => !p.Furniture.Contains(int.Parse(r[0]))).ToDictionary(r => r[0],
                    r => new Dictionary<string, object> { ["furniture_shop_id"] = r[0], ["name"] = r[2], ["price"] = FurniturePrice.ToString() }),
                money = p.Money,
            };
        }

        /// <summary>PopUp.ButtonPush: POST furniture_shop_id; refused when owned, unknown or too dear. Read as /furniture/index.</summary>
        static object FurnitureBuy(Call call)
        {
            Player p = call.Player;
            int id = call.Int("furniture_shop_id");
            if (p.Furniture.Contains(id) || !call.Master.Rows("furniture_master").Any(r => int.Parse(r[0]) == id) || p.Money < FurniturePrice)
                throw new Refused(Status.Param);
            p.Money -= FurniturePrice;
            p.Furniture.Add(id);
            return FurnitureIndex(call);
        }

        /// <summary>FurnitureChangeButton.DataSend: POST furniture_id, set (1 set it, 0 take it off) of an owned piece.</summary>
        static object FurnitureSetting(Call call)
        {
            Player p = call.Player;
            int id = call.Int("furniture_id");
            if (!p.Furniture.Contains(id)) throw new Refused(Status.Param);
            if (call.Int("set") == 1) p.FurnitureSet = id;
            else if (p.FurnitureSet == id) p.FurnitureSet = 0;
            return new { furniture = p.FurnitureJson() };
        }
    }
}
