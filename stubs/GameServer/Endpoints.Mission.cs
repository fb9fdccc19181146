using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    public sealed partial class Player
    {
        /// <summary>Mission id to the day (yyyy-MM-dd) its reward was claimed.</summary>
        public Dictionary<int, string> MissionClaims { get; set; } = new Dictionary<int, string>();
    }

    /// <summary>
    /// The missions (MissionManager). A mission's progress is read from the player's state by its
    /// mission_type: 1 the player's level, 2 the swords held; it is achieved at mission_condition_master's
    /// amount. A claim holds for good, for a daily mission (category 2) that day, a monthly one
    /// (category 4) that month.
    /// </summary>
    sealed partial class Endpoints
    {
        /// <summary>The status the client sorts by: 1 under way, 2 reward to claim, 3 claimed.</summary>
        const int MissionUnderWay = 1, MissionAchieved = 2, MissionClaimed = 3;

        /// <summary>ItemImageMaster's item type of resources; item ids 1 to 5 are bill, charcoal, steel, coolant, file.</summary>
        const int ResourceItemType = 5;

        /// <summary>The item type of a reward that opens the next party (MissionRewardPanelManager.getRewardData).</summary>
        const int PartyItemType = 100;

        void MapMission(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/mission/index", MissionIndex);
            MapWorld(app, "/mission/reward", MissionReward);
        }

        static int MissionValue(Player p, int missionType)
        {
            return missionType switch { 1 => p.Level, 2 => p.Swords.Count, _ => 0 };
        }

        static bool Claimed(Player p, string[] mission, DateTime now)
        {
            if (!p.MissionClaims.TryGetValue(int.Parse(mission[0]), out string day)) return false;
            string period = mission[1] == "2" ? "yyyy-MM-dd" : mission[1] == "4" ? "yyyy-MM" : null;
            return period == null || day.StartsWith(now.ToString(period));
        }

        int MissionStatus(Call call, string[] mission)
        {
            if (Claimed(call.Player, mission, call.Now)) return MissionClaimed;
            int amount = int.Parse(call.Master.Rows("mission_condition_master").First(r => r[0] == mission[0])[1]);
            return MissionValue(call.Player, int.Parse(mission[2])) >= amount ? MissionAchieved : MissionUnderWay;
        }

        /// <summary>
        /// MissionManager.ServerRequest: data="{}". Read: mission, an object of any keys whose entries
        /// have mission_id, status, value (JsonUtil.toInt); the masters it leaves out show as under way.
        /// </summary>
        object MissionIndex(Call call)
        {
            return new
            {
                mission = call.Master.Rows("mission_master").ToDictionary(m => m[0], m => new
                {
                    mission_id = int.Parse(m[0]),
                    status = MissionStatus(call, m),
                    value = MissionValue(call.Player, int.Parse(m[2])),
                }),
            };
        }

        /// <summary>
        /// MissionManager.DataSend: form mission_id. The mission_reward_master resources are added to
        /// the player, and its Drop_item items: type 100 opens the next party. Read by
        /// MissionRewardPanelManager.getRewardData: max_party (set on the player where an item of type
        /// 100 came), resource (the totals, set on the player), item (item_type, item_id, item_num;
        /// type 5 a resource). A mission not achieved or already claimed is refused.
        /// </summary>
        object MissionReward(Call call)
        {
            Player p = call.Player;
            int missionId = call.Int("mission_id");
            string[] mission = call.Master.Rows("mission_master").FirstOrDefault(m => int.Parse(m[0]) == missionId);
            if (mission == null || MissionStatus(call, mission) != MissionAchieved)
                throw new Refused(Status.Param);
            // Columns: Mission_id, Bill, Charcoal, Steel, Coolant, File, Drop_item (a JSON list, its commas split too).
            string[] row = call.Master.Rows("mission_reward_master").First(r => r[0] == mission[0]);
            int[] reward = row.Skip(1).Take(5).Select(int.Parse).ToArray();
            var drops = JsonSerializer.Deserialize<List<Dictionary<string, int>>>(string.Join(",", row.Skip(6)));
            foreach (var drop in drops)
                if (drop["item_type"] != PartyItemType) Give(p, drop["item_type"], drop["item_id"], drop["item_num"]);
                else if (p.MaxParty < p.Parties.Count) p.PartyOf(++p.MaxParty).Status = Party.Waiting;
            p.Bill += reward[0];
            p.Charcoal += reward[1];
            p.Steel += reward[2];
            p.Coolant += reward[3];
            p.File += reward[4];
            p.MissionClaims[missionId] = call.Now.ToString("yyyy-MM-dd");
            return new
            {
                max_party = p.MaxParty,
                resource = p.ResourceJson(),
                item = Enumerable.Range(0, 5).Where(i => reward[i] > 0).Select(i => new Dictionary<string, int>
                    { ["item_type"] = ResourceItemType, ["item_id"] = i + 1, ["item_num"] = reward[i] }).Concat(drops).ToArray(),
            };
        }
    }
}
