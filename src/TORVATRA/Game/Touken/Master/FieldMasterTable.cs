/*
 * Loads the field master file and finds field rows by area id, or by area and field id together.
 * Lookups read the list stored under the FieldMaster type name in the inherited masters
 * collection. They take the first or last row in load order, so results depend on how the file is
 * sorted. First and Last throw when nothing matches.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.Master
{
    /// <summary>
    /// FieldMaster Table
    /// </summary>
    public class FieldMasterTable : MasterTableBase<FieldMaster>
    {
        //=====================================================================================================
        #region STATIC_VARIABLE

        //参照するマスターファイル名
        private static readonly string FileName = "field_master";

        #endregion
        //=====================================================================================================
        #region OTHER_STATIC_METHOD

        /*--------------------------------------------------------------------------------------------
        * FieldMasterのエリアIDで一番大きな値を持つFieldMasterを取得
        --------------------------------------------------------------------------------------------*/
        public static FieldMaster getMaxAreaid()
        {
            // Takes the final row in load order; it has the largest area id only when rows are
            // sorted by ascending area id.
            return masters[typeof(FieldMaster).Name].Cast<FieldMaster>().ToList().Last();
        }

        /*--------------------------------------------------------------------------------------------
        * FieldMasterのエリアIDからFieldMasterを取得
        --------------------------------------------------------------------------------------------*/
        public static FieldMaster getData(int area_id)
        {
            // Returns the earliest listed row of the area, that is, the first of its fields to
            // appear in the file.
            return masters[typeof(FieldMaster).Name].Cast<FieldMaster>().Where(x => x.Area_id == area_id).ToList().First();
        }

        /*--------------------------------------------------------------------------------------------
        * FieldMasterのIDからFieldMasterを取得
        --------------------------------------------------------------------------------------------*/
        public static FieldMaster getData(int area_id, int field_id)
        {
            // Matching both ids picks one field; if the pair appears twice, the earlier row is
            // returned.
            return masters[typeof(FieldMaster).Name].Cast<FieldMaster>().Where(x => x.Area_id == area_id && x.Field_id == field_id).First();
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
            // Hands field_master to the inherited LoadFromAssetPath.
            LoadFromAssetPath(masterdataDic, FileName);
        }

        #endregion
    }

}
