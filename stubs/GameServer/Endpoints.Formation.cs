using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    public sealed partial class Player
    {
        /// <summary>The tutorial bits that the formation screen's tutorial calls set (Tutorial.Tutorial).</summary>
        public const int TutorialParty = 256, TutorialEquip = 512;

        /// <summary>The party and slot index (0-based) that hold this sword, or null.</summary>
        public (Party party, int slot)? PlaceOf(int serialId)
        {
            foreach (Party party in Parties)
            {
                int slot = Array.IndexOf(party.SlotSerialIds, serialId);
                if (slot >= 0) return (party, slot);
            }
            return null;
        }

        /// <summary>The equipment of this serial id, or the request is refused.</summary>
        public Equip EquipOf(int serialId)
        {
            return Equips.TryGetValue(serialId, out Equip equip) ? equip : throw new Refused(Status.Param);
        }

        /// <summary>Whether any sword wears this equipment (a soldier slot or the horse).</summary>
        public bool IsWorn(int serialId)
        {
            return Swords.Values.Any(s => s.EquipSerialIds.Contains(serialId) || s.HorseSerialId == serialId);
        }
    }

    /// <summary>The formation screen (Formation/FormationParty.cs, FormationSword.cs, FormationEquip.cs, FormationRecovery.cs).</summary>
    sealed partial class Endpoints
    {
        /// <summary>Sword and party status: away on an expedition or duty; such a sword or party can't be changed.</summary>
        const int Away = 2;

        const int HorseType = 100;

        void MapFormation(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/party/list", PartyList);
            MapWorld(app, "/party/setsword", call => SetSword(call, false));
            MapWorld(app, "/tutorial/party", call => SetSword(call, true));
            MapWorld(app, "/party/removesword", RemoveSword);
            MapWorld(app, "/sword/protect", Protect);
            MapWorld(app, "/equip/setequip", call => SetEquip(call, false));
            MapWorld(app, "/tutorial/equip", call => SetEquip(call, true));
            MapWorld(app, "/equip/removeequip", RemoveEquip);
            MapWorld(app, "/equip/setitem", SetItem);
            MapWorld(app, "/equip/removeitem", RemoveItem);
            MapWorld(app, "/equip/removeall", RemoveAll);
            MapWorld(app, "/item/recover", Recover);
        }

        /// <summary>FormationParty.InitSwordInfo: party (keyed "1" to "4"), sword and equip keyed by serial id; now (SwordScrollList).</summary>
        object PartyList(Call call)
        {
            Player p = call.Player;
            return new { party = p.PartiesJson(), sword = p.SwordsJson(), equip = p.EquipsJson() };
        }

        /// <summary>
        /// FormationSword.ChangeSword: party_no, order (1-6), serial_id. The sword goes into the slot; where it
        /// was in another slot, the sword that held this slot takes its place (a swap), or that slot empties,
        /// which a leader may do only alone in a party other than party 1 and the target's.
        /// The reply's first four values are the parties, read by position (json[i - 1]["slot"]);
        /// /tutorial/party also gives the tutorial bits. Party 1's leader is the secretary.
        /// </summary>
        object SetSword(Call call, bool tutorial)
        {
            Player p = call.Player;
            Party party = p.PartyOf(call.Int("party_no"));
            int slot = call.Int("order") - 1;
            Sword sword = p.SwordOf(call.Int("serial_id"));
            if (slot < 0 || slot >= Party.Slots || party.Status == Party.Closed || party.Status == Away || sword.Status == Away)
                throw new Refused(Status.Param);
            if (slot > 0 && party.SlotSerialIds[0] == null)
                throw new Refused(Status.Param); // the leader comes first
            int? previous = party.SlotSerialIds[slot];
            string baseId = call.Master.SwordRow(sword.SwordId)[1];
            if (party.SlotSerialIds.Where((s, i) => s != null && i != slot && s != sword.SerialId)
                .Any(s => call.Master.SwordRow(p.SwordOf(s.Value).SwordId)[1] == baseId))
                throw new Refused(Status.Param); // one sword of a kind in a party
            if (p.PlaceOf(sword.SerialId) is (Party, int) from)
            {
                bool leaderLeaves = from.slot == 0 && previous == null
                    && (from.party == party || from.party.PartyNo == 1 || from.party.SlotSerialIds.Skip(1).Any(s => s != null));
                if (from.party.Status == Away || leaderLeaves) throw new Refused(Status.Param);
                from.party.SlotSerialIds[from.slot] = previous;
            }
            party.SlotSerialIds[slot] = sword.SerialId;
            p.SecretarySerialId = p.PartyOf(1).SlotSerialIds[0];
            var reply = new Dictionary<string, object>(p.PartiesJson());
            if (tutorial)
            {
                p.Tutorial |= Player.TutorialParty;
                reply["tutorial"] = p.Tutorial;
            }
            return reply;
        }

        /// <summary>
        /// FormationParty.RemoveSword: party_no, order, serial_id (the sword in that slot). A leader leaves
        /// only a party of its own alone, never party 1. The client reads only the status.
        /// </summary>
        object RemoveSword(Call call)
        {
            Player p = call.Player;
            Party party = p.PartyOf(call.Int("party_no"));
            int slot = call.Int("order") - 1;
            if (slot < 0 || slot >= Party.Slots || party.SlotSerialIds[slot] != call.Int("serial_id") || party.Status == Away)
                throw new Refused(Status.Param);
            if (slot == 0 && (party.PartyNo == 1 || party.SlotSerialIds.Skip(1).Any(s => s != null)))
                throw new Refused(Status.Param);
            party.SlotSerialIds[slot] = null;
            return new { party = p.PartiesJson() };
        }

        /// <summary>FormationSword.LockSword: serial_id; the lock is turned over (the client flips its own).</summary>
        object Protect(Call call)
        {
            Sword sword = call.Player.SwordOf(call.Int("serial_id"));
            sword.Protect = !sword.Protect;
            return new { sword = sword.ToJson() };
        }

        /// <summary>
        /// FormationEquip.ChangeEquip: slot_no (0 the horse, 1-3 the soldier slots up to the sword's
        /// Equip_slot), sword_serial_id, serial_id (equipment worn by no sword). What the slot held comes off.
        /// Reply: sword; /tutorial/equip also the tutorial bits.
        /// </summary>
        object SetEquip(Call call, bool tutorial)
        {
            Player p = call.Player;
            Sword sword = p.SwordOf(call.Int("sword_serial_id"));
            Equip equip = p.EquipOf(call.Int("serial_id"));
            int slotNo = call.Int("slot_no");
            bool horse = EquipRow(call.Master, equip.EquipId)[3] == HorseType.ToString();
            int equipSlots = int.Parse(call.Master.SwordRow(sword.SwordId)[32]);
            if (IsAway(p, sword) || p.IsWorn(equip.SerialId) || horse != (slotNo == 0) || slotNo < 0 || slotNo > equipSlots)
                throw new Refused(Status.Param);
            if (slotNo == 0)
                sword.HorseSerialId = equip.SerialId;
            else
                sword.EquipSerialIds[slotNo - 1] = equip.SerialId;
            if (!tutorial) return new { sword = sword.ToJson() };
            p.Tutorial |= Player.TutorialEquip;
            return new { sword = sword.ToJson(), tutorial = p.Tutorial };
        }

        /// <summary>FormationEquip.RemoveSoldierHorse: serial_id (worn by the sword), sword_serial_id. Reply: sword.</summary>
        object RemoveEquip(Call call)
        {
            Sword sword = call.Player.SwordOf(call.Int("sword_serial_id"));
            int serialId = call.Int("serial_id");
            int slot = Array.IndexOf(sword.EquipSerialIds, serialId);
            if (IsAway(call.Player, sword)) throw new Refused(Status.Param);
            if (slot >= 0)
                sword.EquipSerialIds[slot] = null;
            else if (sword.HorseSerialId == serialId)
                sword.HorseSerialId = null;
            else
                throw new Refused(Status.Param);
            return new { sword = sword.ToJson() };
        }

        /// <summary>
        /// FormationEquip.ChangeItem: sword_serial_id, consumable_id (one the player holds; a charm the sword
        /// wore goes back). Reply: sword and consumable (PlayerData.UpdateItemNum).
        /// </summary>
        object SetItem(Call call)
        {
            Player p = call.Player;
            Sword sword = p.SwordOf(call.Int("sword_serial_id"));
            int item = call.Int("consumable_id");
            if (IsAway(p, sword) || p.Items.GetValueOrDefault(item) <= 0) throw new Refused(Status.Param);
            TakeOffItem(p, sword);
            p.Items[item]--;
            sword.ItemId = item;
            return new { sword = sword.ToJson(), consumable = p.ItemsJson() };
        }

        /// <summary>FormationEquip.RemoveAmulet: sword_serial_id; the charm goes back. Reply: sword, consumable.</summary>
        object RemoveItem(Call call)
        {
            Player p = call.Player;
            Sword sword = p.SwordOf(call.Int("sword_serial_id"));
            if (IsAway(p, sword) || sword.ItemId == null) throw new Refused(Status.Param);
            TakeOffItem(p, sword);
            return new { sword = sword.ToJson(), consumable = p.ItemsJson() };
        }

        /// <summary>FormationEquip.AllRemove: sword_serial_id; soldiers, horse and charm come off. Reply: sword, consumable.</summary>
        object RemoveAll(Call call)
        {
            Player p = call.Player;
            Sword sword = p.SwordOf(call.Int("sword_serial_id"));
            if (IsAway(p, sword)) throw new Refused(Status.Param);
            sword.EquipSerialIds = new int?[3];
            sword.HorseSerialId = null;
            TakeOffItem(p, sword);
            return new { sword = sword.ToJson(), consumable = p.ItemsJson() };
        }

        /// <summary>A sword away, or in a party away, keeps its equipment (FormationEquip.SetNotEquipAction).</summary>
        static bool IsAway(Player p, Sword sword)
        {
            return sword.Status == Away || p.PlaceOf(sword.SerialId)?.party.Status == Away;
        }

        static void TakeOffItem(Player p, Sword sword)
        {
            if (sword.ItemId is int item) p.Items[item] = p.Items.GetValueOrDefault(item) + 1;
            sword.ItemId = null;
        }

        /// <summary>
        /// FormationRecovery.RecoveryAnime: party_no, consumable_id (held, in consumable_master). Each sword of
        /// the party gains the item's Consumable_effect_amount of fatigue, up to 100. Reply: item (keyed
        /// by id, num), sword (the party's swords keyed by serial id).
        /// </summary>
        object Recover(Call call)
        {
            Player p = call.Player;
            Party party = p.PartyOf(call.Int("party_no"));
            int item = call.Int("consumable_id");
            string[] row = call.Master.Rows("consumable_master").FirstOrDefault(r => r[0] == item.ToString());
            var swords = PartySwords(p, party.PartyNo);
            if (row == null || p.Items.GetValueOrDefault(item) <= 0 || swords.Count == 0 || party.Status == Away)
                throw new Refused(Status.Param);
            p.Items[item]--;
            foreach (Sword sword in swords)
            {
                sword.Fatigue = Math.Min(100, sword.Fatigue + int.Parse(row[4]));
                sword.RecoveredAt = Json.Time(call.Now);
            }
            return new { item = p.ItemsJson(), sword = swords.ToDictionary(s => s.SerialId.ToString(), s => (object)s.ToJson()) };
        }

        /// <summary>The equip_master row of this equip id (columns in Data/README.md), or the request is refused.</summary>
        static string[] EquipRow(MasterData master, int equipId)
        {
            return master.Rows("equip_master").FirstOrDefault(r => r[0] == equipId.ToString()) ?? throw new Refused(Status.Param);
        }
    }
}
