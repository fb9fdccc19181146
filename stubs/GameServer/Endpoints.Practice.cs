using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>The practice opponent last scouted: the battle of /battle/practicebattle is fought against it.</summary>
    public sealed class PracticeScout
    {
        public int EnemyId { get; set; }
        public int PartyNo { get; set; }
        public int FormationId { get; set; }
    }

    public sealed partial class Player
    {
        public PracticeScout PracticeScout { get; set; }
        /// <summary>The rank of the practice fought against each opponent (user id); an opponent fought is not offered to a pick again.</summary>
        public Dictionary<int, int> PracticeRanks { get; set; } = new Dictionary<int, int>();

        /// <summary>The sword leading party 1 (slot 1), or null: a player without one offers no practice.</summary>
        public Sword PracticeLeader()
        {
            Party party = Parties.FirstOrDefault(p => p.PartyNo == 1);
            return party?.SlotSerialIds[0] is int serial && Swords.TryGetValue(serial, out Sword sword) ? sword : null;
        }
    }

    /// <summary>
    /// Practice against other players of the same world: the opponents are the world's other players
    /// whose party 1 has a leader, and where there are fewer than PracticeOpponents, the player itself
    /// (its own party 1) fills the remaining places. The values are sent as strings: the client reads
    /// them through LitJson into API.Practice's classes, whose fields are all strings.
    /// </summary>
    sealed partial class Endpoints
    {
        /// <summary>The opponents offered at once (PracticeSelect.mSelectOpp).</summary>
        const int PracticeOpponents = 5;

        void MapPractice(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/practice", PracticeList);
            MapWorld(app, "/practice/offer", PracticeOffer);
            MapWorld(app, "/battle/practicescout", PracticeScoutEnemy);
        }

        List<Player> PracticeOpponentsOf(Player player)
        {
            var others = store.PlayersOf(player.WorldId).Where(p => p != player && p.PracticeLeader() != null).Take(PracticeOpponents).ToList();
            if (player.PracticeLeader() != null)
                while (others.Count < PracticeOpponents) others.Add(player);
            return others;
        }

        /// <summary>The opponent of this user id among those offered, or the request is refused.</summary>
        Player PracticeOpponent(Call call, string parameter)
        {
            int enemyId = call.Int(parameter);
            return PracticeOpponentsOf(call.Player).FirstOrDefault(p => p.UserId == enemyId) ?? throw new Refused(Status.Param);
        }

        /// <summary>
        /// PracticeSelect.SetData: POST data="{}". Read: summary "1".."5" (enemy_id, rank: that of the practice
        /// fought against it, "0" for one not yet fought; name, introduction: its own profile comment, level,
        /// sword_id of its leader), and the player's own sword, party
        /// ("1".."4", slot "1".."6") and equip.
        /// </summary>
        object PracticeList(Call call)
        {
            Player p = call.Player;
            var opponents = PracticeOpponentsOf(p);
            return new Dictionary<string, object>
            {
                ["status"] = Status.Ok.ToString(),
                ["summary"] = Enumerable.Range(1, opponents.Count).ToDictionary(n => n.ToString(), n => (object)new Dictionary<string, object>
                {
                    ["user_id"] = p.UserId.ToString(), ["num"] = n.ToString(), ["enemy_id"] = opponents[n - 1].UserId.ToString(),
                    ["rank"] = p.PracticeRanks.GetValueOrDefault(opponents[n - 1].UserId).ToString(), ["created_at"] = Json.Time(call.Now),
                    ["name"] = opponents[n - 1].Name, ["introduction"] = opponents[n - 1].Introduction ?? "",
                    ["level"] = opponents[n - 1].Level.ToString(), ["sword_id"] = opponents[n - 1].PracticeLeader().SwordId.ToString(),
                }),
                ["sword"] = p.SwordsJson(),
                ["party"] = p.PartiesJson(),
                ["equip"] = p.EquipsJson(),
            };
        }

        /// <summary>
        /// PracticeSelect.Apply: POST enemy_id. Read: enemy_party "1" (its slots), enemy_sword (the swords in
        /// it) and enemy_equip (their equipment), with the player's own sword.
        /// </summary>
        object PracticeOffer(Call call)
        {
            Player enemy = PracticeOpponent(call, "enemy_id");
            Party party = enemy.PartyOf(1);
            var swords = party.SlotSerialIds.OfType<int>().Select(enemy.SwordOf).ToList();
            var equips = swords.SelectMany(s => s.EquipSerialIds.Append(s.HorseSerialId)).OfType<int>()
                .Where(enemy.Equips.ContainsKey).Select(serial => enemy.Equips[serial]);
            return new Dictionary<string, object>
            {
                ["status"] = Status.Ok.ToString(),
                ["sword"] = call.Player.SwordsJson(),
                ["enemy_sword"] = swords.ToDictionary(s => s.SerialId.ToString(), s => (object)s.ToJson()),
                ["enemy_party"] = new Dictionary<string, object> { ["1"] = party.ToJson() },
                ["enemy_equip"] = equips.ToDictionary(e => e.SerialId.ToString(), e => (object)e.ToJson()),
            };
        }

        /// <summary>
        /// PracticeBattleBefore.SetData: POST party_no, target_id. The opponent takes a formation of
        /// formation_master at random, kept for the battle; the reply's formation_id (int.Parse of its text)
        /// shows it where the party's scouting reaches the opponent's hiding (the sums of its swords' scout
        /// and of the opponent party's hide), else "0" (not scouted).
        /// </summary>
        object PracticeScoutEnemy(Call call)
        {
            Player p = call.Player;
            int partyNo = call.Int("party_no");
            Party party = p.PartyOf(partyNo);
            if (party.Status != Party.Waiting || party.SlotSerialIds[0] == null) throw new Refused(Status.Param);
            Player enemy = PracticeOpponent(call, "target_id");
            int scout = party.SlotSerialIds.OfType<int>().Sum(serial => p.SwordOf(serial).Scout);
            int hide = enemy.PartyOf(1).SlotSerialIds.OfType<int>().Sum(serial => enemy.SwordOf(serial).Hide);
            var formations = call.Master.Rows("formation_master");
            int formationId = int.Parse(formations[Random.Shared.Next(formations.Count)][0]);
            p.PracticeScout = new PracticeScout { EnemyId = enemy.UserId, PartyNo = partyNo, FormationId = formationId };
            return new { formation_id = scout >= hide ? formationId : 0 };
        }
    }
}
