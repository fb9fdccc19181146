/*
 * Loads the formation master file and looks up a formation row by its id, reading the list stored
 * under the FormationMaster type name in the inherited masters collection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniLinq;

namespace TORVATRA.Game.Touken.Master
{
    /// <summary>
    /// FormationMaster Table
    /// </summary>
    public class FormationMasterTable : MasterTableBase<FormationMaster>
    {
        //=====================================================================================================
        #region STATIC_VARIABLE

        //参照するマスターファイル名
        private static readonly string FileName = "formation_master";

        #endregion
        //=====================================================================================================
        #region OTHER_STATIC_METHOD

        /*--------------------------------------------------------------------------------------------
         * formationマスターからformationIdでマスターデータを取得
        --------------------------------------------------------------------------------------------*/
        public static FormationMaster getData(int formation_id)
        {
            // Returns the first row with that Formation_id in load order; an id with no row makes
            // First throw, so callers must pass an id the file contains.
            return masters[typeof(FormationMaster).Name].Cast<FormationMaster>().Where(x => x.Formation_id == formation_id).ToList().First();
        }
        #endregion

        //=====================================================================================================
        #region STATIC_METHOD
        /*==============================================================================
       * マスターファイルを読み込んでマスターリストを作成します。
       * @params
       * Dictionary<string, object> masterdataDic：マスターデータの入ったList
       =============================================================================*/
        public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
        {
            // Hands formation_master to the inherited LoadFromAssetPath.
            LoadFromAssetPath(masterdataDic, FileName);
        }
        #endregion
    }
}
