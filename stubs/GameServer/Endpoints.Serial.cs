using System.Collections.Generic;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    public sealed partial class Player
    {
        /// <summary>The serial codes the player has used.</summary>
        public List<string> UsedSerialCodes { get; set; } = new List<string>();
    }

    /// <summary>Serial codes (WebViewButtonEvent, the serial page's "serial" message).</summary>
    sealed partial class Endpoints
    {
        /// <summary>The serial codes the stand-in knows: code to its reward id and the resources it gives to each of charcoal, steel, coolant and file.</summary>
        static readonly Dictionary<string, (int RewardId, int Resources)> SerialCodes = new Dictionary<string, (int, int)>
        {
            ["SERIAL0001"] = (1, 100),
            ["SERIAL0002"] = (2, 300),
        };

        void MapSerial(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/sp/serial", Serial);
        }

        /// <summary>
        /// WebViewButtonEvent.SendSerial: form reward_id, serialcode. Read: status (int.Parse), then
        /// message, shown in a dialog. Each code gives its resources once a player; an unknown code,
        /// one of another reward or one already used is refused.
        /// </summary>
        object Serial(Call call)
        {
            Player p = call.Player;
            string code = call.Param("serialcode");
            if (code == null || !SerialCodes.TryGetValue(code, out var serial) || serial.RewardId != call.Int("reward_id")
                || p.UsedSerialCodes.Contains(code))
                throw new Refused(Status.Param);
            p.UsedSerialCodes.Add(code);
            p.Charcoal += serial.Resources;
            p.Steel += serial.Resources;
            p.Coolant += serial.Resources;
            p.File += serial.Resources;
            return new { message = "Charcoal, steel, coolant and file +" + serial.Resources + " each" };
        }
    }
}
