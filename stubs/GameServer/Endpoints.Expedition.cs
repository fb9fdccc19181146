using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    public sealed partial class Player
    {
        /// <summary>The furthest expedition field the player has reached (the "conquest" of /conquest).</summary>
        public int ConquestFieldId { get; set; }
        /// <summary>The field each party on an expedition went to, by party number.</summary>
        public Dictionary<int, int> ConquestFields { get; set; } = new Dictionary<int, int>();
    }

    /// <summary>
    /// The expedition screen (ExpenditionManager, ExpeditionPigeon) and the home's return of a party
    /// (HomePartyStatus): a waiting party leaves for a field of conquest_field_master for its
    /// Necessary_time minutes and comes back with the field's rewards.
    /// </summary>
    sealed partial class Endpoints
    {
        /// <summary>Party status while away (PartyStatusData.isConquest).</summary>
        const int OnExpedition = 2;
        /// <summary>The consumable that brings a party back at once (ExpeditionPigeon reads item 21).</summary>
        const int Pigeon = 21;

        void MapExpedition(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/conquest", call => ConquestJson(call.Player));
            MapWorld(app, "/conquest/start", ConquestStart);
            MapWorld(app, "/conquest/cancel", ConquestCancel);
            MapWorld(app, "/conquest/complete", call => ConquestComplete(call, false));
            MapWorld(app, "/conquest/skyrocket", call => ConquestComplete(call, true));
            MapWorld(app, "/dummylogin/conquest", ConquestFinishNow);
        }

        /// <summary>
        /// What ExpenditionManager reads: party and sword (PartyHelper, PartySwordManager), summary keyed
        /// by party number with field_id and party_no, conquest.field_id (the field reached), repair (the
        /// swords under repair keyed by slot, as /repair sends them: PartyHelper.CheckPartyRepair).
        /// </summary>
        static Dictionary<string, object> ConquestJson(Player p)
        {
            return new Dictionary<string, object>
            {
                ["party"] = p.PartiesJson(),
                ["sword"] = p.SwordsJson(),
                ["summary"] = p.ConquestFields.ToDictionary(c => c.Key.ToString(),
                    c => (object)new Dictionary<string, object> { ["party_no"] = c.Key.ToString(), ["field_id"] = c.Value.ToString() }),
                ["conquest"] = new Dictionary<string, object> { ["field_id"] = p.ConquestFieldId.ToString() },
                ["repair"] = RepairsJson(p),
            };
        }

        /// <summary>ExpenditionManager.SendQuestInfo: POST field_id, party_no.</summary>
        object ConquestStart(Call call)
        {
            Player p = call.Player;
            Party party = p.PartyOf(call.Int("party_no"));
            int fieldId = call.Int("field_id");
            string[] field = call.Master.Rows("conquest_field_master").FirstOrDefault(r => int.Parse(r[1]) == fieldId);
            if (field == null || fieldId > p.ConquestFieldId || party.Status != Party.Waiting || party.SlotSerialIds[0] == null
                || p.ConquestFields.ContainsValue(fieldId))
                throw new Refused(Status.Param);
            party.Status = OnExpedition;
            party.FinishedAt = Json.Time(call.Now.AddMinutes(int.Parse(field[5])));
            p.ConquestFields[party.PartyNo] = fieldId;
            return ConquestJson(p);
        }

        /// <summary>ExpenditionManager.SendStopQuest: POST party_no; the party comes back with nothing (an expedition, not a success).</summary>
        object ConquestCancel(Call call)
        {
            Player p = call.Player;
            Party party = p.PartyOf(call.Int("party_no"));
            if (party.Status != OnExpedition) throw new Refused(Status.Param);
            Return(p, party);
            p.Conquest++;
            return ConquestJson(p);
        }

        /// <summary>
        /// HomePartyStatus (/conquest/complete, once finished_at has passed) and ExpeditionPigeon
        /// (/conquest/skyrocket, at once for one pigeon): POST party_no. The party comes back, a success; the
        /// player gets the field's Exp_user and conquest_reward_master rows (item_type 1 consumable,
        /// 4 koban, 5 resource 1-5), each sword of the party Exp_touken. The reply adds item, resource
        /// and currency to /conquest's shape, and the party back under party.slot as well
        /// (PartySwordManager.setExpeditionScroll reads party.slot.N.level): its own object, which
        /// ConfPartyDataManager.SetInfo reads like every party entry, with its slots keyed "1" to "6" (serial_id, level).
        /// </summary>
        object ConquestComplete(Call call, bool pigeon)
        {
            Player p = call.Player;
            Party party = p.PartyOf(call.Int("party_no"));
            if (party.Status != OnExpedition) throw new Refused(Status.Param);
            if (pigeon ? p.Items.GetValueOrDefault(Pigeon) <= 0 : DateTime.Parse(party.FinishedAt) > call.Now)
                throw new Refused(Status.Param);
            if (pigeon) p.Items[Pigeon]--;

            int fieldId = p.ConquestFields[party.PartyNo];
            string[] field = call.Master.Rows("conquest_field_master").First(r => int.Parse(r[1]) == fieldId);
            p.Exp += int.Parse(field[6]);
            foreach (int serial in party.SlotSerialIds.OfType<int>())
                p.SwordOf(serial).Exp += int.Parse(field[7]);
            foreach (string[] reward in call.Master.Rows("conquest_reward_master").Where(r => int.Parse(r[0]) == fieldId && r[4] == "1"))
                Give(p, int.Parse(reward[1]), int.Parse(reward[2]), int.Parse(reward[3]));
            Return(p, party);
            p.Conquest++;
            p.ConquestSuccess++;

            var reply = ConquestJson(p);
            var back = party.ToJson();
            for (int n = 1; n <= Party.Slots; n++)
                back[n.ToString()] = new Dictionary<string, object>
                {
                    ["serial_id"] = party.SlotSerialIds[n - 1]?.ToString(), ["level"] = party.SlotSerialIds[n - 1] is int serial ? p.SwordOf(serial).Level.ToString() : null,
                };
            ((Dictionary<string, object>)reply["party"])["slot"] = back;
            reply["item"] = p.ItemsJson();
            reply["resource"] = p.ResourceJson();
            reply["currency"] = p.CurrencyJson();
            return reply;
        }

        /// <summary>
        /// The debug shortcut (DebugPanel, SceneManager, UIViewManager): every expedition under way has
        /// finished, a second ago, as PartyStatusData.isStatusComplete takes only a time before now.
        /// </summary>
        object ConquestFinishNow(Call call)
        {
            foreach (int partyNo in call.Player.ConquestFields.Keys)
                call.Player.PartyOf(partyNo).FinishedAt = Json.Time(call.Now.AddSeconds(-1));
            return new { };
        }

        static void Return(Player p, Party party)
        {
            party.Status = Party.Waiting;
            party.FinishedAt = null;
            p.ConquestFields.Remove(party.PartyNo);
        }

        /// <summary>Gives an item of the item_type numbering the client names (QuestMapScript.getItemName).</summary>
        static void Give(Player p, int itemType, int itemId, int amount)
        {
            switch (itemType)
            {
                case 1: p.Items[itemId] = p.Items.GetValueOrDefault(itemId) + amount; break;
                case 4: p.Money += amount; break;
                case 5:
                    if (itemId == 1) p.Bill += amount;
                    else if (itemId == 2) p.Charcoal += amount;
                    else if (itemId == 3) p.Steel += amount;
                    else if (itemId == 4) p.Coolant += amount;
                    else if (itemId == 5) p.File += amount;
                    break;
            }
        }

        /// <summary>The player's consumables keyed by id, as /login/start's "item" (PlayerData.UpdateItemNum).</summary>
    }
}
