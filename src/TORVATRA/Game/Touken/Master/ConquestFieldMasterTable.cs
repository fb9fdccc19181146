/*
 * Static lookups over conquest field rows stored under the ConquestFieldMaster type name, by field
 * id alone or with a conquest id. Load hands "conquest_field_master" to LoadFromAssetPath.
 */
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UniLinq;

namespace TORVATRA.Game.Touken.Master
{
    public class ConquestFieldMasterTable : MasterTableBase<ConquestFieldMaster>
    {
        static readonly string FileName = "conquest_field_master";

        /// <summary>
        /// フィールドマスタを渡す
        /// </summary>
        public static ConquestFieldMaster getData(int field_id)
        {
            // Ignores the conquest id. If two conquests share a field id, the first row in table
            // order wins. First throws when none match.
            var Master = (from ConquestFieldMaster data in masters[typeof(ConquestFieldMaster).Name]
                          where data.Field_id == field_id
                          select data).ToList();

            return Master.First();
        }


        public static ConquestFieldMaster getData(int conquest_id , int field_id)
        {
            // Both ids must match. Throws when no row matches.
            var Master = (from ConquestFieldMaster data in masters[typeof(ConquestFieldMaster).Name]
                          where data.Conquest_id == conquest_id && data.Field_id == field_id
                          select data).ToList();

            return Master.First();
        }


        public static void Load(Dictionary<string, Object> masterdataDic)
        {
            LoadFromAssetPath(masterdataDic, FileName);
        }
    }
}
