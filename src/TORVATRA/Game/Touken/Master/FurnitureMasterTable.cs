/*
 * Loads the furniture master file and answers four queries over it: one row by furniture id, the
 * last row, every row of furniture type 1, or every row. All of them read the list stored under
 * the FurnitureMaster type name in the inherited masters collection. The single-row lookups throw
 * when nothing is found, while the array queries return an empty array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UniLinq;

namespace TORVATRA.Game.Touken.Master
{
    /// <summary>
    /// FurnitureMaster Table
    /// </summary>
    public class FurnitureMasterTable : MasterTableBase<FurnitureMaster>
    {
        //=====================================================================================================
        #region STATIC_VARIABLE

        //参照するマスターファイル名
        private static readonly string FileName = "furniture_master";

        #endregion
        //=====================================================================================================
        #region OTHER_STATIC_METHOD

        /*--------------------------------------------------------------------------------------------
         * furnitureマスターからfurnitureIdでマスターデータを取得
        --------------------------------------------------------------------------------------------*/
        public static FurnitureMaster getData(int furniture_id)
        {
            // First match in load order; a duplicated id returns the earlier row.
            return masters[typeof(FurnitureMaster).Name].Cast<FurnitureMaster>().Where(x => x.Furniture_id == furniture_id).ToList().First();
        }

        /*--------------------------------------------------------------------------------------------
         * furnitureマスターから最も大きなfurnitureIDを取得
        --------------------------------------------------------------------------------------------*/
        public static FurnitureMaster getMaxFurnitureId()
        {
            // Returns the last row as loaded, which carries the largest furniture id only if the
            // file is in ascending id order; it throws on an empty list.
            return masters[typeof(FurnitureMaster).Name].Cast<FurnitureMaster>().ToList().Last();
        }

        /*--------------------------------------------------------------------------------------------
         * 家具マスターから家具タイプ1の家具マスターを全て取ってくる
        --------------------------------------------------------------------------------------------*/
        public static FurnitureMaster[] getFurnitureTypeNum()
        {
            // Returns the rows whose Furniture_type is 1, in load order, as a new array; rows of
            // any other type value are left out.
            return masters[typeof(FurnitureMaster).Name].Cast<FurnitureMaster>().Where(x => x.Furniture_type == 1).ToArray();
        }

        /*--------------------------------------------------------------------------------------------
         * 家具マスターを全て取ってくる
        --------------------------------------------------------------------------------------------*/
        public static FurnitureMaster[] getFurnitures()
        {
            // ToArray builds a new array on each call, so reordering it leaves the stored list
            // alone, though the rows in it are the same objects.
            return masters[typeof(FurnitureMaster).Name].Cast<FurnitureMaster>().ToArray();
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
            // Hands furniture_master to the inherited LoadFromAssetPath.
            LoadFromAssetPath(masterdataDic, FileName);
        }
        #endregion
    }
}
