using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>
    /// The duty screen (DutyRota) and the home's end of a duty (HomePartyStatus): up to three pairs of
    /// swords (horse, field, bout) work for DutyMinutes; at the end each sword's stat of its slot rises.
    /// </summary>
    sealed partial class Endpoints
    {
        const int DutyMinutes = 30;

        void MapDuty(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/duty", DutyIndex);
            MapWorld(app, "/duty/start", DutyStart);
            MapWorld(app, "/duty/complete", DutyComplete);
            MapWorld(app, "/dummylogin/dutyfinish", DutyFinishNow);
        }

        /// <summary>DutyRota.SetData reads it as DutyJson (every value a string after ForgeData.ConvJsonText).</summary>
        static object DutyIndex(Call call)
        {
            Player p = call.Player;
            return new { duty = p.DutyJson(), sword = p.SwordsJson(), equip = p.EquipsJson(), party = p.PartiesJson() };
        }

        /// <summary>
        /// DutyRota.DutyStart: POST horse_id, field_id, bout_id, each "serialA,serialB" or empty. The
        /// reply's finished_at is the duty's end, type and talk the pair that talks (AdvManager.AdvDutyStart).
        /// </summary>
        object DutyStart(Call call)
        {
            Player p = call.Player;
            int?[][] pairs = { Pair(p, call.Param("horse_id")), Pair(p, call.Param("field_id")), Pair(p, call.Param("bout_id")) };
            var serials = pairs.SelectMany(s => s).OfType<int>().ToList();
            if (p.Duty.FinishedAt != null || serials.Count == 0 || serials.Distinct().Count() != serials.Count)
                throw new Refused(Status.Param);
            p.Duty = new Duty
            {
                Type = Array.FindIndex(pairs, s => s[0] != null) + 1,
                HorseIds = pairs[0], FieldIds = pairs[1], BoutIds = pairs[2],
                FinishedAt = Json.Time(call.Now.AddMinutes(DutyMinutes)),
            };
            return new { finished_at = p.Duty.FinishedAt, type = p.Duty.Type.ToString(), talk = Talk(p) };
        }

        /// <summary>A pair parameter: both serial ids of swords the player holds, or none.</summary>
        static int?[] Pair(Player p, string value)
        {
            if (string.IsNullOrEmpty(value)) return new int?[2];
            int[] serials = value.Split(',').Select(s => int.TryParse(s, out int serial) ? serial : 0).ToArray();
            if (serials.Length != 2 || serials.Any(s => !p.Swords.ContainsKey(s))) throw new Refused(Status.Param);
            return new int?[] { serials[0], serials[1] };
        }

        /// <summary>The talk of the duty's first pair; conversation 0: the client builds it from the swords.</summary>
        static Dictionary<string, object> Talk(Player p)
        {
            int?[] pair = new[] { p.Duty.HorseIds, p.Duty.FieldIds, p.Duty.BoutIds }[p.Duty.Type - 1];
            var talk = new Dictionary<string, object> { ["conversation_id"] = "0" };
            for (int i = 0; i < 2; i++)
                talk[(i + 1).ToString()] = new Dictionary<string, object> { ["sword_id"] = p.SwordOf(pair[i].Value).SwordId.ToString() };
            return talk;
        }

        /// <summary>
        /// HomePartyStatus.DutyEnd: POST, once finished_at has passed. Each slot's sword gains 1 in the
        /// stat of its slot, up_type 1 to 6 (horse: atk, def; field: mobile, back; bout: scout, hide),
        /// as DutyStatusUpPanelManager shows it; the duty ends.
        /// </summary>
        object DutyComplete(Call call)
        {
            Player p = call.Player;
            if (p.Duty.FinishedAt == null || DateTime.Parse(p.Duty.FinishedAt) > call.Now) throw new Refused(Status.Param);
            int?[] slots = p.Duty.HorseIds.Concat(p.Duty.FieldIds).Concat(p.Duty.BoutIds).ToArray();
            var param = new Dictionary<string, object>();
            for (int slot = 0; slot < slots.Length; slot++)
            {
                if (slots[slot] is not int serial) continue;
                Sword sword = p.SwordOf(serial);
                int upType = slot + 1;
                switch (upType)
                {
                    case 1: sword.AtkUp++; break;
                    case 2: sword.DefUp++; break;
                    case 3: sword.MobileUp++; break;
                    case 4: sword.BackUp++; break;
                    case 5: sword.ScoutUp++; break;
                    case 6: sword.HideUp++; break;
                }
                param[serial.ToString()] = new { up_type = upType.ToString(), up_value = "1", is_max = false };
            }
            var reply = new Dictionary<string, object>
            {
                ["type"] = p.Duty.Type.ToString(), ["talk"] = Talk(p), ["param"] = param,
                ["horse_id1"] = slots[0]?.ToString(), ["horse_id2"] = slots[1]?.ToString(),
                ["field_id1"] = slots[2]?.ToString(), ["field_id2"] = slots[3]?.ToString(),
                ["bout_id1"] = slots[4]?.ToString(), ["bout_id2"] = slots[5]?.ToString(),
            };
            p.Duty = new Duty();
            reply["sword"] = p.SwordsJson();
            return reply;
        }

        /// <summary>The debug shortcut (DebugPanel, SceneManager, UIViewManager): the duty under way finishes now.</summary>
        object DutyFinishNow(Call call)
        {
            if (call.Player.Duty.FinishedAt != null) call.Player.Duty.FinishedAt = Json.Time(call.Now);
            return new { };
        }
    }
}
