/*
 * Loads the event master file and looks up events by id, plus a helper that reports an event's
 * Event_Type, or 0 when no positive id is given. Both go through getData, which matches the event
 * id against each row's Area_id.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;


/// <summary>
/// EventMaster Table
/// </summary>
public class EventMasterTable : MasterTableBase<EventMaster>
{
    //=====================================================================================================
    #region STATIC_VARIABLE

    //参照するマスターファイル名
    private static readonly string FileName = "event_master";

    #endregion
    //=====================================================================================================
    #region OTHER_STATIC_METHOD

    /*--------------------------------------------------------------------------------------------
    * get EventMasterData 
    --------------------------------------------------------------------------------------------*/

    public static EventMaster getData(int event_id)
    {
        // The event id is compared with Area_id, so an event row is found only when its Area_id
        // holds that id; First throws when no row matches.
        return masters[typeof(EventMaster).Name].Cast<EventMaster>().Where(x => x.Area_id == event_id).ToList().First();
    }
    /// <summary>
    /// イベントのquest_typeを返します
    /// </summary>
    /// <param name="eventID">イベントの event_id</param>
    /// <returns>イベントのEvent_Type。eventIDが0以下の場合は0</returns>
    
    public static int GetEventQuestType(int eventID)
    {
        // Zero and negative ids skip the lookup and fall through to return 0.
        if( 0 < eventID )
        {
            EventMaster eventMaster = EventMasterTable.getData(eventID);
            if(eventMaster != null)
            {
                // Runs the same lookup a second time instead of reusing eventMaster; both calls
                // return the same first match.
                return getData(eventID).Event_Type;
            }
        }
        // 指定が無い場合は0を返す
        return 0;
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
        // Hands event_master to the inherited LoadFromAssetPath.
        LoadFromAssetPath(masterdataDic, FileName);
    }

    #endregion
}
