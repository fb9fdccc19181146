using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    sealed partial class Endpoints
    {
        /// <summary>BattleScript.InitBattle's key: AES-128-CBC, zero padding, hex "iv" and "data".</summary>
        const string BattleKey = "AES_KEY_16_BYTES";
        const int Rounds = 3;

        void MapBattle(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/battle/battle", call => QuestBattle(call));
            MapWorld(app, "/tutorial/battle", call =>
            {
                if ((call.Player.Tutorial & TutorialBattle) != 0) throw new Refused(Status.DataInvalid);
                return QuestBattle(call, TutorialBattle);
            });
            MapWorld(app, "/battle/practicebattle", PracticeBattle);
        }

        /// <summary>
        /// BattleScript.InitBattle: POST formation_id. The battle against the enemies of the square
        /// reached, counted (won or not) on the player; the swords' hp, charms and exp, the player's exp
        /// and the drops (the square's item and the sword sortie_drop names, on a win) are kept, and the last
        /// square or a party all down ends the sortie. A win on a normal field's last square beats its boss
        /// once more: the win that makes it the strong enemy's field (powerful_field) has finish's is_powerful,
        /// and the first gives the field's boss scene (sortie_scene), which the client plays at home. The
        /// record's info is the square's fox texts. Refused with no enemies met or an unknown formation.
        /// tutorialBit is set before the record is made.
        /// </summary>
        object QuestBattle(Call call, int tutorialBit = 0)
        {
            Player p = call.Player;
            Sortie sortie = p.Sortie;
            if (sortie == null || sortie.Enemies.Count == 0) throw new Refused(Status.DataInvalid);
            int formationId = FormationOf(call);
            var squares = Squares(call, sortie);
            string[] square = squares.First(s => int.Parse(s[3]) == sortie.SquareId);
            var swords = PartySwords(p, sortie.PartyNo);
            if (swords.Count == 0) throw new Refused(Status.DataInvalid);
            var battle = new Battle(swords, sortie.Enemies, charms: true);
            bool last = square == squares[squares.Count - 1], bossBeaten = battle.Won && last;
            p.Battle++;
            if (battle.Won) p.BattleWin++;
            var reward = new List<object>();
            if (battle.Won) reward.AddRange(GiveSquareItem(call, square));
            var drop = battle.Won ? DropSword(call, sortie) : default;
            string[] scene = bossBeaten ? StoryScene(call, sortie, BossScene) : new string[0];
            var result = Result(call, battle, p.PartyOf(sortie.PartyNo).PartyName, reward);
            result["get_sword_id"] = drop.SwordId;
            result["is_first_get_sword"] = drop.First;
            sortie.Enemies = new List<Sword>();
            bool finished = last || battle.Players.All(s => s.Hp == 0);
            var opened = finished ? EndSortie(call, bossBeaten) : null;
            p.Tutorial |= tutorialBit;
            string field = sortie.EpisodeId + "-" + sortie.FieldId;
            bool wasPowerful = PowerfulRow(call, sortie.EpisodeId, sortie.FieldId) != null;
            if (bossBeaten && !sortie.IsEvent) p.BossWins[field] = p.BossWins.GetValueOrDefault(field) + 1;
            bool madePowerful = !wasPowerful && PowerfulRow(call, sortie.EpisodeId, sortie.FieldId) != null;
            var finish = new
            {
                is_finish = finished, episode_id = opened?.EpisodeId ?? 0, field_id = opened?.FieldId ?? 0, is_powerful = madePowerful,
                is_event_finish = finished && sortie.IsEvent && p.ClearedEventFields.Contains(field),
            };
            return BattleRecord(call, battle, formationId, sortie.EnemyFormationId, result, finish, FoxInfo(call, sortie), scene);
        }

        /// <summary>
        /// BattleScript.InitBattle in practice: POST formation_id, against the opponent that
        /// /battle/practicescout kept (Player.PracticeScout): its party 1 fights, as copies that keep
        /// its own swords as they are, with the sent party of the player, in the formation the scout
        /// gave it. The player's swords gain exp; their hp is as before (a practice wounds nobody). The
        /// finish is empty, as the client reads a practice. The practice is counted (won or not) and its
        /// rank kept for the opponent (/practice). Refused with no opponent scouted.
        /// </summary>
        object PracticeBattle(Call call)
        {
            Player p = call.Player;
            PracticeScout scout = p.PracticeScout ?? throw new Refused(Status.DataInvalid);
            int formationId = FormationOf(call);
            Player enemy = store.PlayersOf(p.WorldId).First(o => o.UserId == scout.EnemyId);
            var opponents = PartySwords(enemy, 1).Select((s, i) => new Sword
            {
                SerialId = EnemySerialIds + i + 1, SwordId = s.SwordId, Symbol = s.Symbol, Rarity = s.Rarity, Level = s.Level,
                Hp = s.Hp, HpMax = s.HpMax, Atk = s.Atk, Def = s.Def, Mobile = s.Mobile,
            }).ToList();
            var swords = PartySwords(p, scout.PartyNo);
            if (swords.Count == 0) throw new Refused(Status.DataInvalid);
            var hp = swords.ToDictionary(s => s, s => s.Hp);
            var battle = new Battle(swords, opponents);
            var result = Result(call, battle, p.PartyOf(scout.PartyNo).PartyName, null);
            foreach (var sword in swords) sword.Hp = hp[sword];
            p.PracticeScout = null;
            p.Practice++;
            if (battle.Won) p.PracticeWin++;
            p.PracticeRanks[scout.EnemyId] = (int)result["rank"];
            return BattleRecord(call, battle, formationId, scout.FormationId, result, new Dictionary<string, object>());
        }

        /// <summary>The player's formation (formation_id of formation_master), or the request is refused.</summary>
        static int FormationOf(Call call)
        {
            int formationId = call.Int("formation_id");
            if (!call.Master.Rows("formation_master").Any(r => int.Parse(r[0]) == formationId)) throw new Refused(Status.Param);
            return formationId;
        }

        /// <summary>
        /// A plain battle: for up to three rounds each sword still standing, the quickest first (the
        /// player's on a tie), strikes the first enemy standing for half its attack less a quarter
        /// of the other's defence (at least 1), until one side is down. Hp changes in place. Each
        /// blow's defender carries its status, its injury grade as the blow leaves it (Injury), and
        /// is_damage_effect, whether the blow raised that grade. With charms (a quest battle), a
        /// player's sword wearing one that a blow would take down is saved and the charm used up:
        /// consumable 1 keeps it at 1 hp (status 6), consumable 2 restores it whole (status 7).
        /// </summary>
        sealed class Battle
        {
            /// <summary>The charms (consumable ids) and the status of a sword each saves (BattleScript's resurrection).</summary>
            static readonly Dictionary<int, int> Charms = new Dictionary<int, int> { [1] = 6, [2] = 7 };

            public readonly List<Sword> Players, Enemies;
            /// <summary>Each side's hp at the start and at the end, its sword id at the start (a rank-up after the battle changes the sword's), and the damage dealt.</summary>
            public readonly Dictionary<Sword, int> HpBefore, HpAfter, SwordIds, Dealt;
            public readonly List<object> Turns = new List<object>();

            public bool Won => Enemies.All(e => e.Hp == 0);

            public Battle(List<Sword> players, List<Sword> enemies, bool charms = false)
            {
                Players = players;
                Enemies = enemies;
                var all = players.Concat(enemies).ToList();
                HpBefore = all.ToDictionary(s => s, s => s.Hp);
                SwordIds = all.ToDictionary(s => s, s => s.SwordId);
                Dealt = all.ToDictionary(s => s, s => 0);
                Fight(all.OrderByDescending(s => s.Mobile).ThenBy(s => enemies.Contains(s)).ToList(), charms);
                HpAfter = all.ToDictionary(s => s, s => s.Hp);
            }

            void Fight(List<Sword> order, bool charms)
            {
                for (int round = 0; round < Rounds; round++)
                    foreach (Sword attacker in order)
                    {
                        Sword target = (Enemies.Contains(attacker) ? Players : Enemies).FirstOrDefault(s => s.Hp > 0);
                        if (target == null) return;
                        if (attacker.Hp == 0) continue;
                        int damage = Math.Min(target.Hp, Math.Max(1, attacker.Atk / 2 - target.Def / 4));
                        int before = Injury(target);
                        target.Hp -= damage;
                        Dealt[attacker] += damage;
                        int status = Injury(target);
                        bool raised = status > before;
                        if (target.Hp == 0 && charms && Players.Contains(target) && target.ItemId is int charm && Charms.TryGetValue(charm, out int saved))
                        {
                            status = saved;
                            target.Hp = saved == 6 ? 1 : target.HpMax;
                            target.ItemId = null;
                        }
                        Turns.Add(new Dictionary<string, object>
                        {
                            ["atk"] = attacker.SerialId, ["double"] = "", ["one_on_one"] = 0,
                            ["def"] = new[]
                            {
                                new
                                {
                                    serial_id = target.SerialId, critical = 0, status, is_damage_effect = raised, serious = new int[0],
                                    damage = new[] { new { sword = damage, soldier1 = 0, soldier2 = 0, soldier3 = 0 } },
                                },
                            },
                            // Each member's step back this turn, keyed by slot: none.
                            ["player"] = Enumerable.Range(1, Players.Count).ToDictionary(n => n.ToString(), n => 0),
                            ["enemy"] = Enumerable.Range(1, Enemies.Count).ToDictionary(n => n.ToString(), n => 0),
                        });
                    }
            }
        }

        /// <summary>
        /// The "result" that BattleScript and QuestResultScriptManager read: rank (1 a flawless win,
        /// 2 a win, 3 more harm done than taken, 4 some harm done, 5 none), mvp, the sides' life,
        /// soldiers, retired and gauge (hp left, in percent), the player's level and exp, each
        /// sword's slot after the battle; exp is given here: ten a defeated enemy's level to each
        /// sword standing, twice that to the MVP, half the swords' sum to the player, who gets level_master's
        /// Gold of each level it gains in koban (level_up_money); a sword at its rank-up level then takes its
        /// rank-up form (evolution). A practice has no
        /// reward (null): BattleScript reads any "reward" with the quest map's script.
        /// </summary>
        static Dictionary<string, object> Result(Call call, Battle battle, string partyName, List<object> reward)
        {
            Player p = call.Player;
            int baseExp = battle.Enemies.Where(e => e.Hp == 0).Sum(e => e.Level) * 10;
            Sword mvp = battle.Players.OrderByDescending(s => battle.Dealt[s]).First();
            int Gauge(List<Sword> side) => side.Sum(s => s.Hp) * 100 / Math.Max(1, side.Sum(s => s.HpMax));
            int Lost(List<Sword> side) => side.Sum(s => battle.HpBefore[s] - s.Hp) * 100 / Math.Max(1, side.Sum(s => s.HpMax));
            int rank = battle.Won ? (Lost(battle.Players) == 0 ? 1 : 2)
                : Lost(battle.Enemies) > Lost(battle.Players) ? 3 : Lost(battle.Enemies) > 0 ? 4 : 5;
            var gained = battle.Players.ToDictionary(s => s, s => s.Hp == 0 ? 0 : s == mvp ? baseExp * 2 : baseExp);
            var levelUp = battle.Players.ToDictionary(s => s, s => AddSwordExp(call, s, gained[s]));
            int playerExp = gained.Values.Sum() / 2;
            int level = p.Level;
            p.Exp += playerExp;
            while (call.Master.Rows("level_master").Any(r => int.Parse(r[0]) == p.Level + 1 && int.Parse(r[1]) <= p.Exp)) p.Level++;
            int levelUpMoney = call.Master.Rows("level_master").Where(r => int.Parse(r[0]) > level && int.Parse(r[0]) <= p.Level).Sum(r => int.Parse(r[3]));
            p.Money += levelUpMoney;
            int soldiers = battle.Players.Sum(s => s.EquipSerialIds.Where(e => e != null && p.Equips.ContainsKey(e.Value)).Sum(e => p.Equips[e.Value].Soldier));
            Dictionary<string, object> Side(List<Sword> side, string name, int soldier) => new Dictionary<string, object>
            {
                ["life"] = side.Count(s => s.Hp > 0), ["life_max"] = side.Count, ["soldier"] = soldier, ["soldier_max"] = soldier,
                ["retire"] = side.Count(s => s.Hp == 0), ["gauge"] = Gauge(side),
                ["party"] = new Dictionary<string, object>
                {
                    ["party_name"] = name,
                    ["slot"] = side.Select((s, i) => (s, i)).ToDictionary(x => (x.i + 1).ToString(), x => (object)new Dictionary<string, object>
                    {
                        ["serial_id"] = x.s.SerialId, ["sword_id"] = x.s.SwordId, ["status"] = Injury(x.s), ["hp"] = x.s.Hp,
                        ["hp_max"] = x.s.HpMax, ["level"] = x.s.Level, ["exp"] = x.s.Exp, ["get_exp"] = gained.GetValueOrDefault(x.s),
                        ["is_level_up"] = levelUp.GetValueOrDefault(x.s), ["is_serious"] = false, ["symbol"] = x.s.Symbol,
                    }),
                },
            };
            var player = Side(battle.Players, partyName, soldiers);
            player["level"] = p.Level;
            player["exp"] = p.Exp;
            player["get_exp"] = playerExp;
            player["sword_exp"] = baseExp;
            player["is_level_up"] = p.Level > level;
            player["level_up_money"] = levelUpMoney;
            player["evolution"] = battle.Players.Select(s => RankUp(call, s)).Where(e => e != null).ToArray();
            var result = new Dictionary<string, object>
            {
                ["rank"] = rank, ["mvp"] = mvp.SerialId, ["get_sword_id"] = 0, ["is_first_get_sword"] = false,
                ["event_reward_image_id"] = 0, ["player"] = player, ["enemy"] = Side(battle.Enemies, "Enemy", 0),
            };
            if (reward != null) result["reward"] = reward;
            return result;
        }

        /// <summary>Adds exp to a sword and raises its level by sword_level_master (its Grow_type), up to Max_level; true when it rose.</summary>
        static bool AddSwordExp(Call call, Sword sword, int exp)
        {
            string[] row = call.Master.SwordRow(sword.SwordId);
            int level = sword.Level;
            sword.Exp += exp;
            while (sword.Level < int.Parse(row[9]) && call.Master.Rows("sword_level_master")
                .Any(r => r[0] == row[37] && int.Parse(r[1]) == sword.Level + 1 && int.Parse(r[2]) <= sword.Exp))
                sword.Level++;
            return sword.Level > level;
        }

        /// <summary>
        /// The rank-up that sword_rankup names for the sword's id, once its level reaches the one named: the sword
        /// becomes that form (a sword_master row of its Base_id); the entry of the result's evolution, or null.
        /// </summary>
        static object RankUp(Call call, Sword sword)
        {
            string[] rule = call.Master.Rows("sword_rankup").FirstOrDefault(r => int.Parse(r[0]) == sword.SwordId && sword.Level >= int.Parse(r[1]));
            if (rule == null) return null;
            int before = sword.SwordId;
            string[] form = call.Master.SwordRow(int.Parse(rule[2]));
            sword.SwordId = int.Parse(form[0]);
            sword.Symbol = int.Parse(form[4]);
            return new { sword_id = before, after_id = sword.SwordId };
        }

        /// <summary>
        /// The sword sortie_drop names for the square of a normal field won, given where the player holds fewer
        /// swords than its limit: its id and whether the player never held that sword id before; else (0, false).
        /// </summary>
        static (int SwordId, bool First) DropSword(Call call, Sortie sortie)
        {
            Player p = call.Player;
            string[] row = FieldRows(call, "sortie_drop", sortie).FirstOrDefault(r => int.Parse(r[2]) == sortie.SquareId);
            if (row == null || p.Swords.Count >= p.MaxSword) return (0, false);
            int swordId = int.Parse(row[3]);
            bool first = !p.CollectedSwords(call.Master).Contains(swordId);
            p.AddSword(call.Master, swordId, call.Now);
            return (swordId, first);
        }

        /// <summary>PartyHelper.getInjury: 0 unhurt (90% and up), 1 slightly, 2 half, 3 badly, 4 down.</summary>
        static int Injury(Sword sword)
        {
            float left = (float)sword.Hp / sword.HpMax;
            return left >= 0.9f ? 0 : left >= 0.65f ? 1 : left >= 0.31f ? 2 : left > 0 ? 3 : 4;
        }

        /// <summary>
        /// A member's equipment slots 1 to 3 as SwordInfoSprite.SetBattleSwordInfo reads them: equip_idN (0 for an
        /// empty slot), its soldiers at the battle's start (init_soldierN, the piece's) and their maximum
        /// (max_soldierN, equip_master's Soldier). The enemies wear none (practice copies carry no equipment).
        /// </summary>
        static Dictionary<string, object> Equipment(Call call, Sword sword, Dictionary<string, object> member)
        {
            for (int n = 1; n <= 3; n++)
            {
                Equip worn = sword.EquipSerialIds[n - 1] is int serial ? call.Player.Equips.GetValueOrDefault(serial) : null;
                member["equip_id" + n] = worn?.EquipId ?? 0;
                member["init_soldier" + n] = worn?.Soldier ?? 0;
                member["max_soldier" + n] = worn == null ? 0 : EquipSoldier(call, worn.EquipId);
            }
            return member;
        }

        /// <summary>
        /// The battle record BattleScript.InitBattle decrypts, in the order ReadBattle needs ("result"
        /// before "finish"): the sides with each member's hp before and at the battle's end (turn_end_hp,
        /// from which InitBattle loads the wounded art that the turns show), level and exp after
        /// (ResultPartyStatus.SetSwordExp), the turns and the fox's info (none in a practice); sent as hex
        /// "iv" and "data".
        /// </summary>
        static object BattleRecord(Call call, Battle battle, int formationId, int enemyFormationId, object result, object finish, object[] info = null,
            string[] scene = null)
        {
            Player p = call.Player;
            Sword secretary = battle.Players.FirstOrDefault(s => s.SerialId == p.SecretarySerialId);
            Dictionary<string, object> Side(List<Sword> side, int formation) => new Dictionary<string, object>
            {
                ["formation_id"] = formation,
                ["party"] = side.Select((s, i) => (s, i)).ToDictionary(x => (x.i + 1).ToString(), x => (object)Equipment(call, x.s, new Dictionary<string, object>
                {
                    ["serial_id"] = x.s.SerialId, ["sword_id"] = battle.SwordIds[x.s], ["symbol"] = x.s.Symbol, ["rarity"] = x.s.Rarity,
                    ["level"] = x.s.Level, ["exp"] = x.s.Exp, ["type"] = int.Parse(call.Master.SwordRow(battle.SwordIds[x.s])[6]),
                    ["horse_id"] = x.s.HorseSerialId is int horse && p.Equips.ContainsKey(horse) ? p.Equips[horse].EquipId : 0,
                    ["hp"] = battle.HpBefore[x.s], ["turn_end_hp"] = battle.HpAfter[x.s], ["hp_max"] = x.s.HpMax, ["deadly_flg"] = false,
                })),
            };
            var record = new Dictionary<string, object> { ["tutorial"] = p.Tutorial };
            if (secretary != null)
            {
                record["secretary_hp"] = secretary.Hp;
                record["secretary_hp_max"] = secretary.HpMax;
            }
            record["scene"] = scene ?? new string[0];
            record["info"] = info ?? new object[0];
            record["player"] = Side(battle.Players, formationId);
            record["enemy"] = Side(battle.Enemies, enemyFormationId);
            var noRanged = new { player = new Dictionary<string, object>(), enemy = new Dictionary<string, object>() };
            record["first_atk"] = new { serious = new int[0], party = new Dictionary<string, object>(), bow = noRanged, gun = noRanged, stone = noRanged };
            record["battle"] = battle.Turns;
            record["one_on_one"] = new object[0];
            record["result"] = result;
            record["finish"] = finish;

            using var aes = Aes.Create();
            aes.Key = Encoding.UTF8.GetBytes(BattleKey);
            byte[] iv = RandomNumberGenerator.GetBytes(16);
            byte[] data = aes.EncryptCbc(JsonSerializer.SerializeToUtf8Bytes(record), iv, PaddingMode.Zeros);
            return new { iv = Convert.ToHexStringLower(iv), data = Convert.ToHexStringLower(data) };
        }
    }
}
