/*
 * Looks up one consumable row by id in the table stored under the ConsumableMaster type name. Load
 * hands "consumable_master" to LoadFromAssetPath.
 */
using System;
using System.Collections.Generic;
using UniLinq;

using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Master
{
	public class ConsumableMasterTable :MasterTableBase<ConsumableMaster>
    {

        static readonly string FileName = "consumable_master";

        public static ConsumableMaster getData(int consumable_id)
        {
            // Returns the first row whose id matches. Throws when the id is absent.
            var Master = from ConsumableMaster data in masters[typeof(ConsumableMaster).Name]
                         where data.Consumable_id == consumable_id
                         select data;
            return Master.ToList().First();
        }


        public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
        {
            LoadFromAssetPath(masterdataDic, FileName);
        }
	}
}
