/*
 * Looks up one conquest row by id in the table stored under the ConquestMaster type name. Load
 * hands "conquest_master" to LoadFromAssetPath.
 */
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UniLinq;

namespace TORVATRA.Game.Touken.Master
{
    public class ConquestMasterTable : MasterTableBase<ConquestMaster>
    {
        static readonly string FileName = "conquest_master";

        /// <summary>
        /// 該当する戦の情報を渡す
        /// </summary>
        public static ConquestMaster getData(int conquest_id)
        {
            // Returns the first match in table order. First throws when the id is absent.
            var Master = (from ConquestMaster data in masters[typeof(ConquestMaster).Name]
                          where data.Conquest_id == conquest_id
                          select data).ToList();

            return Master.First();
        }


        public static void Load(Dictionary<string, Object> masterdataDic)
        {
            LoadFromAssetPath(masterdataDic, FileName);
        }
    }
}
