/*
 * Static lookups over anniversary voice rows stored in
 * MasterTableBase<AnniversaryVoiceMaster>.masters under the row type's name. Load passes the asset
 * dictionary and the "anniversary_voice_master" file name to LoadFromAssetPath.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Master
{
    public class AnniversaryVoiceMasterTable : MasterTableBase<VoiceMaster>
    {
        static readonly string FileName = "anniversary_voice_master";

        /// <summary>
        /// 周年イベント
        /// </summary>
        public static AnniversaryVoiceMaster getData(int anniversary_id)
        {
            // Filters by anniversary id and returns the first match in table order. First throws
            // when no row matches.
            var Master = (from AnniversaryVoiceMaster data in MasterTableBase<AnniversaryVoiceMaster>.masters[typeof(AnniversaryVoiceMaster).Name]
                          where data.Anniversary_id == anniversary_id
                          select data).ToList();
            return Master.First();
        }

        public static List<AnniversaryVoiceMaster> getAll()
        {
            // Casts every stored row, so a row of another type throws InvalidCastException.
            return MasterTableBase<AnniversaryVoiceMaster>.masters[typeof(AnniversaryVoiceMaster).Name].ConvertAll(x => (AnniversaryVoiceMaster)x);
        }

        public static void Load(Dictionary<string, Object> masterdataDic)
        {
            MasterTableBase<AnniversaryVoiceMaster>.LoadFromAssetPath(masterdataDic, FileName);
        }

        void Start()
        {

        }

        void Update()
        {

        }
    }

}
