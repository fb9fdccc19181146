using System.Globalization;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>The Register and Rename scenes: the player's name and first sword.</summary>
    sealed partial class Endpoints
    {
        /// <summary>Tutorial bits (Tutorial.Tutorial): the name given, the first sword chosen.</summary>
        const int TutorialName = 1, TutorialFavoriteSword = 2;

        /// <summary>The longest name in text elements, as RegisterManager.TextCheck cuts it.</summary>
        const int NameLimit = 12;

        void MapRegister(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/user/name", UserName);
            MapWorld(app, "/tutorial/sword", TutorialSword);
        }

        /// <summary>
        /// RegisterManager and RenameManager.UserNameRegisterApi: POST text_id (form). Read: (bool)
        /// is_ngword; true leaves the name as it was. A blank name or one over the limit is refused so.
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

        /// <summary>
        /// RegisterManager.SwordRegisterApi: POST sword_id (form). The player gets the sword in the first
        /// slot of party 1 and it becomes the secretary. Read with int.Parse(ToString()): tutorial,
        /// secretary (the sword id), secretary_serial_id. Refused once the first sword is chosen.
        /// </summary>
        object TutorialSword(Call call)
        {
            Player p = call.Player;
            if ((p.Tutorial & TutorialFavoriteSword) != 0) throw new Refused(Status.DataInvalid);
            Party party = p.PartyOf(1);
            Sword sword = p.AddSword(call.Master, call.Int("sword_id"), call.Now);
            party.SlotSerialIds[0] = sword.SerialId;
            p.SecretarySerialId = sword.SerialId;
            p.Tutorial |= TutorialFavoriteSword;
            return new { tutorial = p.Tutorial, secretary = sword.SwordId, secretary_serial_id = sword.SerialId };
        }
    }
}
