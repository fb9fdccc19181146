using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    public sealed partial class Player
    {
        /// <summary>The swords away on training, by serial id, with the time they are due back.</summary>
        public Dictionary<int, string> Training { get; set; } = new Dictionary<int, string>();
    }

    /// <summary>
    /// Leaving for training (LeaveSword/LeaveSwordContentsManager.cs): a sword whose trained form
    /// (sword_master's row of the same Base_id with Symbol 2, SwordMasterTable.IsKiwame) exists may
    /// leave, for one each of consumables 18, 19 and 20 (CompositionScript.isLeaveItemCheck); it comes
    /// back in that form (/home/back, Endpoints.Composition.cs).
    /// </summary>
    sealed partial class Endpoints
    {
        /// <summary>Sword status while away on training: CompositionScript shows its return button.</summary>
        const int OnTraining = 2;
        const int Kiwame = 2;
        static readonly int[] TrainingItems = { 18, 19, 20 };
        static readonly TimeSpan TrainingTime = TimeSpan.FromDays(4);

        void MapLeaveSword(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/home/leave", Leave);
        }

        /// <summary>The sword_master row of the sword's trained form, or null where it has none or is one.</summary>
        static string[] TrainedForm(MasterData master, Sword sword)
        {
            string[] row = master.SwordRow(sword.SwordId);
            return int.Parse(row[4]) == Kiwame ? null
                : master.Rows("sword_master").FirstOrDefault(r => r[1] == row[1] && int.Parse(r[4]) == Kiwame);
        }

        /// <summary>The "item" object that PlayerData.UpdateItemNum reads: keyed by id, with num.</summary>
        static Dictionary<string, object> ItemCounts(Player p)
        {
            return p.Items.ToDictionary(i => i.Key.ToString(), i => (object)new { consumable_id = i.Key, num = i.Value });
        }

        /// <summary>
        /// LeaveSwordContentsManager.sendLeaveRequest: serial_id, is_leave ("1" leaves, "0" stays). A
        /// sword without a trained form, not free, or while another is away is refused; leaving takes
        /// the training items. Read: item (and evolution, where present).
        /// </summary>
        object Leave(Call call)
        {
            Player p = call.Player;
            Sword sword = p.SwordOf(call.Int("serial_id"));
            if (TrainedForm(call.Master, sword) == null || sword.Status != 0 || p.Training.Count > 0) throw new Refused(Status.Param);
            if (call.Param("is_leave") == "1")
            {
                if (TrainingItems.Any(item => p.Items.GetValueOrDefault(item) < 1)) throw new Refused(Status.Param);
                foreach (int item in TrainingItems) p.UseItem(item);
                sword.Status = OnTraining;
                p.Training[sword.SerialId] = Json.Time(call.Now + TrainingTime);
            }
            return new { item = ItemCounts(p) };
        }
    }
}
