/*
 * Persistent singleton holding expedition data shared across scenes; Awake clears the finished
 * state and the pigeon flag before keeping the object alive across loads.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Expedition;
using TORVATRA.Game.Touken.Common;
using LitJson;

namespace TORVATRA.Game.Touken.Common
{
    /**
    * @file ConfConquestManager.cs
    * @brief 遠征用スクリプト
    */
    public class ConfConquestManager : SingletonMonoBehaviour<ConfConquestManager>
    {
        public ConquestData ConquestData;
        public ConquestFinishedData FinishData;
        public ConquestCanceledData CancelData;
        public bool UsePigeonFlg = false;

        public JsonData conquestCompleteReceiveData; //!< 遠征の帰還処理で使うJsonData

        /**
        * @brief 初期化処理
        * @param 
        * @return 
        */
        public void Awake()
        {
            // Because this is reset here, a newly awakened instance never starts out reporting a
            // finished expedition.
            FinishData.completed = false;
            FinishData.finished_party_no = 0;
            UsePigeonFlg = false ;
            
            DontDestroyOnLoad(gameObject);
        }

    }
}
