using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>The Register scene's choice of the first sword (Register/RegisterManager.cs).</summary>
    sealed partial class Endpoints
    {
        /// <summary>The tutorial bit of the first sword (Tutorial.TUTORIAL_FAVORITE_SWORD).</summary>
        const int TutorialFavoriteSword = 2;

        void MapRegister(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/tutorial/sword", FirstSword);
        }

        /// <summary>
        /// RegisterManager.SwordRegisterApi: sword_id (a player sword of sword_master, below 10000), once, while
        /// the player holds no sword. The sword goes into party 1's slot 1 and becomes the secretary.
        /// Reply: tutorial, secretary, secretary_serial_id (JsonUtil.toInt).
        /// </summary>
        object FirstSword(Call call)
        {
            Player p = call.Player;
            int swordId = call.Int("sword_id");
            if (p.Swords.Count > 0 || swordId >= 10000) throw new Refused(Status.Param);
            Sword sword = p.AddSword(call.Master, swordId, call.Now);
            p.PartyOf(1).SlotSerialIds[0] = sword.SerialId;
            p.SecretarySerialId = sword.SerialId;
            p.Tutorial |= TutorialFavoriteSword;
            return new { tutorial = p.Tutorial, secretary = sword.SwordId, secretary_serial_id = sword.SerialId };
        }
    }
}
