/*
 * Loads the item image master file and finds item image rows by row id, by shop id, or by item id
 * and item type together, or returns them all. Each lookup reads the list stored under the
 * ItemImageMaster type name in the inherited masters collection. The single-row lookups return the
 * first match in load order and throw when none exists.
 */
using UnityEngine;
using UniLinq;
using System.Collections.Generic;

namespace TORVATRA.Game.Touken.Master
{
    /// <summary>
    /// ItemImageMaster Table
    /// </summary>
    public class ItemImageMasterTable : MasterTableBase<ItemImageMaster>
    {
        //参照するマスターファイル名
        private static readonly string FileName = "item_image_master";

        #region OTHER_STATIC_METHOD

        /*--------------------------------------------------------------------------------------------
        * ItemImageMasterからItemのマスターデータを取得
        --------------------------------------------------------------------------------------------*/
        public static ItemImageMaster getDataFromId(int id)
        {
            // Matches on the row's own Id, not on Item_id.
            return masters[typeof(ItemImageMaster).Name].Cast<ItemImageMaster>().Where(x => x.Id == id).ToList().First();
        }

        /*--------------------------------------------------------------------------------------------
        * ItemImageMasterからShop IDでアイテムを取得
        --------------------------------------------------------------------------------------------*/
        public static ItemImageMaster getData(int shopId)
        {
            // If several rows share a shop id, the one listed first is returned.
            return masters[typeof(ItemImageMaster).Name].Cast<ItemImageMaster>().Where(x => x.Shop_id == shopId).ToList().First();
        }

        /*--------------------------------------------------------------------------------------------
       * ItemImageMasterからIDでアイテムを検索
       --------------------------------------------------------------------------------------------*/
        public static ItemImageMaster getData(int itemId, int itemType)
        {
            // Both item id and item type must match; a row with the same item id under another
            // type is skipped.
            return masters[typeof(ItemImageMaster).Name].Cast<ItemImageMaster>().Where(x => x.Item_id == itemId && x.Item_type == itemType).ToList().First();
        }

        /*--------------------------------------------------------------------------------------------
        * ItemImageMasterから全てのマスターデータを取得
        --------------------------------------------------------------------------------------------*/
        public static List<ItemImageMaster> getAll()
        {
            // ConvertAll builds a new list with each entry cast to ItemImageMaster; an entry of
            // another type would make the cast throw.
            return masters[typeof(ItemImageMaster).Name].ConvertAll(x => (ItemImageMaster)x);
        }

        #endregion


        /*==============================================================================
       * マスターファイルを読み込んでマスターリストを作成します
       * @params
       * Dictionary<string, object> masterdataDic：マスターデータの入ったList
       =============================================================================*/
        public static void Load(Dictionary<string, UnityEngine.Object> masterdataDic)
        {
            // Hands item_image_master to the inherited LoadFromAssetPath.
            LoadFromAssetPath(masterdataDic, FileName);
        }
    }
}
