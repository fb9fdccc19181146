/*
 * Reads the event field master file into a shared list and answers lookups over it; each
 * EventFieldMaster row holds one field's area id, field id, name, caption, difficulty, drop text
 * and level limit. Load hands the file name to the inherited LoadFromAssetPath. The lookups read
 * whatever list sits under the EventFieldMaster type name in the inherited masters collection.
 * They return the first or last row in load order rather than searching for extremes.
 * GetSelectedFieldItem turns one row's drop text into a list of LitJson objects, one per reward
 * choice.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using System;
using LitJson;

/// <summary>
/// EventFieldMaster Table
/// </summary>
public class EventFieldMasterTable : MasterTableBase<EventFieldMaster>
{
    //=====================================================================================================
    #region STATIC_VARIABLE

    //参照するマスターファイル名
    private static readonly string FileName = "event_field_master";

    #endregion
    //=====================================================================================================
    #region OTHER_STATIC_METHOD

    /*--------------------------------------------------------------------------------------------
    * EventFieldMasterのエリアIDで一番大きな値を持つEventFieldMasterを取得
    --------------------------------------------------------------------------------------------*/
    public static EventFieldMaster getMaxAreaid()
    {
        // Takes the last row in load order without comparing area ids, so it holds the largest
        // area id only if the file lists rows in ascending area order; an empty list makes Last
        // throw.
        return masters[typeof(EventFieldMaster).Name].Cast<EventFieldMaster>().ToList().Last();
    }

    /*--------------------------------------------------------------------------------------------
    * EventFieldMasterのエリアIDからEventFieldMasterを取得
    --------------------------------------------------------------------------------------------*/
    public static EventFieldMaster getData(int area_id)
    {
        // Returns the first row in load order whose Area_id matches, even when the area has
        // several fields; First throws when no row matches.
        return masters[typeof(EventFieldMaster).Name].Cast<EventFieldMaster>().Where(x => x.Area_id == area_id).ToList().First();
    }

    /*--------------------------------------------------------------------------------------------
    * EventFieldMasterのIDからEventFieldMasterを取得
    --------------------------------------------------------------------------------------------*/
    public static EventFieldMaster getData(int area_id, int field_id)
    {
        // Narrows by both area and field id; if the pair repeats, the earliest row wins, and no
        // match makes First throw.
        return masters[typeof(EventFieldMaster).Name].Cast<EventFieldMaster>().Where(x => x.Area_id == area_id && x.Field_id == field_id).First();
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
        // Passes only the file name; which entry of masterdataDic is read is up to the inherited
        // LoadFromAssetPath.
        LoadFromAssetPath(masterdataDic, FileName);
    }

    #endregion
}

/// <summary>
/// EventFieldMaster
/// </summary>
public class EventFieldMaster : MasterBase
{
    private int area_id;
    private int field_id;
    private string field_name;
    private string caption;
    private int difficulty;
    private string drop_item;       //ドロップアイテム
    private int limit_level;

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

    public string Field_name
    {
        get { return field_name; }
        set { this.field_name = value; }
    }

    public string Caption
    {
        get
        {
            // Turns each two-character backslash-n sequence in the stored text into a real line
            // break on every read; a null caption makes this getter throw, because Replace is
            // called on it.
            return caption.Replace( "\\n", "\n" );
        }
        set { this.caption = value; }
    }

    public int Difficulty
    {
        get { return difficulty; }
        set { this.difficulty = value; }
    }

    public string Drop_item
    {
        get { return drop_item; }
        set { this.drop_item = value; }
    }

    public int Limit_level
    {
        get { return limit_level; }
        set { this.limit_level = value; }
    }

    /// <summary>
    /// 選択可能アイテムJSON変換
    /// </summary>
    /// <returns>選択可能リワード</returns>
    public List<JsonData> GetSelectedFieldItem()
    {
        // The list is created up front so that an empty or null drop text returns an empty list
        // rather than null.
        List<JsonData> rewards = new List<JsonData>();

        string dropText = this.Drop_item;
        if( string.IsNullOrEmpty( dropText ) )
        {
            return rewards;
        }

        // Two or more brace-delimited objects joined by a semicolon mark the multiple-choice form;
        // anything else is parsed as one JSON value.
        if( dropText.Contains( "};{" ) )
        {
            //--- 複数回選択できるケース
            string[] parts = dropText.Split( new char[] { '}' } );

            // For a drop text such as {"a":1;"b":2};{"a":3;"b":4}, splitting on the closing brace
            // gives three pieces, the last one empty; the first piece has its semicolons turned
            // into commas and its brace restored, giving {"a":1,"b":2}.
            JsonData first = JsonMapper.ToObject( parts[0].Replace( ";", "," ) + "}" );
            // The second piece begins with the semicolon that joined it to the first, so ";{" is
            // reduced to "{" before the remaining semicolons become commas, giving {"a":3,"b":4}.
            JsonData second = JsonMapper.ToObject( parts[1].Replace( ";{", "{" ).Replace( ";", "," ) + "}" );
            rewards.Add( first );
            rewards.Add( second );

            // Adds at most a third and fourth object, so objects past the fourth are ignored. The
            // index + 1 check skips the empty piece left after the final closing brace: three
            // objects give four pieces, and only index 2 is parsed. The split needs each object to
            // be flat, with no "}" inside it.
            for( int index = 2; index < 4 && index + 1 < parts.Length; index++ )
            {
                rewards.Add( JsonMapper.ToObject( parts[index].Replace( ";{", "{" ).Replace( ";", "," ) + "}" ) );
            }
        }
        else
        {
            //--- １回のケース
            rewards.Add( JsonMapper.ToObject( dropText.Replace( ";", "," ) ) );
        }

        return rewards;
    }
}
