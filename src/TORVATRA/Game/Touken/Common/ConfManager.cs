/*
 * Persistent store for shared settings. It exposes PlayerData and a list of home-play scene ids
 * that callers add to, read from the front and remove by value. Awake resets isGamePlay and
 * creates the list, so the list methods depend on Awake having run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Common
{
    /**
    * @file ConfManager.cs
    * @brief 共通の設定を保存している場所
    */
    public class ConfManager : SingletonMonoBehaviour<ConfManager>
    {
        public PlayerData PlayerData; //!< 設定ファイルの中を見たいとき公開。基本Getterを使って取るべき
        List<int> _homePlaySceneIDs; //!< 本丸演出中のシーン番号リスト
        /**
         * @brief リストのゲッター
         */
        public List<int> HomePlaySceneIDs
        {
            get { return _homePlaySceneIDs; }
        }

        /**
        * @brief 初期化処理
        * @param 
        * @return 
        */
        public void Awake()
        {
            // Runs for each instance, so every fresh start has isGamePlay false and an empty id
            // list.
            PlayerData.isGamePlay = false;
            _homePlaySceneIDs = new List<int>();
        }

        /**
        * @brief 初期追加処理
        * @param 
        * @return 
        */
        public void Start()
        {
            DontDestroyOnLoad(gameObject);
        }

        /**
         * @brief リストをチェック
         */
        public bool isHomePlayScene()
        {
            // True while at least one id is stored.
            return _homePlaySceneIDs.Count > 0;
        }

        /**
         * @brief リストに問題のIDを格納する
         */
        public void AddHomePlaySceneID(int sceneID)
        {
            _homePlaySceneIDs.Add(sceneID);
        }

        /**
         * @brief リストからIDを取得
         */
        public int GetHomePlaySceneID()
        {
            // Returns the earliest added id without removing it; the indexer throws on an empty
            // list, so check isHomePlayScene first.
            int sceneID = _homePlaySceneIDs[0];
            return sceneID;
        }

        /**
         * @brief リストから該当のIDを削除する
         */
        public void RemoveHomePlaySceneID(int sceneID)
        {
            // List.Remove drops only the first matching entry, so an id that was added twice stays
            // in the list once.
            _homePlaySceneIDs.Remove(sceneID);
        }
    }
}
