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

        /// <summary>The letters read of each sword sent on training, by serial id: read in order, so their count.</summary>
        public Dictionary<int, int> LettersRead { get; set; } = new Dictionary<int, int>();
    }

    /// <summary>
    /// Leaving for training (LeaveSword/LeaveSwordContentsManager.cs): a sword whose trained form
    /// (sword_master's row of the same Base_id with Symbol 2, SwordMasterTable.IsKiwame) exists may
    /// leave, for one each of consumables 18, 19 and 20 (CompositionScript.isLeaveItemCheck); it comes
    /// back in that form (/home/back, Endpoints.Composition.cs). While away it writes a letter a day
    /// (HomePartyStatus: "one each day until the training is done"), letters 1 to 3 on its first three days.
    /// </summary>
    sealed partial class Endpoints
    {
        /// <summary>Sword status while away on training: CompositionScript shows its return button.</summary>
        const int OnTraining = 2;
        const int Kiwame = 2;
        static readonly int[] TrainingItems = { 18, 19, 20 };
        static readonly TimeSpan TrainingTime = TimeSpan.FromDays(4);
        const int TrainingLetters = 3;

        void MapLeaveSword(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/home/leave", Leave);
            MapWorld(app, "/home/readletter", ReadLetter);
        }

        static bool Due(string finishedAt, DateTime now) => DateTime.Parse(finishedAt) <= now;

        /// <summary>The letters arrived by now of a training due at finishedAt: one a day from the day after it left.</summary>
        static int LettersArrived(string finishedAt, DateTime now)
        {
            return Math.Clamp((int)(now - (DateTime.Parse(finishedAt) - TrainingTime)).TotalDays, 0, TrainingLetters);
        }

        /// <summary>
        /// The "evolution" block that ConfUltimateEvolutionManager.SetInfo reads from /login/start:
        /// letter, the letters arrived and not read (serial_id, sword_id, letter_id; it takes
        /// the first), back, the swords away (serial_id, finished_at; it takes the first, and the home
        /// brings it back once due). No "leave" (a sword's note asking to go): nothing here writes one.
        /// </summary>
        static object Evolution(Player p, DateTime now)
        {
            return new
            {
                letter = p.Training.SelectMany(t => Enumerable.Range(p.LettersRead.GetValueOrDefault(t.Key) + 1,
                        Math.Max(0, LettersArrived(t.Value, now) - p.LettersRead.GetValueOrDefault(t.Key)))
                    .Select(id => new { serial_id = t.Key, sword_id = p.Swords[t.Key].SwordId, letter_id = id })).ToList(),
                back = p.Training.Select(t => new { serial_id = t.Key, finished_at = t.Value }).ToList(),
            };
        }

        /// <summary>/login/start's "leave" for DebugBoot and DebugManager (PlayerData.setLeave): the serial ids of the swords away, not yet due.</summary>
        static List<int> TrainingAway(Player p, DateTime now) => p.Training.Where(t => !Due(t.Value, now)).Select(t => t.Key).ToList();

        /// <summary>/login/start's "back" (PlayerData.setBack): the swords due back, sword_id and after_id (their trained form).</summary>
        static List<object> TrainingDue(MasterData master, Player p, DateTime now)
        {
            return p.Training.Where(t => Due(t.Value, now)).Select(t => p.Swords[t.Key])
                .Select(s => (object)new { sword_id = s.SwordId, after_id = int.Parse(TrainedForm(master, s)[0]) }).ToList();
        }

        /// <summary>The sword_master row of the sword's trained form, or null where it has none or is one.</summary>
        static string[] TrainedForm(MasterData master, Sword sword)
        {
            string[] row = master.SwordRow(sword.SwordId);
            return int.Parse(row[4]) == Kiwame ? null
                : master.Rows("sword_master").FirstOrDefault(r => r[1] == row[1] && int.Parse(r[4]) == Kiwame);
        }

        /// <summary>The "item" object that PlayerData.UpdateItemNum reads: keyed by id, with num.</summary>
        /// <summary>
        /// LeaveSwordContentsManager.sendLeaveRequest: serial_id, is_leave ("1" leaves, "0" stays). A
        /// sword without a trained form, not free, or while another is away is refused; leaving takes
        /// the training items. Read: item; no evolution, as the client adds the sword sent to its list itself.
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
            return new { item = p.ItemsJson() };
        }

        /// <summary>
        /// HomePartyStatus.sendLetterViewComplete: serial_id, letter_id, the letter shown. One of a sword
        /// not away or not arrived is refused; it and those before it are read. Nothing of the reply is read.
        /// </summary>
        object ReadLetter(Call call)
        {
            Player p = call.Player;
            int serial = call.Int("serial_id"), letter = call.Int("letter_id");
            if (!p.Training.TryGetValue(serial, out string finishedAt) || letter < 1 || letter > LettersArrived(finishedAt, call.Now))
                throw new Refused(Status.Param);
            p.LettersRead[serial] = Math.Max(letter, p.LettersRead.GetValueOrDefault(serial));
            return new { };
        }
    }
}
