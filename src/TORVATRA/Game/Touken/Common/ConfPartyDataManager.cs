using UnityEngine;
using TORVATRA.Game.Touken.Expedition;
using LitJson;
using System.Collections.Generic;

namespace TORVATRA.Game.Touken.Common
{
    /**
    * @file ConfPartyDataManager.cs
    * @brief 部隊データの受け渡し
    */
    public class ConfPartyDataManager : SingletonMonoBehaviour<ConfPartyDataManager>
    {
        /**
         * 部隊データ (部隊番号がキー, 1から)
         */
        public Dictionary<int, PartyStatusData> party = new Dictionary<int, PartyStatusData>();

        /**
        * @brief 初期化処理
        * @param 
        * @return 
        */
        public void Awake()
        {
            // Set at boot and read on the home and expedition screens, so it is kept across scene
            // loads.
            DontDestroyOnLoad(gameObject);
        }

        /**
         * @brief レスポンスの部隊データで更新
         * @param json "party" を持つレスポンス
         * @return 
         */
        public void SetInfo(JsonData json)
        {
            if (!json.Contains("party"))
            {
                return;
            }

            JsonData partyJson = json["party"];

            // Each entry carries its own party_no, so the entries may come as an object keyed by
            // party number or as an array.
            for (int i = 0; i < partyJson.Count; i++)
            {
                int partyNo = int.Parse(partyJson[i]["party_no"].ToString());
                if (!party.ContainsKey(partyNo))
                {
                    party[partyNo] = ScriptableObject.CreateInstance<PartyStatusData>();
                }
                party[partyNo].SetParams(partyJson[i]);
            }
        }

        /**
         * @brief 部隊データ取得
         * @param partyNo 部隊番号 (1から)
         * @return PartyStatusData
         */
        public PartyStatusData getPartyData(int partyNo)
        {
            return party[partyNo];
        }
    }
}
