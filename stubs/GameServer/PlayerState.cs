using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>A sword the player holds, under its serial id.</summary>
    public sealed class Sword
    {
        public int SerialId { get; set; }
        public int SwordId { get; set; }
        public int Symbol { get; set; }
        public int Rarity { get; set; }
        public int Level { get; set; }
        public int Exp { get; set; }
        public int Hp { get; set; }
        public int HpMax { get; set; }
        public int Atk { get; set; }
        public int Def { get; set; }
        public int Mobile { get; set; }
        public int Back { get; set; }
        public int Scout { get; set; }
        public int Hide { get; set; }
        public int HpUp { get; set; }
        public int AtkUp { get; set; }
        public int DefUp { get; set; }
        public int MobileUp { get; set; }
        public int BackUp { get; set; }
        public int ScoutUp { get; set; }
        public int HideUp { get; set; }
        public int Loyalties { get; set; }
        public int Fatigue { get; set; }
        public int EvolNum { get; set; }
        /// <summary>0 free; the repair and duty screens set their own values.</summary>
        public int Status { get; set; }
        public bool Protect { get; set; }
        public int?[] EquipSerialIds { get; set; } = new int?[3];
        public int? ItemId { get; set; }
        public int? HorseSerialId { get; set; }
        public string RecoveredAt { get; set; }
        public string CreatedAt { get; set; }

        /// <summary>
        /// The sword as the client reads it (SwordInfoSprite, SwordScrollList, PartyHelper, and the typed
        /// API classes such as Composition.SwordClass and Forge.cSword, whose fields are all strings):
        /// every value a string, an id the sword lacks null.
        /// </summary>
        public Dictionary<string, object> ToJson()
        {
            return new Dictionary<string, object>
            {
                ["serial_id"] = SerialId.ToString(), ["sword_id"] = SwordId.ToString(), ["symbol"] = Symbol.ToString(),
                ["rarity"] = Rarity.ToString(), ["level"] = Level.ToString(), ["exp"] = Exp.ToString(),
                ["hp"] = Hp.ToString(), ["hp_max"] = HpMax.ToString(), ["atk"] = Atk.ToString(), ["def"] = Def.ToString(),
                ["mobile"] = Mobile.ToString(), ["back"] = Back.ToString(), ["scout"] = Scout.ToString(), ["hide"] = Hide.ToString(),
                ["hp_up"] = HpUp.ToString(), ["atk_up"] = AtkUp.ToString(), ["def_up"] = DefUp.ToString(),
                ["mobile_up"] = MobileUp.ToString(), ["back_up"] = BackUp.ToString(), ["scout_up"] = ScoutUp.ToString(),
                ["hide_up"] = HideUp.ToString(), ["loyalties"] = Loyalties.ToString(), ["fatigue"] = Fatigue.ToString(),
                ["evol_num"] = EvolNum.ToString(), ["status"] = Status.ToString(), ["protect"] = Protect ? "1" : "0",
                ["equip_serial_id1"] = EquipSerialIds[0]?.ToString(), ["equip_serial_id2"] = EquipSerialIds[1]?.ToString(),
                ["equip_serial_id3"] = EquipSerialIds[2]?.ToString(), ["item_id"] = ItemId?.ToString(),
                ["horse_serial_id"] = HorseSerialId?.ToString(), ["recovered_at"] = RecoveredAt, ["created_at"] = CreatedAt,
            };
        }
    }

    /// <summary>A party: its number, name, status and six slots of sword serial ids.</summary>
    public sealed class Party
    {
        public const int Slots = 6;

        /// <summary>Party status: 0 not open, 1 open and waiting; expeditions set theirs.</summary>
        public const int Closed = 0, Waiting = 1;

        public int PartyNo { get; set; }
        public string PartyName { get; set; }
        public int Status { get; set; }
        public string FinishedAt { get; set; }
        public int?[] SlotSerialIds { get; set; } = new int?[Slots];

        /// <summary>The shape PartyStatusData.SetParams and PartyHelper read; slots keyed "1" to "6".</summary>
        public Dictionary<string, object> ToJson()
        {
            return new Dictionary<string, object>
            {
                ["party_no"] = PartyNo.ToString(),
                ["party_name"] = PartyName,
                ["status"] = Status.ToString(),
                ["finished_at"] = FinishedAt,
                ["slot"] = Enumerable.Range(1, Slots).ToDictionary(s => s.ToString(),
                    s => new Dictionary<string, object> { ["serial_id"] = SlotSerialIds[s - 1]?.ToString() }),
            };
        }
    }

    /// <summary>A piece of equipment the player holds, under its serial id.</summary>
    public sealed class Equip
    {
        public int SerialId { get; set; }
        public int EquipId { get; set; }
        public int Soldier { get; set; }

        /// <summary>The shape of the "equip" objects (Composition.EquipClass and the like): strings.</summary>
        public Dictionary<string, object> ToJson()
        {
            return new Dictionary<string, object>
            {
                ["serial_id"] = SerialId.ToString(), ["equip_id"] = EquipId.ToString(), ["soldier"] = Soldier.ToString(),
            };
        }
    }

    /// <summary>The duty under way (DutyJson.cDuty), or none where FinishedAt is null.</summary>
    public sealed class Duty
    {
        public int Type { get; set; }
        public int?[] SerialIds { get; set; } = new int?[2];
        public int?[] HorseIds { get; set; } = new int?[2];
        public int?[] FieldIds { get; set; } = new int?[2];
        public int?[] BoutIds { get; set; } = new int?[2];
        public string FinishedAt { get; set; }
    }

    public sealed partial class Player
    {
        public Dictionary<int, Sword> Swords { get; set; } = new Dictionary<int, Sword>();
        public Dictionary<int, Equip> Equips { get; set; } = new Dictionary<int, Equip>();
        /// <summary>The furniture ids the player owns, and the one set in the home (0: none).</summary>
        public List<int> Furniture { get; set; } = new List<int>();
        public int FurnitureSet { get; set; }
        public Duty Duty { get; set; } = new Duty();
        public List<Party> Parties { get; set; } = new List<Party>();
        /// <summary>The serial id the next sword, equipment or other owned thing gets.</summary>
        public int NextSerialId { get; set; } = 1;
        /// <summary>The serial id of the secretary sword (the one on the home screen), or null.</summary>
        public int? SecretarySerialId { get; set; }

        /// <summary>Gives the player a new sword of this master id at level 1, with the master's values (its *_up: what composition may still add).</summary>
        public Sword AddSword(MasterData master, int swordId, DateTime now)
        {
            string[] row = master.SwordRow(swordId) ?? throw new Refused(Status.Param);
            int Column(int index) => int.Parse(row[index]);
            var sword = new Sword
            {
                SerialId = NextSerialId++, SwordId = swordId, Symbol = Column(4), Rarity = Column(8), Level = 1,
                Hp = Column(10), HpMax = Column(10), Atk = Column(11), Def = Column(12), Mobile = Column(13),
                Back = Column(14), Scout = Column(15), Hide = Column(16), Loyalties = Column(33), Fatigue = 49,
                HpUp = Column(17), AtkUp = Column(18), DefUp = Column(19), MobileUp = Column(20), BackUp = Column(21),
                ScoutUp = Column(22), HideUp = Column(23),
                RecoveredAt = Json.Time(now), CreatedAt = Json.Time(now),
            };
            Swords[sword.SerialId] = sword;
            return sword;
        }

        /// <summary>The "resource" object: every value a number (the callers parse its text).</summary>
        public Dictionary<string, object> ResourceJson()
        {
            return new Dictionary<string, object>
            {
                ["bill"] = Bill, ["charcoal"] = Charcoal, ["steel"] = Steel, ["coolant"] = Coolant, ["file"] = File,
            };
        }

        /// <summary>The held consumables keyed by id with their count ("item" of /login/start and most replies, "consumable" of the equip calls).</summary>
        public Dictionary<string, object> ItemsJson()
        {
            return Items.ToDictionary(i => i.Key.ToString(), i => (object)new { consumable_id = i.Key, num = i.Value });
        }

        /// <summary>The "currency" object: koban and the paid and free points.</summary>
        public object CurrencyJson()
        {
            return new { money = Money, point = Point, point_free = PointFree };
        }

        /// <summary>
        /// Whether the sword is held where it is (busy, locked, the secretary, in a party or on duty), so that
        /// it may not be dismantled or used up as a material.
        /// </summary>
        public bool IsBound(Sword sword)
        {
            return sword.Status != 0 || sword.Protect || SecretarySerialId == sword.SerialId
                || Parties.Any(party => party.SlotSerialIds.Contains(sword.SerialId))
                || new[] { Duty.HorseIds, Duty.FieldIds, Duty.BoutIds }.Any(ids => ids.Contains(sword.SerialId));
        }

        /// <summary>The secretary sword, or null before the first sword.</summary>
        public Sword Secretary()
        {
            return SecretarySerialId is int serial && Swords.TryGetValue(serial, out Sword sword) ? sword : null;
        }

        /// <summary>The sword of this serial id, or the request is refused.</summary>
        public Sword SwordOf(int serialId)
        {
            return Swords.TryGetValue(serialId, out Sword sword) ? sword : throw new Refused(Status.Param);
        }

        /// <summary>The party of this number, or the request is refused.</summary>
        public Party PartyOf(int partyNo)
        {
            return Parties.FirstOrDefault(p => p.PartyNo == partyNo) ?? throw new Refused(Status.Param);
        }

        /// <summary>Every sword keyed by serial id, as the "sword" objects of the replies hold them.</summary>
        public Dictionary<string, object> SwordsJson()
        {
            return Swords.Values.ToDictionary(s => s.SerialId.ToString(), s => (object)s.ToJson());
        }

        /// <summary>Every equipment keyed by serial id, as the "equip" objects of the replies hold them.</summary>
        public Dictionary<string, object> EquipsJson()
        {
            return Equips.Values.ToDictionary(e => e.SerialId.ToString(), e => (object)e.ToJson());
        }

        /// <summary>The owned furniture keyed by id with is_set (PlayerData.setFurniture, FurnitureContentsManager).</summary>
        public Dictionary<string, object> FurnitureJson()
        {
            return Furniture.ToDictionary(id => id.ToString(),
                id => (object)new Dictionary<string, object> { ["furniture_id"] = id, ["is_set"] = id == FurnitureSet ? 1 : 0 });
        }

        /// <summary>The "duty" object: empty when no duty is under way (BootManager, HomeContentsManager test Count).</summary>
        public Dictionary<string, object> DutyJson()
        {
            if (Duty.FinishedAt == null) return new Dictionary<string, object>();
            return new Dictionary<string, object>
            {
                ["type"] = Duty.Type.ToString(),
                ["horse_id1"] = Duty.HorseIds[0]?.ToString(), ["horse_id2"] = Duty.HorseIds[1]?.ToString(),
                ["field_id1"] = Duty.FieldIds[0]?.ToString(), ["field_id2"] = Duty.FieldIds[1]?.ToString(),
                ["bout_id1"] = Duty.BoutIds[0]?.ToString(), ["bout_id2"] = Duty.BoutIds[1]?.ToString(),
                ["finished_at"] = Duty.FinishedAt,
            };
        }

        /// <summary>Every party keyed by number, as the "party" objects of the replies hold them.</summary>
        public Dictionary<string, object> PartiesJson()
        {
            return Parties.ToDictionary(p => p.PartyNo.ToString(), p => (object)p.ToJson());
        }
    }

    /// <summary>The master tables the client is sent, read from the same CSV files (see Data/README.md).</summary>
    public sealed class MasterData
    {
        readonly Dictionary<string, List<string[]>> tables = new Dictionary<string, List<string[]>>();

        public MasterData()
        {
            foreach (var table in StaticFiles.ReadResources("Data/", ".csv"))
                tables[table.Key] = table.Value.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0)
                    .Select(l => l.Split(',')).ToList();
        }

        /// <summary>The rows of a table, each its columns in the order Data/README.md gives.</summary>
        public IReadOnlyList<string[]> Rows(string table)
        {
            return tables[table];
        }

        /// <summary>The sword_master row of this sword id, or null.</summary>
        public string[] SwordRow(int swordId)
        {
            return Rows("sword_master").FirstOrDefault(r => int.Parse(r[0]) == swordId);
        }
    }
}
