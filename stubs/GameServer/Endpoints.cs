using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>The "status" values of a reply, as ToukenAppServerRequest names them.</summary>
    static class Status
    {
        public const int Ok = 0;
        /// <summary>Not logged in: the client goes to its "TokenError" scene.</summary>
        public const int NoLogin = 1;
        /// <summary>Any other non-zero status sends the client to its "Error" scene.</summary>
        public const int DataInvalid = 2;
        public const int Param = 6;
        /// <summary>Under maintenance: the client goes to its "Maintenance" scene.</summary>
        public const int Maintenance = 97;
    }

    static class Json
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions();

        public static Task Reply(HttpContext ctx, object body)
        {
            ctx.Response.ContentType = "application/json; charset=utf-8";
            return ctx.Response.WriteAsync(JsonSerializer.Serialize(body, Options));
        }

        /// <summary>The client parses times with DateTime.Parse / ParseExact("yyyy-MM-dd HH:mm:ss").</summary>
        public static string Time(DateTime time)
        {
            return time.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    /// <summary>A request that the player's state refuses: the reply carries this status and nothing else.</summary>
    public sealed class Refused : Exception
    {
        public int Status { get; }

        public Refused(int status) : base("refused with status " + status)
        {
            Status = status;
        }
    }

    /// <summary>A world call of a logged-in player, as a handler of Endpoints.MapWorld gets it.</summary>
    public sealed class Call
    {
        public Player Player { get; init; }
        public MasterData Master { get; init; }
        /// <summary>The moment of the request; times the client counts down start from it.</summary>
        public DateTime Now { get; init; }
        public IFormCollection Form { get; init; }
        /// <summary>The parameters: ToukenAppServerRequest.api sends them JSON-encoded twice in "data".</summary>
        public JsonElement Data { get; init; }

        /// <summary>A parameter's text, from "data" or, where api was called with JsonFlag false, the form; or null.</summary>
        public string Param(string name)
        {
            if (Data.ValueKind == JsonValueKind.Object && Data.TryGetProperty(name, out JsonElement value) && value.ValueKind != JsonValueKind.Null)
                return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
            string field = Form[name];
            return field;
        }

        /// <summary>A whole-number parameter; a missing or malformed one refuses the request.</summary>
        public int Int(string name)
        {
            return int.TryParse(Param(name), out int value) ? value : throw new Refused(Status.Param);
        }
    }

    /// <summary>
    /// The paths the client calls. The game server and every world server are this one host: the
    /// URLs handed out ("url" of /ver and /login/sp) are the scheme and host the request came to.
    /// The world calls of each screen are mapped in a file of their own (Endpoints.*.cs) through MapWorld.
    /// </summary>
    sealed partial class Endpoints
    {
        /// <summary>The form field that carries the session; the client learns the name from /login/sp (POST).</summary>
        const string CookieName = "sess";

        readonly Store store;
        readonly StaticFiles files;
        readonly MasterData master = new MasterData();

        public Endpoints(Store store, StaticFiles files)
        {
            this.store = store;
            this.files = files;
        }

        /// <summary>
        /// Maps a world call: the player of the session, its parameters and the moment go to the handler
        /// under the store's lock; what it returns is the reply, with status 0, the session's t and the
        /// server's now added where it has none, and the player's state is saved. A handler that throws
        /// Refused leaves the state as it found it and the reply is that status alone; an unknown session
        /// gets status 1.
        /// </summary>
        void MapWorld(IEndpointRouteBuilder app, string path, Func<Call, object> handler)
        {
            app.MapPost(path, async ctx =>
            {
                var form = await Form(ctx);
                Player player = await Authenticate(ctx);
                if (player == null)
                {
                    await Json.Reply(ctx, new { status = Status.NoLogin });
                    return;
                }
                var call = new Call { Player = player, Master = master, Now = DateTime.Now, Form = form, Data = Parameters(form["data"]) };
                JsonObject reply;
                lock (store.Gate)
                {
                    try
                    {
                        reply = JsonSerializer.SerializeToNode(handler(call)) as JsonObject ?? new JsonObject();
                        store.Save();
                    }
                    catch (Refused refused)
                    {
                        reply = new JsonObject { ["status"] = refused.Status };
                    }
                }
                if (!reply.ContainsKey("status")) reply["status"] = Status.Ok;
                if (!reply.ContainsKey("t")) reply["t"] = store.SessionOf(player).Token;
                if (!reply.ContainsKey("now")) reply["now"] = Json.Time(call.Now);
                await Json.Reply(ctx, reply);
            });
        }

        /// <summary>The "data" field's object, decoded once more where it holds a JSON string; an empty object otherwise.</summary>
        static JsonElement Parameters(string data)
        {
            if (string.IsNullOrEmpty(data)) return JsonDocument.Parse("{}").RootElement;
            JsonElement root = JsonDocument.Parse(data).RootElement;
            return root.ValueKind == JsonValueKind.String ? Parameters(root.GetString()) : root;
        }

        public void Map(IEndpointRouteBuilder app)
        {
            app.MapPost("/ver", Version);
            app.MapPost("/sp/guest", Guest);
            app.MapGet("/login/sp/", Login);
            app.MapPost("/login/spworld", EnterWorld);
            app.MapPost("/login/sp/", LoginWorld);
            MapWorld(app, "/login/start", LoginStart);
            app.MapGet("/sp/{ver}/asset/android/{**file}", StaticFile);
            foreach (var area in GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Where(m => m.Name.StartsWith("Map") && m.Name != nameof(Map) && m.Name != nameof(MapWorld)))
                area.Invoke(this, new object[] { app });
        }

        static string BaseUrl(HttpContext ctx)
        {
            return ctx.Request.Scheme + "://" + ctx.Request.Host;
        }

        static async Task<IFormCollection> Form(HttpContext ctx)
        {
            return ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : FormCollection.Empty;
        }

        /// <summary>
        /// BootManager.VersionCheck: POST app_ver, device. The client reads url_static, asset_ver,
        /// url (the game server), is_verup and is_exam (both read with a (bool) cast).
        /// </summary>
        Task Version(HttpContext ctx)
        {
            string baseUrl = BaseUrl(ctx);
            return Json.Reply(ctx, new
            {
                status = Status.Ok,
                url = baseUrl,
                url_static = baseUrl,
                asset_ver = files.AssetVersion,
                is_verup = false, // this server knows of no newer client than the one asking
                is_exam = false,
            });
        }

        /// <summary>BootManager.GetGuestAccount: POST device. The client saves sp_id and passwd.</summary>
        Task Guest(HttpContext ctx)
        {
            Account account = store.IssueAccount();
            return Json.Reply(ctx, new { status = Status.Ok, sp_id = account.SpId, passwd = account.Passwd });
        }

        /// <summary>
        /// Auth.Login: GET ?sp_id&amp;passwd&amp;app_ver&amp;device&amp;uid. Read with (int) status,
        /// (bool) is_regist and (string) url; a player not yet in a world gets the WorldData shape
        /// (client_ver, is_ban, is_regist, url, world_list) that the World scene lists.
        /// </summary>
        Task Login(HttpContext ctx)
        {
            var query = ctx.Request.Query;
            Account account = store.Find(query["sp_id"], query["passwd"]);
            if (account == null)
                return Json.Reply(ctx, new { status = Status.DataInvalid });

            string baseUrl = BaseUrl(ctx);
            if (account.Player != null)
                return Json.Reply(ctx, new { status = Status.Ok, is_ban = false, is_regist = true, url = baseUrl });

            int.TryParse(query["app_ver"], out int clientVer);
            return Json.Reply(ctx, new
            {
                status = Status.Ok,
                client_ver = clientVer,
                is_ban = false,
                is_regist = false,
                url = baseUrl,
                world_list = Store.Worlds.ToDictionary(w => w.Id.ToString(), w => new
                {
                    world_id = w.Id,
                    world_name = w.Name,
                    url = baseUrl,
                    value = Fill(w),
                }),
            });
        }

        /// <summary>World fill in percent; the World scene disables a world at 100.</summary>
        int Fill(World world)
        {
            return Math.Min(100, store.PlayersIn(world.Id) * 100 / world.Capacity);
        }

        /// <summary>
        /// WorldManager.Entry: POST world_id, sp_id, passwd (on the game server). Read with
        /// (bool) is_entry and, when false, (int) rate; a full world (rate 100) is shown as full.
        /// </summary>
        async Task EnterWorld(HttpContext ctx)
        {
            var form = await Form(ctx);
            Account account = store.Find(form["sp_id"], form["passwd"]);
            if (account == null)
            {
                await Json.Reply(ctx, new { status = Status.DataInvalid, is_entry = false, rate = 0 });
                return;
            }
            World world = int.TryParse(form["world_id"], out int worldId) ? Store.Worlds.FirstOrDefault(w => w.Id == worldId) : null;
            if (world == null)
            {
                await Json.Reply(ctx, new { status = Status.Param, is_entry = false, rate = 0 });
                return;
            }
            bool entered = account.Player != null || Fill(world) < 100;
            if (entered)
                store.Enter(account, world.Id, DateTime.Now);
            await Json.Reply(ctx, new { status = Status.Ok, is_entry = entered, rate = Fill(world) });
        }

        /// <summary>
        /// Auth.LoginWorld: POST sp_id, passwd, device (on the world URL). Read: url, user_id,
        /// tutorial, cookie_name, cookie_value, is_cooperate (Convert.ToBoolean of its text), t.
        /// Later world calls send the cookie as a form field of that name, t, and uid.
        /// </summary>
        async Task LoginWorld(HttpContext ctx)
        {
            var form = await Form(ctx);
            Account account = store.Find(form["sp_id"], form["passwd"]);
            if (account == null || account.Player == null)
            {
                await Json.Reply(ctx, new { status = Status.DataInvalid });
                return;
            }
            Player player = account.Player;
            Session session = store.OpenSession(player);
            await Json.Reply(ctx, new
            {
                status = Status.Ok,
                url = BaseUrl(ctx),
                user_id = player.UserId,
                tutorial = player.Tutorial,
                cookie_name = CookieName,
                cookie_value = session.CookieValue,
                is_cooperate = false, // guest accounts are linked to no other account
                t = session.Token,
            });
        }

        /// <summary>
        /// The player of a world call (ToukenAppServerRequest.postRequest: form CookieName, t,
        /// data or params, uid; uid also in the query), or null when they don't match a session.
        /// </summary>
        async Task<Player> Authenticate(HttpContext ctx)
        {
            var form = await Form(ctx);
            string uid = ctx.Request.Query["uid"];
            if (string.IsNullOrEmpty(uid)) uid = form["uid"];
            return store.Check(uid, form[CookieName], form["t"]);
        }

        /// <summary>
        /// BootManager.LoginStart: POST data="{}" (JSON). Every key below is read; the numbers go
        /// through int.Parse(ToString()), name/secretary/secretary_serial_id may be null, item and
        /// furniture are objects keyed by id, news a list, duty an object (empty: no duty), party
        /// the objects PartyStatusData.SetParams reads.
        /// </summary>
        object LoginStart(Call call)
        {
            Player p = call.Player;
            Sword secretary = p.Secretary();
            return new
            {
                name = p.Name,
                level = p.Level,
                exp = p.Exp,
                max_sword = p.MaxSword,
                max_equip = p.MaxEquip,
                tutorial = p.Tutorial,
                secretary = secretary?.SwordId, // none before the Register scene gives the first sword
                secretary_serial_id = secretary?.SerialId,
                secretary_hp = secretary?.Hp ?? 0,
                secretary_hp_max = secretary?.HpMax ?? 0,
                currency = p.CurrencyJson(),
                item = p.ItemsJson(),
                resource = p.ResourceJson(),
                max_party = p.MaxParty,
                forge_slot = p.ForgeSlot,
                repair_slot = p.RepairSlot,
                furniture = p.FurnitureJson(),
                news = News(),
                created_at = p.CreatedAt,
                duty = p.DutyJson(),
                party = p.PartiesJson(),
                evolution = Evolution(p, call.Now),
                leave = TrainingAway(p, call.Now),
                back = TrainingDue(call.Master, p, call.Now),
            };
        }

        /// <summary>
        /// AssetBundleManager: GET {url_static}/sp/{version}/asset/android{/texture folder}/FILE?v=asset_ver,
        /// the folder being "def", "astc", "atc", "etc" or "dxt" (TextureFormatHelper); the same
        /// files are under each.
        /// </summary>
        Task StaticFile(HttpContext ctx)
        {
            string[] parts = ((string)ctx.Request.RouteValues["file"] ?? "").Split('/');
            string[] folders = { "def", "astc", "atc", "etc", "dxt" };
            byte[] data = parts.Length == 2 && folders.Contains(parts[0]) ? files.Get(parts[1]) : null;
            if (data == null)
            {
                ctx.Response.StatusCode = StatusCodes.Status404NotFound;
                return Task.CompletedTask;
            }
            ctx.Response.ContentType = parts[1].EndsWith(".json") ? "application/json" : "application/octet-stream";
            return ctx.Response.Body.WriteAsync(data).AsTask();
        }
    }
}
