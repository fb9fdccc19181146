using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>
    /// The composition screen (Composition/CompositionScript.cs): material swords raise a base sword's
    /// attack, defence, mobility and back by their sword_composition_master values, up to what the base
    /// sword may still gain (its *_up values); and a sword away on training is brought back at once.
    /// </summary>
    sealed partial class Endpoints
    {
        /// <summary>Consumable 9 brings a sword back from training at once (CompositionScript.isBackItemCheck).</summary>
        const int BackItem = 9;

        void MapComposition(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/composition", CompositionList);
            MapWorld(app, "/composition/compose", Compose);
            MapWorld(app, "/home/back", Back);
        }

        /// <summary>
        /// CompositionScript.Initialize: read raw (extreme, equip, sword for the list) and through
        /// ForgeData.ConvJsonText into API.Composition (sword, equip, party, duty), so no list with
        /// entries and no empty string. extreme's leave (swords that may leave for training) and back
        /// (swords away) are read with Count and an index: objects keyed by position.
        /// </summary>
        object CompositionList(Call call)
        {
            Player p = call.Player;
            var leave = p.Swords.Values.Where(s => s.Status == 0 && TrainedForm(call.Master, s) != null).Select(s => s.SerialId);
            return new
            {
                sword = p.SwordsJson(),
                equip = p.EquipsJson(),
                party = p.PartiesJson(),
                duty = p.DutyJson(),
                extreme = new
                {
                    leave = leave.Select((serial, i) => (i, serial)).ToDictionary(e => e.i.ToString(), e => e.serial),
                    back = p.Training.Keys.Select((serial, i) => (i, serial)).ToDictionary(e => e.i.ToString(), e => e.serial),
                },
            };
        }

        /// <summary>
        /// CompositionScript.ComposeAction: base_id, material_id (serial ids joined by commas). A
        /// material that is the base, repeated, in a party, on duty, not free, protected or the
        /// secretary is refused, as is a base that is not free. The materials are gone (their items
        /// back to the player) and the base's values raised; read: sword.sword_id.
        /// </summary>
        object Compose(Call call)
        {
            Player p = call.Player;
            Sword sword = p.SwordOf(call.Int("base_id"));
            string[] ids = (call.Param("material_id") ?? "").Split(',');
            List<Sword> materials = ids.Select(id => int.TryParse(id, out int serial) ? p.SwordOf(serial) : throw new Refused(Status.Param)).ToList();
            if (sword.Status != 0 || materials.Contains(sword) || materials.Distinct().Count() != materials.Count || materials.Any(p.IsBound))
                throw new Refused(Status.Param);

            var ups = materials.Select(m => call.Master.Rows("sword_composition_master").First(r => int.Parse(r[0]) == m.SwordId)).ToList();
            int Gain(int column, int room) => Math.Min(room, ups.Sum(r => int.Parse(r[column])));
            int atk = Gain(1, sword.AtkUp), def = Gain(2, sword.DefUp), mobile = Gain(3, sword.MobileUp), back = Gain(4, sword.BackUp);
            sword.Atk += atk;
            sword.AtkUp -= atk;
            sword.Def += def;
            sword.DefUp -= def;
            sword.Mobile += mobile;
            sword.MobileUp -= mobile;
            sword.Back += back;
            sword.BackUp -= back;
            foreach (Sword material in materials)
            {
                if (material.ItemId is int item) p.Items[item] = p.Items.GetValueOrDefault(item) + 1;
                p.Swords.Remove(material.SerialId);
            }
            return new { sword = sword.ToJson() };
        }

        /// <summary>
        /// CompositionScript.SendBackRequest: serial_id, item_id 9, any time; HomePartyStatus.SendBackRequest:
        /// item_id 0, once the training is due. A sword not away, not due for item 0, or without item 9, is
        /// refused; it comes back in its trained form. Read: item, and sword's sword_id (the trained form)
        /// and old_sword_id.
        /// </summary>
        object Back(Call call)
        {
            Player p = call.Player;
            Sword sword = p.SwordOf(call.Int("serial_id"));
            int item = call.Int("item_id");
            if (!p.Training.TryGetValue(sword.SerialId, out string finishedAt) || (item == 0 ? !Due(finishedAt, call.Now) : item != BackItem))
                throw new Refused(Status.Param);
            if (item == BackItem) p.UseItem(BackItem);

            int oldSwordId = sword.SwordId;
            string[] trained = TrainedForm(call.Master, sword);
            sword.SwordId = int.Parse(trained[0]);
            sword.Symbol = Kiwame;
            sword.Status = 0;
            p.Training.Remove(sword.SerialId);
            var json = sword.ToJson();
            json["old_sword_id"] = oldSwordId.ToString();
            return new { item = p.ItemsJson(), sword = json };
        }
    }
}
