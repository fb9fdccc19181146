/*
 * Loads the event square master file and finds square rows by area id, narrowed by field, square
 * and layer numbers. Each getData overload filters the list stored under the EventSquareMaster
 * type name in the inherited masters collection. It returns the first match in load order and
 * throws when none matches.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using System;

/// <summary>
/// EventSquareMaster Table
/// </summary>
public class EventSquareMasterTable : MasterTableBase<EventSquareMaster>
{
    //=====================================================================================================
    #region STATIC_VARIABLE

    //参照するマスターファイル名
    private static readonly string FileName = "event_square_master";

    #endregion
    //=====================================================================================================
    #region OTHER_STATIC_METHOD

    /*--------------------------------------------------------------------------------------------
    * EventSquareMasterのエリアIDからEventSquareMasterを取得
    --------------------------------------------------------------------------------------------*/
    public static EventSquareMaster getData(int area_id)
    {
        // Returns the first square listed for the area, regardless of field, layer or square id.
        return masters[typeof(EventSquareMaster).Name].Cast<EventSquareMaster>().Where(x => x.Area_id == area_id).ToList().First();
    }

    /*--------------------------------------------------------------------------------------------
    * EventSquareMasterのIDからEventSquareMasterを取得
    --------------------------------------------------------------------------------------------*/
    public static EventSquareMaster getData(int event_id, int field_id, int square_id)
    {
        // The event_id argument is compared with Area_id. Layer is not part of this key, so when a
        // square id repeats across layers, the row from the first listed layer is returned.
        return masters[typeof(EventSquareMaster).Name].Cast<EventSquareMaster>().Where(x => x.Area_id == event_id && x.Field_id == field_id && x.Square_id == square_id).ToList().First();
    }


     //レイヤー情報
    public static EventSquareMaster getData(int episode_id, int field_id, int layer_num, int square_id)
    {
        // The episode_id argument is likewise matched against Area_id; this is the only overload
        // that tells layers apart.
        return masters[typeof(EventSquareMaster).Name].Cast<EventSquareMaster>().Where(x => x.Area_id == episode_id && x.Field_id == field_id && x.Layer_num == layer_num && x.Square_id == square_id).ToList().First();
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
        // Hands event_square_master to the inherited LoadFromAssetPath.
        LoadFromAssetPath(masterdataDic, FileName);
    }

    #endregion
}
