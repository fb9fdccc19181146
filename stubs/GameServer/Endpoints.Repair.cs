using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>A repair slot under way: the sword in it and when it is mended.</summary>
    public sealed class RepairJob
    {
        public int SerialId { get; set; }
        public string FinishedAt { get; set; }
    }

    public sealed partial class Player
    {
        /// <summary>The repair slots under way, keyed by slot number (1 to RepairSlot).</summary>
        public Dictionary<int, RepairJob> Repairs { get; set; } = new Dictionary<int, RepairJob>();
    }

    /// <summary>
    /// The repair screen (Repair/RepairManager.cs, RepairSelectManager.cs, RepairSlotManager.cs): a
    /// wounded sword goes into a slot for a time, paid for in materials, or is mended at once with a
    /// help item.
    /// </summary>
    sealed partial class Endpoints
    {
        /// <summary>Sword status while it is in a repair slot, as RepairSelectManager.SendRepairAPI sets it.</summary>
        const int Repairing = 1;
        /// <summary>Party status of an expedition (PARTY_STATUS.expedition): its swords are not repaired.</summary>
        const int Expedition = 2;
        const uint TutorialRepairStart = 8, TutorialRepairEnd = 16;

        void MapRepair(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/repair", RepairList);
            MapWorld(app, "/repair/repair", call => RepairStart(call, 0));
            MapWorld(app, "/tutorial/repair", call => RepairStart(call, TutorialRepairStart));
            MapWorld(app, "/repair/complete", call => RepairFinish(call, false, 0));
            MapWorld(app, "/repair/fast", call => RepairFinish(call, true, 0));
            MapWorld(app, "/tutorial/repairfinish", call => RepairFinish(call, null, TutorialRepairEnd));
        }

        static Dictionary<string, object> RepairsJson(Player p)
        {
            return p.Repairs.ToDictionary(r => r.Key.ToString(), r => (object)new
            {
                slot_no = r.Key.ToString(), sword_serial_id = r.Value.SerialId.ToString(), finished_at = r.Value.FinishedAt,
            });
        }

        /// <summary>
        /// RepairManager.GetRepairInfo: status read with an (int) cast; resource, sword (SwordInfo's
        /// fields), party 1 to 4 with status and slots, repair keyed by slot (sword_serial_id,
        /// finished_at), campaign (read as a bool: no repair campaign), now, t.
        /// </summary>
        object RepairList(Call call)
        {
            Player p = call.Player;
            return new
            {
                resource = p.ResourceJson(),
                sword = p.SwordsJson(),
                party = p.PartiesJson(),
                repair = RepairsJson(p),
                campaign = false,
            };
        }

        /// <summary>
        /// RepairSelectManager.SendRepairAPI: serial_id, slot_no, use_assist. A sword already under
        /// repair, at full hp or away on an expedition, a busy slot, or too few materials is refused.
        /// The materials (missing hp times sword_master's Care_*) are taken; with the assist a help
        /// item mends it at once, otherwise the slot finishes after SwordStatus.getRepairTimeInt's
        /// time. Read: status, now, t, tutorial, repair[slot_no].finished_at.
        /// </summary>
        object RepairStart(Call call, uint tutorialBit)
        {
            Player p = call.Player;
            Sword sword = p.SwordOf(call.Int("serial_id"));
            int slot = call.Int("slot_no");
            bool assist = call.Param("use_assist") == "1";
            bool away = p.Parties.Any(party => party.Status == Expedition && party.SlotSerialIds.Contains(sword.SerialId));
            if (sword.Status != 0 || p.Repairs.Values.Any(r => r.SerialId == sword.SerialId) || away) throw new Refused(Status.Param);
            if (slot < 1 || slot > p.RepairSlot || p.Repairs.ContainsKey(slot) || sword.Hp >= sword.HpMax) throw new Refused(Status.Param);
            string[] row = call.Master.SwordRow(sword.SwordId);
            int missing = sword.HpMax - sword.Hp;
            int[] cost = new[] { 28, 29, 30, 31 }.Select(column => missing * int.Parse(row[column])).ToArray();
            if (p.Charcoal < cost[0] || p.Steel < cost[1] || p.Coolant < cost[2] || p.File < cost[3]) throw new Refused(Status.Param);
            if (assist) p.UseItem(HelpItem);

            p.Charcoal -= cost[0];
            p.Steel -= cost[1];
            p.Coolant -= cost[2];
            p.File -= cost[3];
            p.Tutorial |= (int)tutorialBit;
            if (assist)
                Mend(sword);
            else
            {
                sword.Status = Repairing;
                p.Repairs[slot] = new RepairJob
                {
                    SerialId = sword.SerialId, FinishedAt = Json.Time(call.Now.AddSeconds(RepairSeconds(sword, row))),
                };
            }
            return new { repair = RepairsJson(p), resource = p.ResourceJson(), tutorial = p.Tutorial };
        }

        /// <summary>
        /// RepairSlotManager.CompleteRepair: slot_no. /repair/complete takes a slot whose time is up;
        /// /repair/fast and /tutorial/repairfinish (the only way before the tutorial's end) any busy slot
        /// for a help item, which RepairSlotManager counts down on both. The sword's hp is restored.
        /// Read: status, tutorial.
        /// </summary>
        object RepairFinish(Call call, bool? fast, uint tutorialBit)
        {
            Player p = call.Player;
            int slot = call.Int("slot_no");
            if (!p.Repairs.TryGetValue(slot, out RepairJob job)) throw new Refused(Status.Param);
            if (fast == false && DateTime.Parse(job.FinishedAt) > call.Now) throw new Refused(Status.Param);
            if (fast != false) p.UseItem(HelpItem);

            p.Repairs.Remove(slot);
            p.Tutorial |= (int)tutorialBit;
            Mend(p.SwordOf(job.SerialId));
            return new { tutorial = p.Tutorial };
        }

        /// <summary>Full hp, fatigue at least 49 and free again, as RepairSlotManager.finishRepair shows it.</summary>
        static void Mend(Sword sword)
        {
            sword.Hp = sword.HpMax;
            sword.Fatigue = Math.Max(sword.Fatigue, 49);
            sword.Status = 0;
        }

        /// <summary>
        /// The repair time in seconds, by SwordStatus.getRepairTimeInt's rule that the client shows: a
        /// time per level from the level's band, times the sword kind's factor (sword_master realType),
        /// times the missing hp, plus 30.
        /// </summary>
        static int RepairSeconds(Sword sword, string[] row)
        {
            int missing = sword.HpMax - sword.Hp;
            if (missing == 0) return 0;
            int[] bands = { 93, 75, 60, 47, 36, 27, 20, 15, 12 };
            int band = Array.FindIndex(bands, b => sword.Level >= b);
            double levelTime = band < 0 ? 0 : 140 - 10 * band;
            int hpTime = band < 0 ? 10 : 5;
            double factor = int.Parse(row[7]) switch
            {
                1 => 1, 4 => 1.5, 5 => 2, 9 => 2.5, 10 => 3, 2 => 4, 3 => 6, 6 => 4, _ => 0,
            };
            return (int)Math.Floor((levelTime + sword.Level * hpTime) * factor * missing + 30);
        }
    }
}
