using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>A sortie under way: the party, the field (an event's area and field for an event sortie) and where it stands.</summary>
    public sealed class Sortie
    {
        public int PartyNo { get; set; }
        public bool IsEvent { get; set; }
        /// <summary>The episode id, or the event id of an event sortie.</summary>
        public int EpisodeId { get; set; }
        public int FieldId { get; set; }
        public int LayerNum { get; set; }
        /// <summary>The square reached; 0 before the first move.</summary>
        public int SquareId { get; set; }
        public List<int> History { get; set; } = new List<int>();
        /// <summary>The enemies met on this square, until the battle is fought; none elsewhere.</summary>
        public List<Sword> Enemies { get; set; } = new List<Sword>();
        public int EnemyFormationId { get; set; }
    }

    public sealed partial class Player
    {
        public Sortie Sortie { get; set; }
        /// <summary>The newest field the player may enter (the next one opens when its last square is won).</summary>
        public int OpenEpisodeId { get; set; }
        public int OpenFieldId { get; set; }
        /// <summary>The event fields won to their last square, as "event-field".</summary>
        public List<string> ClearedEventFields { get; set; } = new List<string>();
        /// <summary>The battles won on each normal field's last square (its boss), keyed "episode-field".</summary>
        public Dictionary<string, int> BossWins { get; set; } = new Dictionary<string, int>();
        /// <summary>The fields where the strong enemy has been met, as "episode-field", in the order met.</summary>
        public List<string> PowerfulMet { get; set; } = new List<string>();
    }

    sealed partial class Endpoints
    {
        /// <summary>Sword ids from here up are the enemies' (Data/README.md: player swords are below 10000).</summary>
        const int EnemySwordIds = 10000;
        /// <summary>Enemies' serial ids are counted from here, apart from the player's.</summary>
        const int EnemySerialIds = 1000000;
        /// <summary>Square categories of field_square_master / event_square_master: an item, a battle (where the strong enemy appears, Squares.SetSquareColor), the boss.</summary>
        const int SquareItem = 1, SquarePowerful = 2, SquareBoss = 3;
        /// <summary>Tutorial.TUTORIAL_BATTLE.</summary>
        const int TutorialBattle = 4;

        void MapQuest(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/sally", SallyTop);
            MapWorld(app, "/sally/sally", call => StartSortie(call, false, call.Int("episode_id"), call.Int("field_id")));
            MapWorld(app, "/sally/eventsally", call => StartSortie(call, true, call.Int("event_id"), call.Int("event_field_id")));
            MapWorld(app, "/sally/forward", call => Forward(call, false));
            MapWorld(app, "/sally/eventforward", call => Forward(call, true));
            MapWorld(app, "/tutorial/forward", call =>
            {
                if ((call.Player.Tutorial & TutorialBattle) != 0) throw new Refused(Status.DataInvalid);
                return Forward(call, false);
            });
        }

        /// <summary>
        /// QuestTopScriptManager.GetQuestInfo, QuestResultScriptManager.SetRankUpInfo: the newest open
        /// field ("episode"), the events keyed by id with their fields keyed by id (is_finish read with
        /// Convert.ToBoolean), "powerful" (the strong enemy's fields, an object whose values
        /// EpisodeData.Powerful_status searches for "episode_id":E,"field_id":F), the parties (each
        /// slot with its sword_id too, which getAllSwordId and SetRankUpInfo read), swords and equipment.
        /// </summary>
        object SallyTop(Call call)
        {
            Player p = call.Player;
            var parties = p.PartiesJson();
            foreach (Dictionary<string, object> party in parties.Values)
                foreach (var slot in ((Dictionary<string, Dictionary<string, object>>)party["slot"]).Values)
                    slot["sword_id"] = slot["serial_id"] is string serial ? p.SwordOf(int.Parse(serial)).SwordId.ToString() : null;
            return new
            {
                @event = call.Master.Rows("event_master").ToDictionary(e => e[0], e => new
                {
                    event_id = e[0],
                    field = call.Master.Rows("event_field_master").Where(f => f[0] == e[0]).ToDictionary(f => f[1], f => new
                    {
                        field_id = f[1], layer_num = 1, is_finish = p.ClearedEventFields.Contains(e[0] + "-" + f[1]),
                    }),
                }),
                episode = new { episode_id = p.OpenEpisodeId, field_id = p.OpenFieldId },
                powerful = call.Master.Rows("powerful_field").Where(r => PowerfulRow(call, int.Parse(r[0]), int.Parse(r[1])) != null)
                    .Select((r, i) => (r, i)).ToDictionary(x => (x.i + 1).ToString(), x => new { episode_id = int.Parse(x.r[0]), field_id = int.Parse(x.r[1]) }),
                party = parties,
                sword = p.SwordsJson(),
                equip = p.EquipsJson(),
            };
        }

        /// <summary>
        /// QuestTopScriptManager.SendQuestInfo (party_no, field_id, episode_id) and SendEventSally
        /// (event_id, event_field_id, party_no, item_id): read as Quest.Sally (layer_num, history,
        /// scene, info) and info. Refused for an unknown field, one not yet open, or a party that is
        /// away or empty.
        /// </summary>
        object StartSortie(Call call, bool isEvent, int episodeId, int fieldId)
        {
            Player p = call.Player;
            Party party = p.PartyOf(call.Int("party_no"));
            FieldRow(call, isEvent, episodeId, fieldId);
            if (!isEvent && FieldIndex(call, episodeId, fieldId) > FieldIndex(call, p.OpenEpisodeId, p.OpenFieldId))
                throw new Refused(Status.DataInvalid);
            if (party.Status != Party.Waiting || party.SlotSerialIds.All(s => s == null)) throw new Refused(Status.DataInvalid);
            p.Sortie = new Sortie { PartyNo = party.PartyNo, IsEvent = isEvent, EpisodeId = episodeId, FieldId = fieldId, LayerNum = 1 };
            return new { layer_num = p.Sortie.LayerNum, history = p.Sortie.History, scene = StoryScene(call, p.Sortie, SortieScene), info = new object[0] };
        }

        /// <summary>
        /// QuestMapScript.ForwardAPI: the next square of the field's map (its square master rows of
        /// the layer, in order), read as QuestMap.QuestMap: square_id, dice (0: no roll, the map does
        /// not branch), scene, is_finish (the last square), scout (image_id parsed off item squares),
        /// powerful (the strong enemy on a category 2 square of its field: is_appear, is_first the
        /// first time on this field, status the count of its fields met, up to 3), item_effect, reward
        /// (an item square's item, given at once), info (an item square's fox texts). A battle square's
        /// enemies are kept for the battle. Refused with no sortie, with the battle not yet fought,
        /// or for the wrong kind of sortie.
        /// </summary>
        object Forward(Call call, bool isEvent)
        {
            Player p = call.Player;
            Sortie sortie = p.Sortie;
            if (sortie == null || sortie.IsEvent != isEvent || sortie.Enemies.Count > 0) throw new Refused(Status.DataInvalid);
            var squares = Squares(call, sortie);
            string[] square = squares.FirstOrDefault(s => int.Parse(s[3]) > sortie.SquareId) ?? throw new Refused(Status.DataInvalid);
            int category = int.Parse(square[4]);
            bool last = square == squares[squares.Count - 1];
            sortie.SquareId = int.Parse(square[3]);
            sortie.History.Add(sortie.SquareId);
            string field = sortie.EpisodeId + "-" + sortie.FieldId;
            string[] powerful = !isEvent && category == SquarePowerful ? PowerfulRow(call, sortie.EpisodeId, sortie.FieldId) : null;
            bool first = powerful != null && !p.PowerfulMet.Contains(field);
            if (first) p.PowerfulMet.Add(field);
            var reward = new List<object>();
            if (category == SquareItem)
            {
                reward.AddRange(GiveSquareItem(call, square));
                if (last) EndSortie(call, true);
            }
            else
            {
                MakeEnemies(call, sortie, category == SquareBoss, powerful?[3].Split(';'));
            }
            bool scouted = sortie.Enemies.Count > 0 && sortie.Enemies.Sum(e => e.Hide) <= PartySwords(p, sortie.PartyNo).Sum(s => s.Scout);
            return new
            {
                square_id = sortie.SquareId,
                dice = 0,
                scene = StoryScene(call, sortie, SquareScene),
                is_finish = last,
                scout = new
                {
                    formation_id = scouted ? sortie.EnemyFormationId : 0,
                    enemy = scouted ? sortie.Enemies.Select(e => e.SwordId.ToString()).ToArray() : new string[0],
                    image_id = sortie.EpisodeId.ToString(),
                },
                powerful = new { status = powerful == null ? 0 : Math.Min(3, p.PowerfulMet.IndexOf(field) + 1), is_appear = powerful != null, is_first = first },
                item_effect = 0,
                reward,
                info = category == SquareItem ? FoxInfo(call, sortie) : new object[0],
            };
        }

        /// <summary>The columns of sortie_scene (Data/README.md): the first sortie's scene, the story square and its scene, the boss's scene.</summary>
        const int SortieScene = 2, StorySquare = 3, SquareScene = 4, BossScene = 5;

        /// <summary>
        /// The scene list of a normal field's story scene, in this column of its sortie_scene row (a square's only
        /// on its story square): the scene id, noted as seen (Player.AlbumScenes), or none where there is none or
        /// the player has seen it, so each plays once.
        /// </summary>
        static string[] StoryScene(Call call, Sortie sortie, int column)
        {
            Player p = call.Player;
            string[] row = FieldRows(call, "sortie_scene", sortie).FirstOrDefault();
            int scene = row == null || (column == SquareScene && int.Parse(row[StorySquare]) != sortie.SquareId) ? 0 : int.Parse(row[column]);
            if (scene == 0 || p.AlbumScenes.Contains(scene)) return new string[0];
            p.AlbumScenes.Add(scene);
            return new[] { scene.ToString() };
        }

        /// <summary>The field_master (or event_field_master) row; an unknown field is refused.</summary>
        static string[] FieldRow(Call call, bool isEvent, int episodeId, int fieldId)
        {
            return call.Master.Rows(isEvent ? "event_field_master" : "field_master")
                .FirstOrDefault(r => int.Parse(r[0]) == episodeId && int.Parse(r[1]) == fieldId) ?? throw new Refused(Status.Param);
        }

        /// <summary>The field's place in field_master, which lists the fields in the order they open.</summary>
        static int FieldIndex(Call call, int episodeId, int fieldId)
        {
            return call.Master.Rows("field_master").ToList().FindIndex(r => int.Parse(r[0]) == episodeId && int.Parse(r[1]) == fieldId);
        }

        /// <summary>The squares of the sortie's layer in square order.</summary>
        static List<string[]> Squares(Call call, Sortie sortie)
        {
            return call.Master.Rows(sortie.IsEvent ? "event_square_master" : "field_square_master")
                .Where(r => int.Parse(r[0]) == sortie.EpisodeId && int.Parse(r[1]) == sortie.FieldId && int.Parse(r[2]) == sortie.LayerNum)
                .OrderBy(r => int.Parse(r[3])).ToList();
        }

        /// <summary>The swords of a party in slot order.</summary>
        static List<Sword> PartySwords(Player p, int partyNo)
        {
            return p.PartyOf(partyNo).SlotSerialIds.Where(s => s != null).Select(s => p.SwordOf(s.Value)).ToList();
        }

        /// <summary>
        /// No enemy master is sent to the client: the enemies are the enemy swords of sword_master
        /// (ids from 10000), as many as the field's difficulty (one more at the boss), or the sword
        /// ids named, their values the master's grown by the difficulty.
        /// </summary>
        static void MakeEnemies(Call call, Sortie sortie, bool boss, string[] named = null)
        {
            int difficulty = int.Parse(FieldRow(call, sortie.IsEvent, sortie.EpisodeId, sortie.FieldId)[4]);
            var kinds = call.Master.Rows("sword_master").Where(r => int.Parse(r[0]) >= EnemySwordIds).ToList();
            int count = Math.Min(Party.Slots, difficulty + (boss ? 1 : 0));
            int Grown(string value) => int.Parse(value) * (9 + difficulty) / 10;
            var rows = named?.Select(id => call.Master.SwordRow(int.Parse(id))) ?? Enumerable.Range(0, count).Select(i => kinds[(sortie.SquareId + i) % kinds.Count]);
            sortie.Enemies = rows.Select((r, i) => new Sword
            {
                SerialId = EnemySerialIds + i + 1, SwordId = int.Parse(r[0]), Symbol = int.Parse(r[4]), Rarity = int.Parse(r[8]),
                Level = difficulty, Hp = Grown(r[10]), HpMax = Grown(r[10]), Atk = Grown(r[11]), Def = Grown(r[12]),
                Mobile = int.Parse(r[13]), Scout = int.Parse(r[15]), Hide = int.Parse(r[16]),
            }).ToList();
            var formations = call.Master.Rows("formation_master");
            sortie.EnemyFormationId = int.Parse(formations[sortie.SquareId % formations.Count][0]);
        }

        /// <summary>
        /// The rows of one of the stand-in's own tables (sortie_scene, sortie_drop, field_info: Episode_id and Field_id
        /// first) for the sortie's field; none for an event's, which they do not name.
        /// </summary>
        static IEnumerable<string[]> FieldRows(Call call, string table, Sortie sortie)
        {
            return sortie.IsEvent ? Enumerable.Empty<string[]>()
                : call.Master.Rows(table).Where(r => int.Parse(r[0]) == sortie.EpisodeId && int.Parse(r[1]) == sortie.FieldId);
        }

        /// <summary>The powerful_field row of a normal field whose boss the player has beaten its Boss_wins times, or null.</summary>
        static string[] PowerfulRow(Call call, int episodeId, int fieldId)
        {
            return call.Master.Rows("powerful_field").FirstOrDefault(r => int.Parse(r[0]) == episodeId && int.Parse(r[1]) == fieldId
                && call.Player.BossWins.GetValueOrDefault(episodeId + "-" + fieldId) >= int.Parse(r[2]));
        }

        /// <summary>
        /// The fox's info of the normal field's square reached (GetFoxText): its field_info rows' text files in
        /// order, one entry of type 1 (texts); none where no row names it.
        /// </summary>
        static object[] FoxInfo(Call call, Sortie sortie)
        {
            string[] files = FieldRows(call, "field_info", sortie).Where(r => int.Parse(r[2]) == sortie.LayerNum && int.Parse(r[3]) == sortie.SquareId)
                .Select(r => r[4]).ToArray();
            return files.Length == 0 ? new object[0] : new object[] { new { file_name = files, type = "1" } };
        }

        /// <summary>An item square's item (Item_type, Item_id, Giving_amount), given to the player, as the reward list holds it.</summary>
        static IEnumerable<object> GiveSquareItem(Call call, string[] square)
        {
            int type = int.Parse(square[5]), id = int.Parse(square[6]), amount = int.Parse(square[7]);
            if (type == 0 || amount == 0) yield break;
            Give(call, type, id, amount);
            yield return new { bonus = 0, item_id = id.ToString(), item_num = amount.ToString(), item_type = type.ToString() };
        }

        /// <summary>Gives an item of the master's item types: 1 consumable, 2 sword, 3 equipment, 4 koban, 5 a resource (1 bill to 5 file).</summary>
        static void Give(Call call, int type, int id, int amount)
        {
            Player p = call.Player;
            for (int i = 0; i < amount && (type == 2 || type == 3); i++)
            {
                if (type == 2) p.AddSword(call.Master, id, call.Now);
                else p.Equips[p.NextSerialId] = new Equip { SerialId = p.NextSerialId++, EquipId = id, Soldier = EquipSoldier(call, id) };
            }
            if (type == 1) p.Items[id] = p.Items.GetValueOrDefault(id) + amount;
            if (type == 4) p.Money += amount;
            if (type == 5 && id == 1) p.Bill += amount;
            if (type == 5 && id == 2) p.Charcoal += amount;
            if (type == 5 && id == 3) p.Steel += amount;
            if (type == 5 && id == 4) p.Coolant += amount;
            if (type == 5 && id == 5) p.File += amount;
        }

        static int EquipSoldier(Call call, int equipId)
        {
            string[] row = call.Master.Rows("equip_master").FirstOrDefault(r => int.Parse(r[0]) == equipId) ?? throw new Refused(Status.Param);
            return int.Parse(row[11]);
        }

        /// <summary>
        /// Ends the sortie; won to its last square, the field counts as cleared: an event field is
        /// noted, and the newest normal field opens the next one of field_master. Gives the field
        /// opened, or null.
        /// </summary>
        static (int EpisodeId, int FieldId)? EndSortie(Call call, bool cleared)
        {
            Player p = call.Player;
            Sortie sortie = p.Sortie;
            p.Sortie = null;
            if (!cleared) return null;
            if (sortie.IsEvent)
            {
                if (!p.ClearedEventFields.Contains(sortie.EpisodeId + "-" + sortie.FieldId)) p.ClearedEventFields.Add(sortie.EpisodeId + "-" + sortie.FieldId);
                return null;
            }
            if (sortie.EpisodeId != p.OpenEpisodeId || sortie.FieldId != p.OpenFieldId) return null;
            var fields = call.Master.Rows("field_master");
            int next = FieldIndex(call, sortie.EpisodeId, sortie.FieldId) + 1;
            if (next >= fields.Count) return null;
            p.OpenEpisodeId = int.Parse(fields[next][0]);
            p.OpenFieldId = int.Parse(fields[next][1]);
            return (p.OpenEpisodeId, p.OpenFieldId);
        }
    }
}
