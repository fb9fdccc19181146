using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>A present waiting in the player's box, or received where ReceivedAt is set.</summary>
    public sealed class Present
    {
        /// <summary>The item type of a consumable (CommonItemManager.getPresentItemSprite); the only kind given so far.</summary>
        public const int Consumable = 1;

        public int SerialId { get; set; }
        public string FromName { get; set; }
        public int ItemType { get; set; }
        public int ItemId { get; set; }
        public int ItemNum { get; set; }
        public string Name { get; set; }
        public string Reason { get; set; }
        public string Message { get; set; }
        public string CreatedAt { get; set; }
        public string ReceivedAt { get; set; }

        /// <summary>The keys PresentManager copies (PRESENT_LIST_KEY, PRESENT_HISTORY_KEY); every value a string.</summary>
        public Dictionary<string, object> ToJson()
        {
            var json = new Dictionary<string, object>
            {
                ["serial_id"] = SerialId.ToString(), ["from_id"] = "0", ["from_name"] = FromName,
                ["item_type"] = ItemType.ToString(), ["item_id"] = ItemId.ToString(), ["item_num"] = ItemNum.ToString(),
                ["name"] = Name, ["reason"] = Reason, ["message"] = Message, ["created_at"] = CreatedAt,
            };
            if (ReceivedAt != null) json["received_at"] = ReceivedAt;
            return json;
        }
    }

    public sealed partial class Player
    {
        /// <summary>The received presents kept for the history (PresentManager keeps 100).</summary>
        const int PresentHistory = 100;

        /// <summary>The presents not yet received, and the last received ones.</summary>
        public List<Present> Presents { get; set; } = new List<Present>();

        public void AddPresent(int itemType, int itemId, int itemNum, string name, string message, DateTime now)
        {
            Presents.Add(new Present
            {
                SerialId = NextSerialId++, FromName = "Management", ItemType = itemType, ItemId = itemId, ItemNum = itemNum,
                Name = name, Reason = message, Message = message, CreatedAt = Json.Time(now),
            });
        }

        /// <summary>Hands the present's contents to the player; false where they don't fit (a consumable over its limit).</summary>
        bool Receive(MasterData master, Present present)
        {
            string[] row = master.Rows("consumable_master").FirstOrDefault(r => int.Parse(r[0]) == present.ItemId);
            Items.TryGetValue(present.ItemId, out int held);
            if (present.ItemType != Present.Consumable || row == null || held + present.ItemNum > int.Parse(row[5])) return false;
            Items[present.ItemId] = held + present.ItemNum;
            return true;
        }

        /// <summary>Receives the waiting presents of these serial ids; the ids received.</summary>
        public List<int> ReceivePresents(MasterData master, IEnumerable<int> serialIds, DateTime now)
        {
            var received = new List<int>();
            foreach (Present present in serialIds.Select(id => Presents.FirstOrDefault(p => p.SerialId == id && p.ReceivedAt == null)))
            {
                if (present == null || !Receive(master, present)) continue;
                present.ReceivedAt = Json.Time(now);
                received.Add(present.SerialId);
            }
            var history = Presents.Where(p => p.ReceivedAt != null).ToList();
            foreach (Present old in history.Take(history.Count - PresentHistory)) Presents.Remove(old);
            return received;
        }
    }

    /// <summary>The home screen and its present box.</summary>
    sealed partial class Endpoints
    {
        void MapHome(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/home", Home);
            MapWorld(app, "/receive/list", ReceiveList);
            MapWorld(app, "/receive/get", ReceiveGet);
        }

        /// <summary>
        /// HomeContentsManager.ServerRequest and ServerRequestForPresentCount: POST data="{}". Read with
        /// int.Parse(ToString()): resource (bill, charcoal, steel, coolant, file), receive (presents
        /// waiting), mission (the missions whose reward waits); duty (empty: none under way); party
        /// keyed by number with repair (HomePartyStatus.Set: 1 where a sword of the party is wounded).
        /// The secretary and the set furniture are given back as /login/start gives them.
        /// </summary>
        object Home(Call call)
        {
            Player p = call.Player;
            Sword secretary = p.Secretary();
            return new
            {
                resource = p.ResourceJson(),
                receive = p.Presents.Count(present => present.ReceivedAt == null),
                mission = call.Master.Rows("mission_master").Count(m => MissionStatus(call, m) == MissionAchieved),
                secretary = secretary?.SwordId,
                secretary_serial_id = secretary?.SerialId,
                furniture = p.FurnitureJson(),
                duty = p.DutyJson(),
                party = p.Parties.ToDictionary(party => party.PartyNo.ToString(), party => new
                {
                    repair = party.SlotSerialIds.Any(id => id is int i && p.Swords.TryGetValue(i, out Sword w) && w.Hp < w.HpMax) ? 1 : 0,
                }),
            };
        }

        /// <summary>
        /// PresentManager.PresentInfo: POST data="{}". Read: receive and history, objects of presents
        /// keyed by serial id (the keys of Present.ToJson), the history newest first.
        /// </summary>
        object ReceiveList(Call call)
        {
            Player p = call.Player;
            return new
            {
                receive = p.Presents.Where(present => present.ReceivedAt == null).ToDictionary(present => present.SerialId.ToString(), present => present.ToJson()),
                history = p.Presents.Where(present => present.ReceivedAt != null).Reverse()
                    .ToDictionary(present => present.SerialId.ToString(), present => present.ToJson()),
            };
        }

        /// <summary>
        /// PresentManager.GetPresentInfo: POST serial_ids (form, comma-joined). Read: serial_ids, the
        /// ids received (the others failed: unknown, received before, or over a limit); item, the
        /// consumables held (consumable_id, num); resource, the four (and bill) after receiving.
        /// </summary>
        object ReceiveGet(Call call)
        {
            Player p = call.Player;
            var ids = (call.Param("serial_ids") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(id => int.TryParse(id, out int serial) ? serial : throw new Refused(Status.Param)).ToList();
            List<int> received = p.ReceivePresents(call.Master, ids, call.Now);
            return new { serial_ids = received, item = p.ItemsJson(), resource = p.ResourceJson() };
        }
    }
}
