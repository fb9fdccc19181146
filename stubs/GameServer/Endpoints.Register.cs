using System.Globalization;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>The Register scene's name and choice of the first sword (Register/RegisterManager.cs), and the Rename scene.</summary>
    sealed partial class Endpoints
    {
        /// <summary>The tutorial bit of the first sword (Tutorial.TUTORIAL_FAVORITE_SWORD).</summary>
        const int TutorialFavoriteSword = 2;

        /// <summary>The tutorial bit of the name (Tutorial.TUTORIAL_NAME).</summary>
        const int TutorialName = 1;

        /// <summary>The longest name in text elements, as RegisterManager.TextCheck cuts it.</summary>
        const int NameLimit = 12;

        void MapRegister(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/tutorial/sword", FirstSword);
            MapWorld(app, "/user/name", UserName);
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
