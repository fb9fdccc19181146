using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Routing;

namespace GameServer
{
    /// <summary>Equipment making and scrapping (Produce/ProduceScript.cs).</summary>
    sealed partial class Endpoints
    {
        /// <summary>The least and most of each resource one make takes (ForgeMaterial's MATERIAL_NUM_MIN_, MATERIAL_NUM_MAX_PRODUCE_).</summary>
        const int ProduceMin = 50, ProduceMax = 299;

        void MapProduce(IEndpointRouteBuilder app)
        {
            MapWorld(app, "/produce", Produce);
            MapWorld(app, "/produce/start", ProduceStart);
            MapWorld(app, "/produce/continue", ProduceContinue);
            MapWorld(app, "/equip/destroy", DestroyEquip);
        }

        /// <summary>
        /// The "resource" object (API.Produce.ResourceClass and its twins): strings, as ProduceContinue maps
        /// it without ForgeData.ConvJsonText; max_resource from level_master's Resource_limit.
        /// </summary>
        static Dictionary<string, object> ResourceJson(Player p, MasterData master)
        {
            string limit = master.Rows("level_master").FirstOrDefault(r => r[0] == p.Level.ToString())?[2];
            return new Dictionary<string, object>
            {
                ["bill"] = p.Bill.ToString(), ["charcoal"] = p.Charcoal.ToString(), ["steel"] = p.Steel.ToString(),
                ["coolant"] = p.Coolant.ToString(), ["file"] = p.File.ToString(), ["max_resource"] = limit, ["recovered_at"] = null,
            };
        }

        /// <summary>ProduceScript.Initialize and after each make or scrap: resource, equip and sword keyed by serial id.</summary>
        object Produce(Call call)
        {
            Player p = call.Player;
            return new { resource = ResourceJson(p, call.Master), equip = p.EquipsJson(), sword = p.SwordsJson() };
        }

        /// <summary>
        /// The made pieces: charcoal, steel, coolant, file (each 50 to 299, times the count held),
        /// consumable_id (empty or a held one, used once). Room for the count beside the equipment the
        /// player holds (horses not counted, as the client counts). Each piece is an equip_master row other
        /// than a horse, at random among those whose Rarity is at most the amounts' sum / 200 (at least 1).
        /// </summary>
        List<Equip> Make(Call call, int count)
        {
            Player p = call.Player;
            int[] amounts = { call.Int("charcoal"), call.Int("steel"), call.Int("coolant"), call.Int("file") };
            int[] held = { p.Charcoal, p.Steel, p.Coolant, p.File };
            string token = call.Param("consumable_id");
            int item = string.IsNullOrEmpty(token) ? 0 : call.Int("consumable_id");
            int owned = p.Equips.Values.Count(e => EquipRow(call.Master, e.EquipId)[3] != HorseType.ToString());
            if (amounts.Any(a => a < ProduceMin || a > ProduceMax) || amounts.Where((a, i) => a * count > held[i]).Any()
                || owned + count > p.MaxEquip || (item != 0 && p.Items.GetValueOrDefault(item) <= 0))
                throw new Refused(Status.Param);
            p.Charcoal -= amounts[0] * count;
            p.Steel -= amounts[1] * count;
            p.Coolant -= amounts[2] * count;
            p.File -= amounts[3] * count;
            if (item != 0) p.Items[item]--;
            var rows = call.Master.Rows("equip_master").Where(r => r[3] != HorseType.ToString()).ToList();
            var fitting = rows.Where(r => int.Parse(r[4]) <= Math.Max(1, amounts.Sum() / 200)).ToList();
            var made = new List<Equip>();
            for (int i = 0; i < count; i++)
            {
                string[] row = (fitting.Count > 0 ? fitting : rows)[Random.Shared.Next(fitting.Count > 0 ? fitting.Count : rows.Count)];
                var equip = new Equip { SerialId = p.NextSerialId++, EquipId = int.Parse(row[0]), Soldier = int.Parse(row[11]) };
                p.Equips[equip.SerialId] = equip;
                made.Add(equip);
            }
            return made;
        }

        /// <summary>ProduceScript.StartCreateEquipment: one piece. Reply (ProduceStart): success "1", resource, equip_id, serial_id.</summary>
        object ProduceStart(Call call)
        {
            Equip equip = Make(call, 1)[0];
            return new
            {
                success = "1", resource = ResourceJson(call.Player, call.Master),
                equip_id = equip.EquipId.ToString(), serial_id = equip.SerialId.ToString(),
            };
        }

        /// <summary>ProduceScript.StartTenCreateEquipment: ten pieces. Reply (ProduceContinue): resource, equip a list of equip_id, serial_id.</summary>
        object ProduceContinue(Call call)
        {
            var made = Make(call, 10);
            return new
            {
                resource = ResourceJson(call.Player, call.Master),
                equip = made.Select(e => new { equip_id = e.EquipId.ToString(), serial_id = e.SerialId.ToString() }).ToList(),
            };
        }

        /// <summary>
        /// ProduceScript.DestroyEquip: serial_ids, comma-joined; each held, distinct and worn by no sword. The
        /// pieces go and their equip_master Dispose* amounts come back. Reply (ProduceDestroy): resource.
        /// </summary>
        object DestroyEquip(Call call)
        {
            Player p = call.Player;
            string[] ids = (call.Param("serial_ids") ?? "").Split(',');
            var equips = ids.Select(id => int.TryParse(id, out int serial) ? p.EquipOf(serial) : throw new Refused(Status.Param)).ToList();
            if (equips.Distinct().Count() != equips.Count || equips.Any(e => p.IsWorn(e.SerialId)))
                throw new Refused(Status.Param);
            foreach (Equip equip in equips)
            {
                string[] row = EquipRow(call.Master, equip.EquipId);
                p.Charcoal += int.Parse(row[12]);
                p.Steel += int.Parse(row[13]);
                p.Coolant += int.Parse(row[14]);
                p.File += int.Parse(row[15]);
                p.Equips.Remove(equip.SerialId);
            }
            return new { resource = ResourceJson(p, call.Master) };
        }
    }
}
