using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>The first sword of a new player (Register scene). A minimal version: see README "Sortie and battle".</summary>
    sealed partial class Endpoints
    {
        /// <summary>Tutorial.TUTORIAL_FAVORITE_SWORD: the first sword has been chosen.</summary>
        const int TutorialFavoriteSword = 2;

        void MapRegister(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/tutorial/sword", TutorialSword);
        }

        /// <summary>
        /// RegisterManager.SwordRegisterApi: POST sword_id. The sword goes into party 1 slot 1 and
        /// becomes the secretary; read (JsonUtil.toInt): tutorial, secretary, secretary_serial_id.
        /// Refused once a first sword was chosen, and for an enemy's sword id (10000 and above).
        /// </summary>
        object TutorialSword(Call call)
        {
            Player p = call.Player;
            int swordId = call.Int("sword_id");
            if ((p.Tutorial & TutorialFavoriteSword) != 0 || swordId >= EnemySwordIds) throw new Refused(Status.DataInvalid);
            Sword sword = p.AddSword(call.Master, swordId, call.Now);
            p.PartyOf(1).SlotSerialIds[0] = sword.SerialId;
            p.SecretarySerialId = sword.SerialId;
            p.Tutorial |= TutorialFavoriteSword;
            return new { tutorial = p.Tutorial, secretary = sword.SwordId, secretary_serial_id = sword.SerialId };
        }
    }
}
