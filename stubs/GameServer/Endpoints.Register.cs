using System.Globalization;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>The first sword and the name of a new player (Register scene), and the Rename scene.</summary>
    sealed partial class Endpoints
    {
        /// <summary>Tutorial.TUTORIAL_FAVORITE_SWORD: the first sword has been chosen.</summary>
        const int TutorialFavoriteSword = 2;

        /// <summary>Tutorial.TUTORIAL_NAME: the name has been given.</summary>
        const int TutorialName = 1;

        /// <summary>The longest name in text elements, as RegisterManager.TextCheck cuts it.</summary>
        const int NameLimit = 12;

        void MapRegister(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/tutorial/sword", TutorialSword);
            MapWorld(app, "/user/name", UserName);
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

        /// <summary>
        /// RegisterManager and RenameManager.UserNameRegisterApi: text_id (form). Read: (bool) is_ngword;
        /// true leaves the name as it was. A blank name or one over the limit is refused so; a name kept
        /// sets the tutorial's name bit.
        /// </summary>
        object UserName(Call call)
        {
            string name = call.Param("text_id")?.Trim();
            bool refused = string.IsNullOrEmpty(name) || new StringInfo(name).LengthInTextElements > NameLimit;
            if (!refused)
            {
                call.Player.Name = name;
                call.Player.Tutorial |= TutorialName;
            }
            return new { is_ngword = refused };
        }
    }
}
