/*
 * Static lookups over equipment rows stored under the EquipMaster type name. Rows are found either
 * by exact id or as every row with an id above 10000. Load hands "equip_master" to
 * LoadFromAssetPath.
 */
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Master
{
    public class EquipMasterTable : MasterTableBase<EquipMaster>
    {

        static readonly string FileName = "equip_master";

        public static EquipMaster getData(int equip_id)
        {
            // Returns the first match in table order. First throws when the id is absent.
            List<EquipMaster> Master = (from EquipMaster data in masters[typeof(EquipMaster).Name]
                                        where data.EquipId == equip_id
                                        select data).ToList();

            return Master.First();
        }

        /// <summary>
        /// 騎乗装備限定 (> 10000)
        /// </summary>
        /// <returns></returns>
        public static EquipMaster[] getHorse()
        {
            // The comparison is strict, so 10000 itself is left out and 10001 is included. The
            // result is an empty array when nothing matches.
            IEnumerable<EquipMaster> Master = (from EquipMaster data in masters[typeof(EquipMaster).Name]
                                               where data.EquipId > 10000
                                               select data);

            return Master.ToArray();
        }

        public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
        {
            LoadFromAssetPath(masterdataDic, FileName);
        }
    }
}
