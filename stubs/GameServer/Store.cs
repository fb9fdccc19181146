using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;

namespace GameServer
{
    /// <summary>An account that /sp/guest issued. Player stays null until the account enters a world.</summary>
    public sealed class Account
    {
        public string SpId { get; set; }
        public string Passwd { get; set; }
        public Player Player { get; set; }
        /// <summary>The takeover code /sp/takeovercode issued for this account, and until when it holds.</summary>
        public string CooperationId { get; set; }
        public string CooperationPasswd { get; set; }
        public string CooperationLimitAt { get; set; }
    }

    /// <summary>What the world server keeps of a player, and /login/start reports.</summary>
    public sealed partial class Player
    {
        public int UserId { get; set; }
        public int WorldId { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public int Exp { get; set; }
        public int Tutorial { get; set; }
        public int MaxSword { get; set; }
        public int MaxEquip { get; set; }
        public int MaxParty { get; set; }
        public int ForgeSlot { get; set; }
        public int RepairSlot { get; set; }
        public int Money { get; set; }
        public int Point { get; set; }
        public int PointFree { get; set; }
        public int Bill { get; set; }
        public int Charcoal { get; set; }
        public int Steel { get; set; }
        public int Coolant { get; set; }
        public int File { get; set; }
        /// <summary>Consumable id to count.</summary>
        public Dictionary<int, int> Items { get; set; } = new Dictionary<int, int>();
        public string CreatedAt { get; set; }
    }

    /// <summary>A world a new account can enter; value in world_list is its fill in percent.</summary>
    public sealed class World
    {
        public int Id;
        public string Name;
        public int Capacity;
    }

    /// <summary>A logged-in player: the cookie and token that /login/sp (POST) handed out.</summary>
    public sealed class Session
    {
        public int UserId;
        public string CookieValue;
        public string Token;
    }

    /// <summary>
    /// Issued accounts and players, kept for the life of the server and, when a data folder is
    /// given, in a JSON file there so that a later server on the same folder knows them too.
    /// Sessions live in memory only: each run of the client logs in again.
    /// </summary>
    public sealed class Store
    {
        const string FileName = "gameserver-accounts.json";
        const int PartyCount = 4;

        public static readonly World[] Worlds =
        {
            new World { Id = 1, Name = "World 1", Capacity = 1000 },
            new World { Id = 2, Name = "World 2", Capacity = 1000 },
        };

        readonly object gate = new object();

        /// <summary>The lock that every change of a player's state is made under.</summary>
        public object Gate => gate;
        readonly string path;
        readonly List<Account> accounts = new List<Account>();
        readonly Dictionary<int, Session> sessions = new Dictionary<int, Session>();

        public Store(string dataDir)
        {
            if (dataDir == null) return;
            Directory.CreateDirectory(dataDir);
            path = Path.Combine(dataDir, FileName);
            if (System.IO.File.Exists(path))
                accounts = JsonSerializer.Deserialize<List<Account>>(System.IO.File.ReadAllText(path)) ?? new List<Account>();
        }

        public Account IssueAccount()
        {
            lock (gate)
            {
                // sp ids count up from 100000001; the password is 16 random hex digits.
                long next = accounts.Select(a => long.Parse(a.SpId)).DefaultIfEmpty(100000000).Max() + 1;
                var account = new Account { SpId = next.ToString(), Passwd = RandomHex(8) };
                accounts.Add(account);
                Save();
                return account;
            }
        }

        /// <summary>The account with this sp_id and passwd, or null.</summary>
        public Account Find(string spId, string passwd)
        {
            lock (gate)
                return accounts.FirstOrDefault(a => a.SpId == spId && a.Passwd == passwd);
        }

        /// <summary>The account whose takeover code has this id, or null; called under Gate.</summary>
        public Account FindCooperation(string cooperationId)
        {
            return accounts.FirstOrDefault(a => a.CooperationId != null && a.CooperationId == cooperationId);
        }

