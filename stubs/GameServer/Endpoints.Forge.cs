using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>A forge slot under way: the sword it makes and when it is done.</summary>
    public sealed class ForgeJob
    {
        public int SwordId { get; set; }
        public string FinishedAt { get; set; }
    }

    public sealed partial class Player
    {
        /// <summary>The forge slots under way, keyed by slot number (1 to ForgeSlot).</summary>
        public Dictionary<int, ForgeJob> Forges { get; set; } = new Dictionary<int, ForgeJob>();

        /// <summary>Takes one of a consumable, or the request is refused when the player has none.</summary>
        public void UseItem(int consumableId)
        {
            if (Items.GetValueOrDefault(consumableId) < 1) throw new Refused(Status.Param);
            Items[consumableId]--;
        }
    }

    /// <summary>
    /// The forge screen (Forge/ForgeStatus.cs, ForgeMaterial.cs, ForgeDismantle.cs): slots that make a
    /// sword from four materials, finishing it at once with a help item, and dismantling a sword.
    /// </summary>
    sealed partial class Endpoints
    {
        /// <summary>Consumable 8 finishes a forge or a repair at once (PlayerData.item[8] on both screens).</summary>
        const int HelpItem = 8;
        const int MaterialMin = 50, MaterialMax = 999;
        /// <summary>A forge takes this long for each star of the sword's rarity.</summary>
        static readonly TimeSpan ForgeTimePerRarity = TimeSpan.FromMinutes(20);
        const uint TutorialForgeStart = 32, TutorialForgeEnd = 64;

        void MapForge(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/forge", ForgeList);
            MapWorld(app, "/forge/start", call => ForgeStart(call, 0));
            MapWorld(app, "/tutorial/forge", call => ForgeStart(call, TutorialForgeStart));
            MapWorld(app, "/forge/complete", call => ForgeFinish(call, false, 0));
            MapWorld(app, "/forge/fast", call => ForgeFinish(call, true, 0));
            MapWorld(app, "/tutorial/forgefinish", call => ForgeFinish(call, null, TutorialForgeEnd));
            MapWorld(app, "/sword/dismantle", Dismantle);
        }

        /// <summary>
        /// ForgeStatus.SetData: passed through ForgeData.ConvJsonText (which quotes every scalar and
        /// turns {} into an object) into API.Forge, so no list with entries and no empty string; reads
        /// sword (also icons, the list and the dismantle list), forge slots with finished_at, equip,
        /// resource, party, duty and now.
        /// </summary>
        object ForgeList(Call call)
        {
            Player p = call.Player;
            return new
            {
                sword = p.SwordsJson(),
                forge = p.Forges.ToDictionary(f => f.Key.ToString(), f => new
                {
                    slot_no = f.Key, sword_id = f.Value.SwordId, finished_at = f.Value.FinishedAt,
                }),
                equip = p.EquipsJson(),
                resource = p.ResourceJson(),
                party = p.PartiesJson(),
                duty = p.DutyJson(),
            };
        }

        /// <summary>
        /// ForgeMaterial.ForgeStart: slot_no, charcoal, steel, coolant, file (50 to 999 each),
        /// consumable_id (a forge item, or empty), use_assist ("1": done at once with a help item).
        /// The materials and a request bill (CreateSwordScript.CreateStartCheck counts one down; none left is
        /// refused) are taken and a player sword of sword_master is chosen (ForgeChoice); read: now and
        /// finished_at (without the assist), resource, tutorial, and sword_id and serial_id (with it).
        /// </summary>
        object ForgeStart(Call call, uint tutorialBit)
        {
            Player p = call.Player;
            int slot = call.Int("slot_no");
            int[] used = { call.Int("charcoal"), call.Int("steel"), call.Int("coolant"), call.Int("file") };
            bool assist = call.Param("use_assist") == "1";
            string consumable = call.Param("consumable_id");
            int? bill = string.IsNullOrEmpty(consumable) ? null : int.TryParse(consumable, out int id) ? id : throw new Refused(Status.Param);
            if (slot < 1 || slot > p.ForgeSlot || p.Forges.ContainsKey(slot)) throw new Refused(Status.Param);
            if (used.Any(n => n < MaterialMin || n > MaterialMax)) throw new Refused(Status.Param);
            if (p.Charcoal < used[0] || p.Steel < used[1] || p.Coolant < used[2] || p.File < used[3] || p.Bill < 1) throw new Refused(Status.Param);
            if (assist && (p.Items.GetValueOrDefault(HelpItem) < 1 || p.Swords.Count >= p.MaxSword)) throw new Refused(Status.Param);
            if (bill is int item) p.UseItem(item);

            p.Bill--;
            p.Charcoal -= used[0];
            p.Steel -= used[1];
            p.Coolant -= used[2];
            p.File -= used[3];
            p.Tutorial |= (int)tutorialBit;
            string[] row = ForgeChoice(call.Master, used);
            int swordId = int.Parse(row[0]);
            if (assist)
            {
                p.UseItem(HelpItem);
                Sword sword = p.AddSword(call.Master, swordId, call.Now);
                return new { resource = p.ResourceJson(), tutorial = p.Tutorial, sword_id = sword.SwordId, serial_id = sword.SerialId };
            }
            string finishedAt = Json.Time(call.Now + ForgeTimePerRarity * int.Parse(row[8]));
            p.Forges[slot] = new ForgeJob { SwordId = swordId, FinishedAt = finishedAt };
            return new { resource = p.ResourceJson(), tutorial = p.Tutorial, finished_at = finishedAt };
        }

        /// <summary>
        /// The sword_master row of a player sword (id below 10000) in its first form (Symbol 0) that the
        /// materials make: the rows in turn by the materials' sum (sum modulo their count).
        /// </summary>
        static string[] ForgeChoice(MasterData master, int[] used)
        {
            var rows = master.Rows("sword_master").Where(r => int.Parse(r[0]) < 10000 && r[4] == "0").ToList();
            return rows[used.Sum() % rows.Count];
        }

        /// <summary>
        /// ForgeStatus.Complete and HelpBillUse: slot_no. /forge/complete takes a finished slot,
        /// /forge/fast and /tutorial/forgefinish (both of them before the tutorial's end, where the slot
        /// shows no complete button) any slot for a help item, which HelpBillUse counts down. The sword
        /// is the player's; read: sword_id, serial_id, now, tutorial.
        /// </summary>
        object ForgeFinish(Call call, bool? fast, uint tutorialBit)
        {
            Player p = call.Player;
            int slot = call.Int("slot_no");
            if (!p.Forges.TryGetValue(slot, out ForgeJob job) || p.Swords.Count >= p.MaxSword) throw new Refused(Status.Param);
            if (fast == false && DateTime.Parse(job.FinishedAt) > call.Now) throw new Refused(Status.Param);
            if (fast != false) p.UseItem(HelpItem);

            p.Forges.Remove(slot);
            p.Tutorial |= (int)tutorialBit;
            Sword sword = p.AddSword(call.Master, job.SwordId, call.Now);
            return new { sword_id = sword.SwordId, serial_id = sword.SerialId, tutorial = p.Tutorial };
        }

        /// <summary>
        /// ForgeDismantle.DismantleStart: serial_id. A sword in a party, on duty, under repair, protected
        /// or the secretary is refused; the sword is gone and its sword_master Get_* values come back, with
        /// its item; read: resource.
        /// </summary>
        object Dismantle(Call call)
        {
            Player p = call.Player;
            Sword sword = p.SwordOf(call.Int("serial_id"));
            if (p.IsBound(sword)) throw new Refused(Status.Param);

            string[] row = call.Master.SwordRow(sword.SwordId);
            p.Charcoal += int.Parse(row[24]);
            p.Steel += int.Parse(row[25]);
            p.Coolant += int.Parse(row[26]);
            p.File += int.Parse(row[27]);
            if (sword.ItemId is int item) p.Items[item] = p.Items.GetValueOrDefault(item) + 1;
            p.Swords.Remove(sword.SerialId);
            return new { resource = p.ResourceJson() };
        }
    }
}
