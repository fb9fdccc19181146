/*
 * Loads the event layer master file and looks up layer rows; each row ties an area id, field id
 * and layer number to a layer name, category and BGM id. Every lookup filters the list stored
 * under the EventLayerMaster type name in the inherited masters collection. It returns the first
 * or last match in load order. The "max" methods therefore depend on the file's sort order: area
 * id for getMaxAreaid, and layer number within an area or field for getMaxLayerNum. First and Last
 * throw when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using System;

/// <summary>
/// EventLayerMaster Table
/// </summary>
public class EventLayerMasterTable : MasterTableBase<EventLayerMaster>
{
    //=====================================================================================================
    #region STATIC_VARIABLE

    //参照するマスターファイル名
    private static readonly string FileName = "event_layer_master";

    #endregion
    //=====================================================================================================
    #region OTHER_STATIC_METHOD

    /*--------------------------------------------------------------------------------------------
    * EventLayerMasterのエリアIDで一番大きな値を持つEventLayerMasterを取得
    --------------------------------------------------------------------------------------------*/
    public static EventLayerMaster getMaxAreaid()
    {
        // Picks the last row overall, not a row found by comparing Area_id values.
        return masters[typeof(EventLayerMaster).Name].Cast<EventLayerMaster>().ToList().Last();
    }

    /*--------------------------------------------------------------------------------------------
    * EventLayerMasterのエリアIDからEventLayerMasterを取得
    --------------------------------------------------------------------------------------------*/
    public static EventLayerMaster getData(int area_id)
    {
        // Returns the earliest listed row of the area, whichever field or layer it belongs to.
        return masters[typeof(EventLayerMaster).Name].Cast<EventLayerMaster>().Where(x => x.Area_id == area_id).ToList().First();
    }

    /*--------------------------------------------------------------------------------------------
    * EventLayerMasterのIDからEventLayerMasterを取得
    --------------------------------------------------------------------------------------------*/
    public static EventLayerMaster getData(int area_id, int field_id)
    {
        // With several layers per field, this yields the first layer listed for that area and
        // field.
        return masters[typeof(EventLayerMaster).Name].Cast<EventLayerMaster>().Where(x => x.Area_id == area_id && x.Field_id == field_id).First();
    }

    public static EventLayerMaster getData(int area_id, int field_id, int layer_num)
    {
        // Uses the full three-part key; a duplicated key returns the earlier row.
        return masters[typeof(EventLayerMaster).Name].Cast<EventLayerMaster>().Where(x => x.Area_id == area_id && x.Field_id == field_id && x.Layer_num == layer_num).First();
    }

    public static EventLayerMaster getMaxLayerNum(int area_id)
    {
        // For example, rows for area 2 listed with layers 1, 2, 3 return the layer 3 row; if the
        // same rows were listed 3, 1, 2, the layer 2 row would come back.
        return masters[typeof(EventLayerMaster).Name].Cast<EventLayerMaster>().Where(x => x.Area_id == area_id).ToList().Last();
    }
    public static EventLayerMaster getMaxLayerNum(int area_id, int field_id)
    {
        // Same rule narrowed to one field: the last matching row in load order stands for the
        // highest layer.
        return masters[typeof(EventLayerMaster).Name].Cast<EventLayerMaster>().Where(x => x.Area_id == area_id && x.Field_id == field_id).ToList().Last();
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
        // Hands event_layer_master to the inherited LoadFromAssetPath.
        LoadFromAssetPath(masterdataDic, FileName);
    }

    #endregion
}

/// <summary>
/// EventLayerMaster
/// </summary>
public class EventLayerMaster : MasterBase
{
    private int area_id;
    private int field_id;
    private int layer_num;
    private string layer_name;
    private int category;
    private int bgm_id;

    public int Area_id
    {
        get { return area_id; }
        set { this.area_id = value; }
    }

    public int Field_id
    {
        get { return field_id; }
        set { this.field_id = value; }
    }

    public int Layer_num
    {
        get { return layer_num; }
        set { this.layer_num = value; }
    }

    public string Layer_name
    {
        get { return layer_name; }
        set { this.layer_name = value; }
    }

    public int Category
    {
        get { return category; }
        set { this.category = value; }
    }

    public int Bgm_id
    {
        get { return bgm_id; }
        set { this.bgm_id = value; }
    }
}
