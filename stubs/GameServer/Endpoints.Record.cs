using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    public sealed partial class Player
    {
        /// <summary>The profile comment (/user/edit), null until one is set.</summary>
        public string Introduction { get; set; }
        /// <summary>
        /// The battle, practice and expedition counts the record screen shows, each added where it ends: a quest
        /// battle and a practice, won where every enemy is down (Endpoints.Battle.cs); an expedition completed, a
        /// success, or called back (Endpoints.Expedition.cs).
        /// </summary>
        public int Battle { get; set; }
        public int BattleWin { get; set; }
        public int Practice { get; set; }
        public int PracticeWin { get; set; }
        public int Conquest { get; set; }
        public int ConquestSuccess { get; set; }
    }

    /// <summary>The record screen (RecordManager) and its profile comment (RecordMessage).</summary>
    sealed partial class Endpoints
    {
        /// <summary>The most forge and repair slots a player can open.</summary>
        const int MaxForgeSlot = 4, MaxRepairSlot = 4;

        /// <summary>Equipment ids above this are horses (EquipMasterTable.getHorse).</summary>
        const int HorseIdBase = 10000;

        void MapRecord(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/user/profile", Profile);
            MapWorld(app, "/user/edit", EditProfile);
        }

        /// <summary>
        /// RecordManager.ServerReqest: data="{}". The reply is mapped onto API.Record (ints where it
        /// has ints; created_at and now parsed with DateTime.Parse), the comment under introduction_id
        /// (RecordMessage.getIntroduction; null shows the field's placeholder). The "complete" counts
        /// are what the player holds or has collected; the screen sets them against the master's totals.
        /// </summary>
        object Profile(Call call)
        {
            Player p = call.Player;
            var levels = call.Master.Rows("level_master");
            int[] collected = p.CollectedSwords(call.Master).ToArray();
            int OfType(int type) => collected.Count(id => int.Parse(call.Master.SwordRow(id)[6]) == type);
            string[] next = levels.FirstOrDefault(r => int.Parse(r[0]) == p.Level + 1) ?? levels.First(r => int.Parse(r[0]) == p.Level);
            return new
            {
                world = Store.Worlds.First(w => w.Id == p.WorldId).Name,
                created_at = p.CreatedAt,
                level = p.Level,
                exp = p.Exp,
                next_exp = int.Parse(next[1]),
                introduction_id = p.Introduction,
                forge_slot = p.ForgeSlot,
                repair_slot = p.RepairSlot,
                party_num = p.Parties.Count(party => party.Status != Party.Closed),
                sword_num = p.Swords.Count,
                max_forge = MaxForgeSlot,
                max_repair = MaxRepairSlot,
                max_party = p.Parties.Count,
                max_sword = p.MaxSword,
                equip_max = p.MaxEquip,
                complete = new Dictionary<string, int>
                {
                    ["sword"] = collected.Length, ["dagger"] = OfType(1), ["short"] = OfType(2), ["normal"] = OfType(3),
                    ["long"] = OfType(4), ["large"] = OfType(5), ["spear"] = OfType(6), ["partisan"] = OfType(7),
                    ["equip"] = p.Equips.Values.Count(e => e.EquipId <= HorseIdBase),
                    ["horse"] = p.Equips.Values.Where(e => e.EquipId > HorseIdBase).Select(e => e.EquipId).Distinct().Count(),
                    ["scene"] = p.AlbumScenes.Count,
                    ["furniture"] = p.Furniture.Count,
                },
                summary = new
                {
                    battle = p.Battle, battle_win = p.BattleWin, practice = p.Practice, practice_win = p.PracticeWin,
                    conquest = p.Conquest, conquest_success = p.ConquestSuccess,
                },
            };
        }

        /// <summary>
        /// RecordMessage.TextApi sends data="{}" first (nothing to keep), then TextRegisterApi the form
        /// field introduction_id: the comment is kept. Read: (bool) is_ngword; the stand-in keeps no
        /// list of banned words (the client checks its own), so it is false.
        /// </summary>
        object EditProfile(Call call)
        {
            string introduction = call.Param("introduction_id");
            if (introduction != null)
                call.Player.Introduction = introduction;
            return new { is_ngword = false };
        }
    }
}
