using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>
    /// The account linkage (LinkageManager) on the game (system) URL: the device's own sp_id and passwd
    /// in the form, no session. The client reads (int) status, then coop_result (0: done; else its
    /// error text or the Error scene) with int.Parse of its text.
    /// </summary>
    sealed partial class Endpoints
    {
        /// <summary>How long a takeover code holds.</summary>
        static readonly TimeSpan CooperationLifetime = TimeSpan.FromDays(7);

        /// <summary>coop_result: 0 done; 1 the code or the account does not allow it.</summary>
        const int CoopOk = 0, CoopRefused = 1;

        void MapLinkage(IEndpointRouteBuilder app)
        {
            app.MapPost("/sp/takeovercode", TakeoverCode);
            app.MapPost("/sp/takeoverconf", ctx => Takeover(ctx, false));
            app.MapPost("/sp/takeover", ctx => Takeover(ctx, true));
        }

        /// <summary>
        /// LinkageManager.GetCooperationCode: POST sp_id, passwd, device. Read: coop_result,
        /// cooperation_id and cooperation_passwd (8 characters each, as IsValidCoorperationCode
        /// checks them on input), limit_at (DateTime.Parse). An account with no player has nothing
        /// to move: coop_result 1. A new code replaces the account's earlier one.
        /// </summary>
        async Task TakeoverCode(HttpContext ctx)
        {
            var form = await Form(ctx);
            object reply;
            lock (store.Gate)
            {
                Account account = store.Find(form["sp_id"], form["passwd"]);
                if (account == null)
                    reply = new { status = Status.DataInvalid };
                else if (account.Player == null)
                    reply = new { status = Status.Ok, coop_result = CoopRefused };
                else
                {
                    string id;
                    do id = RandomNumberGenerator.GetInt32(10000000, 100000000).ToString();
                    while (store.FindCooperation(id) != null);
                    account.CooperationId = id;
                    account.CooperationPasswd = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(4));
                    account.CooperationLimitAt = Json.Time(DateTime.Now + CooperationLifetime);
                    store.Save();
                    reply = new
                    {
                        status = Status.Ok, coop_result = CoopOk, cooperation_id = account.CooperationId,
                        cooperation_passwd = account.CooperationPasswd, limit_at = account.CooperationLimitAt,
                    };
                }
            }
            await Json.Reply(ctx, reply);
        }

        /// <summary>
        /// LinkageManager.ExecuteTakeover: POST cooperation_id, cooperation_passwd, sp_id, passwd
        /// (this device's account), device. /sp/takeoverconf only checks the code and names both
        /// sides for the confirmation: src_name/src_level the player this device has now (null
        /// where it has none), dst_name/dst_level the player the code brings. /sp/takeover moves
        /// that player onto this device's account (the one it had is overwritten), the code's
        /// account is left without one and the code is spent; sp_id and passwd are the device's
        /// account, which the client saves. A wrong or expired code, or a code of this very
        /// account: coop_result 1, which the client shows as its input error.
        /// </summary>
        async Task Takeover(HttpContext ctx, bool execute)
        {
            var form = await Form(ctx);
            object reply;
            lock (store.Gate)
            {
                Account device = store.Find(form["sp_id"], form["passwd"]);
                Account source = store.FindCooperation(form["cooperation_id"]);
                DateTime now = DateTime.Now;
                if (device == null)
                    reply = new { status = Status.DataInvalid };
                else if (source == null || source == device || source.Player == null || source.CooperationPasswd != form["cooperation_passwd"]
                    || DateTime.ParseExact(source.CooperationLimitAt, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) < now)
                    reply = new { status = Status.Ok, coop_result = CoopRefused };
                else if (!execute)
                    reply = new
                    {
                        status = Status.Ok, coop_result = CoopOk,
                        src_name = device.Player == null ? null : device.Player.Name ?? "",
                        src_level = device.Player?.Level.ToString(),
                        dst_name = source.Player.Name ?? "", dst_level = source.Player.Level.ToString(),
                    };
                else
                {
                    // Both players' sessions end: the overwritten one is gone, the moved one leaves its old device.
                    if (device.Player != null) store.CloseSession(device.Player);
                    store.CloseSession(source.Player);
                    device.Player = source.Player;
                    source.Player = null;
                    source.CooperationId = source.CooperationPasswd = source.CooperationLimitAt = null;
                    store.Save();
                    reply = new { status = Status.Ok, coop_result = CoopOk, sp_id = device.SpId, passwd = device.Passwd };
                }
            }
            await Json.Reply(ctx, reply);
        }
    }
}
