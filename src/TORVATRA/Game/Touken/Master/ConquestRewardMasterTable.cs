/*
 * Looks up the reward row for a field id in the table stored under the ConquestRewardMaster type
 * name. Load hands "conquest_reward_master" to LoadFromAssetPath.
 */
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UniLinq;

namespace TORVATRA.Game.Touken.Master
{
    public class ConquestRewardMasterTable : MasterTableBase<ConquestRewardMaster>
    {
        static readonly string FileName = "conquest_reward_master";


        /// <summary>
        /// 該当するフィールドの報酬情報を渡す
        /// </summary>
        public static ConquestRewardMaster getData(int field_id)
        {
            // Without ToList, First stops at the first match. It throws when none match.
            var Master = (from ConquestRewardMaster data in masters[typeof(ConquestRewardMaster).Name]
                          where data.Field_id == field_id
                          select data);

            return Master.First();
        }


        public static void Load(Dictionary<string, Object> masterdataDic)
        {
            LoadFromAssetPath(masterdataDic, FileName);
        }
    }
}