        public int PlayersIn(int worldId)
        {
            lock (gate)
                return accounts.Count(a => a.Player != null && a.Player.WorldId == worldId);
        }

        /// <summary>The players made in the world.</summary>
        public List<Player> PlayersOf(int worldId)
        {
            lock (gate)
                return accounts.Where(a => a.Player != null && a.Player.WorldId == worldId).Select(a => a.Player).ToList();
        }

        /// <summary>Makes the account's player in the world, unless it has one already.</summary>
        public Player Enter(Account account, int worldId, DateTime now)
        {
            lock (gate)
            {
                if (account.Player != null) return account.Player;
                int userId = accounts.Where(a => a.Player != null).Select(a => a.Player.UserId).DefaultIfEmpty(1000).Max() + 1;
                account.Player = new Player
                {
                    UserId = userId, WorldId = worldId, Name = null, Level = 1, Exp = 0, Tutorial = 0,
                    MaxSword = 50, MaxEquip = 100, MaxParty = 1, ForgeSlot = 2, RepairSlot = 2,
                    Money = 300, Point = 0, PointFree = 150,
                    // What the tutorial spends: a request bill for the forge's start, a help token for each
                    // help step (the repair's and the forge's).
                    Bill = 1, Items = new Dictionary<int, int> { [8] = 2 },
                    Charcoal = 1000, Steel = 1000, Coolant = 1000, File = 1000,
                    CreatedAt = Json.Time(now), OpenEpisodeId = 1, OpenFieldId = 1,
                    Furniture = new List<int> { 1 }, FurnitureSet = 1, ConquestFieldId = 1,
                    Parties = Enumerable.Range(1, PartyCount).Select(n => new Party
                    {
                        PartyNo = n, PartyName = "Party " + n, Status = n == 1 ? Party.Waiting : Party.Closed,
                    }).ToList(),
                };
                account.Player.AddPresent(Present.Consumable, 8, 3, "Help Token", "A welcome gift", now);
                account.Player.AddPresent(Present.Consumable, 3, 2, "Lunch Box", "A welcome gift", now);
                account.Player.AddPresent(Present.Consumable, 24, 1, "Voice Opener", "A welcome gift", now);
                Save();
                return account.Player;
            }
        }

        /// <summary>Starts a new session for the player; an earlier one of the same player ends.</summary>
        public Session OpenSession(Player player)
        {
            lock (gate)
            {
                var session = new Session { UserId = player.UserId, CookieValue = RandomHex(16), Token = RandomHex(16) };
                sessions[player.UserId] = session;
                return session;
            }
        }

        /// <summary>The player whose session matches uid, cookie and token, or null.</summary>
        public Player Check(string uid, string cookieValue, string token)
        {
            lock (gate)
            {
                if (!int.TryParse(uid, out int userId)) return null;
                if (!sessions.TryGetValue(userId, out Session session)) return null;
                if (session.CookieValue != cookieValue || session.Token != token) return null;
                return accounts.First(a => a.Player != null && a.Player.UserId == userId).Player;
            }
        }

        /// <summary>Ends the player's session, where it has one: its client logs in again.</summary>
        public void CloseSession(Player player)
        {
            lock (gate)
                sessions.Remove(player.UserId);
        }

        public Session SessionOf(Player player)
        {
            lock (gate)
                return sessions[player.UserId];
        }

        /// <summary>Writes the accounts and players to the data folder, where there is one; called under Gate.</summary>
        public void Save()
        {
            if (path == null) return;
            string temp = path + ".tmp";
            System.IO.File.WriteAllText(temp, JsonSerializer.Serialize(accounts, new JsonSerializerOptions { WriteIndented = true }));
            System.IO.File.Move(temp, path, true);
        }

        static string RandomHex(int bytes)
        {
            return Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(bytes));
        }
    }
}
