/*
 * Loads the level master file and returns the row for a level, capping requests above MAX_LEVEL at
 * that value.
 */
using UnityEngine;
using UniLinq;
using System.Collections.Generic;

namespace TORVATRA.Game.Touken.Master
{
    public class LevelMasterTable : MasterTableBase<LevelMaster>
    {

        //参照するマスターファイル名
        private static readonly string FileName = "level_master";

        /// <summary>
        /// The upper bound used by getData; being static readonly, it is fixed once the class is
        /// initialised.
        /// </summary>
        public static readonly int MAX_LEVEL = 300;

        public static LevelMaster getData(int level)
        {
            //personalMasterをクライアント側で管理出来ていないので上限値は定数で持っています。
            if (level > MAX_LEVEL) { level = MAX_LEVEL;}
            // For example, a request for level 350 is capped to 300 and returns the level 300 row;
            // there is no lower cap, so level 0 or below makes First throw unless the file has
            // such a row.
            return masters[typeof(LevelMaster).Name].Cast<LevelMaster>().Where(x => x.Level == level).ToList().First();
        }

        //---------------------------------------------------------------------
        /*==============================================================================
       * マスターファイルを読み込んでマスターリストを作成します
       * @params
       * Dictionary<string, object> masterdataDic：マスターデータの入ったList
       =============================================================================*/
        public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
        {
            // Hands level_master to the inherited LoadFromAssetPath.
            LoadFromAssetPath(masterdataDic, FileName);
        }
    }
}
