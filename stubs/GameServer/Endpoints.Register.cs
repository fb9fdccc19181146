using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>
    /// The first sword (RegisterManager.SwordRegisterApi), kept minimal for the screens that need a sword:
    /// the sword of the sent id goes into party 1 slot 1 and becomes the secretary.
    /// </summary>
    sealed partial class Endpoints
    {
        /// <summary>The tutorial bit of the first sword (Tutorial.TUTORIAL_FAVORITE_SWORD).</summary>
        const int TutorialFavoriteSword = 2;

        void MapRegister(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/tutorial/sword", TutorialSword);
        }

        /// <summary>POST sword_id. Read with JsonUtil.toInt: tutorial, secretary (sword id), secretary_serial_id.</summary>
        static object TutorialSword(Call call)
        {
            Player p = call.Player;
            Sword sword = p.AddSword(call.Master, call.Int("sword_id"), call.Now);
            p.PartyOf(1).SlotSerialIds[0] = sword.SerialId;
            p.SecretarySerialId = sword.SerialId;
            p.Tutorial |= TutorialFavoriteSword;
            return new { tutorial = p.Tutorial, secretary = sword.SwordId, secretary_serial_id = sword.SerialId };
        }
    }
}
