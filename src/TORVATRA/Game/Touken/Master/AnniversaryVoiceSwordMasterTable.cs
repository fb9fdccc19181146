/*
 * Static lookups over anniversary voice rows for each sword, read from
 * MasterTableBase<AnniversaryVoiceSwordMaster>.masters under the row type's name. The rows are
 * found by anniversary id alone or together with a sword id. Load passes the asset dictionary and
 * the "anniversary_voice_sword_master" file name to LoadFromAssetPath.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Master
{
    public class AnniversaryVoiceSwordMasterTable : MonoBehaviour
    {
        static readonly string FileName = "anniversary_voice_sword_master";

        /// <summary>
        /// 周年IDに該当するデータを渡す
        /// </summary>
        public static List<AnniversaryVoiceSwordMaster> getData(int anniversary_id)
        {
            // Returns every row for the anniversary, in table order. It returns an empty list when
            // none match.
            var Master = (from AnniversaryVoiceSwordMaster data in MasterTableBase<AnniversaryVoiceSwordMaster>.masters[typeof(AnniversaryVoiceSwordMaster).Name]
                          where data.Anniversary_id == anniversary_id
                          select data).ToList();
            return Master;
        }

        /// <summary>
        /// 周年IDと刀剣IDに該当するデータを渡す
        /// </summary>
        public static AnniversaryVoiceSwordMaster getData(int anniversary_id , int sword_id)
        {
            // Both ids must match. When several rows match, the first in table order is returned.
            // When none match, First throws.
            var Master = (from AnniversaryVoiceSwordMaster data in MasterTableBase<AnniversaryVoiceSwordMaster>.masters[typeof(AnniversaryVoiceSwordMaster).Name]
                          where data.Anniversary_id == anniversary_id && data.Sword_id == sword_id
                          select data).ToList();
            return Master.First();
        }

        public static List<AnniversaryVoiceSwordMaster> getAll()
        {
            // Casts each stored row, so a row of another type throws.
            return MasterTableBase<AnniversaryVoiceSwordMaster>.masters[typeof(AnniversaryVoiceSwordMaster).Name].ConvertAll(x => (AnniversaryVoiceSwordMaster)x);
        }

        public static void Load(Dictionary<string, Object> masterdataDic)
        {
            MasterTableBase<AnniversaryVoiceSwordMaster>.LoadFromAssetPath(masterdataDic, FileName);
        }
        

        void Start()
        {

        }

        void Update()
        {

        }
    }
}
