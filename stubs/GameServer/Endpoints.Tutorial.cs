using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>The tutorial progress: the bits the player has finished, kept in Player.Tutorial.</summary>
    sealed partial class Endpoints
    {
        void MapTutorial(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/tutorial/update", TutorialUpdate);
        }

        /// <summary>
        /// TutorialManager.RequestForUpdate and the other callers: POST tutorial, either the stored value
        /// with the finished step's bit added or that bit alone. The bits sent are added to those kept;
        /// the reply's tutorial (read with int.Parse of its text) is what the client stores.
        /// </summary>
        object TutorialUpdate(Call call)
        {
            int bits = call.Int("tutorial");
            if (bits < 0) throw new Refused(Status.Param);
            call.Player.Tutorial |= bits;
            return new { tutorial = call.Player.Tutorial };
        }
    }
}
