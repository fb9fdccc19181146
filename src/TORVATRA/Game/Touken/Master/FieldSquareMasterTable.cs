/*
 * Loads the field square master file and finds square rows by episode id, narrowed step by step by
 * field id, square id and layer number. Every overload filters the list stored under the
 * FieldSquareMaster type name in the inherited masters collection. It returns the first match in
 * load order, so with broad keys the row that comes first in the file wins. First throws when no
 * row matches.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.Master
{
    /// <summary>
    /// FieldSquareMaster Table
    /// </summary>
    public class FieldSquareMasterTable : MasterTableBase<FieldSquareMaster>
    {
        //=====================================================================================================
        #region STATIC_VARIABLE

        //参照するマスターファイル名
        private static readonly string FileName = "field_square_master";

        #endregion
        //=====================================================================================================
        #region OTHER_STATIC_METHOD

        /*--------------------------------------------------------------------------------------------
        * FieldSquareMasterのエピソードIDからFieldSquareMasterを取得
        --------------------------------------------------------------------------------------------*/
        public static FieldSquareMaster getData(int episode_id)
        {
            // Any square of the episode qualifies; the earliest listed one is returned.
            return masters[typeof(FieldSquareMaster).Name].Cast<FieldSquareMaster>().Where(x => x.Episode_id == episode_id).ToList().First();
        }

        /*--------------------------------------------------------------------------------------------
        * FieldSquareMasterのIDからFieldSquareMasterを取得
        --------------------------------------------------------------------------------------------*/
        public static FieldSquareMaster getData(int episode_id, int field_id)
        {
            // Returns the first square of the given field, whatever its layer or square id.
            return masters[typeof(FieldSquareMaster).Name].Cast<FieldSquareMaster>().Where(x => x.Episode_id == episode_id && x.Field_id == field_id).ToList().First();
        }

        /*--------------------------------------------------------------------------------------------
        * FieldSquareMasterのIDからFieldSquareMasterを取得
        --------------------------------------------------------------------------------------------*/
        public static FieldSquareMaster getData(int episode_id, int field_id, int square_id)
        {
            // Layer is not compared, so on a multi-layer field a square id present on several
            // layers returns the row from whichever layer is listed first.
            return masters[typeof(FieldSquareMaster).Name].Cast<FieldSquareMaster>().Where(x => x.Episode_id == episode_id && x.Field_id == field_id && x.Square_id == square_id).ToList().First();
        }


        //レイヤー情報
        public static FieldSquareMaster getData(int episode_id, int field_id, int layer_num, int square_id)
        {
            // Adds Layer_num to the key so squares on different layers are told apart; a repeated
            // four-part key still yields the earlier row.
            return masters[typeof(FieldSquareMaster).Name].Cast<FieldSquareMaster>().Where(x => x.Episode_id == episode_id && x.Field_id == field_id && x.Layer_num == layer_num && x.Square_id == square_id).ToList().First();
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
            // Hands field_square_master to the inherited LoadFromAssetPath.
            LoadFromAssetPath(masterdataDic, FileName);
        }

        #endregion
    }

}
