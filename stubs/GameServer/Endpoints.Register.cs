using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>The first sword, chosen in the Register scene.</summary>
    sealed partial class Endpoints
    {
        /// <summary>Tutorial.TUTORIAL_FAVORITE_SWORD: the first sword is chosen.</summary>
        const int TutorialFavoriteSword = 2;

        void MapRegister(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/tutorial/sword", TutorialSword);
        }

        /// <summary>
        /// RegisterManager.SwordRegisterApi: POST sword_id. The sword goes to party 1 slot 1 and becomes
        /// the secretary; read: tutorial, secretary, secretary_serial_id. A player who has a sword already
        /// is refused.
        /// </summary>
        object TutorialSword(Call call)
        {
            Player p = call.Player;
            int swordId = call.Int("sword_id");
            if (p.Swords.Count > 0) throw new Refused(Status.Param);
            Sword sword = p.AddSword(call.Master, swordId, call.Now);
            p.PartyOf(1).SlotSerialIds[0] = sword.SerialId;
            p.SecretarySerialId = sword.SerialId;
            p.Tutorial |= TutorialFavoriteSword;
            return new { tutorial = p.Tutorial, secretary = sword.SwordId, secretary_serial_id = sword.SerialId };
        }
    }
}
