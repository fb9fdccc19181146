/*
 * Holds server-driven lists of letters, left letters and back records, filled by SetInfo from an
 * "evolution" JSON node, and answers checks and lookups over them. Each SetInfo call adds at most
 * one entry of each kind and never clears a list, so repeated calls accumulate entries. Letters
 * are read from the front and stay until removeLetterData is called, while left letters are
 * removed as they are fetched. Back records are found by serial id, or by a finish time earlier
 * than ApptimeManager's now. returnList is exposed only through its property; none of these
 * methods read or change it.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Expedition;
using TORVATRA.Game.Touken.Common;
using LitJson;
using System.Collections.Generic;

namespace TORVATRA.Game.Touken.Common
{
    public class ConfUltimateEvolutionManager : SingletonMonoBehaviour<ConfUltimateEvolutionManager>
    {
        /**
         * 選択中の置き手紙
         */
        public LeaveData selectLeaveData;

        /**
         * 置き手紙データ
         */
        private List<LeaveData> _leaveList = new List<LeaveData>();

        /**
         * 置き手紙データのプロパティ
         */
        public List<LeaveData> leaveList
        {
            set { _leaveList = value; }
            get { return _leaveList; }
        }

        /**
         * 手紙データ
         */
        private List<LetterData> _letterList = new List<LetterData>();

        /**
         * 手紙データのプロパティ
         */
        public List<LetterData> letterList
        {
            set { _letterList = value; }
            get { return _letterList; }
        }

        /**
         * 裏に行きデータ
         */
        private List<BackData> _backList = new List<BackData>();

        /**
         * 裏に行きデータのプロパティ
         */
        public List<BackData> backList
        {
            set { _backList = value; }
            get { return _backList; }
        }

        /**
         * 裏に行き中データ
         */
        private List<BackData> _returnList = new List<BackData>();

        /**
         * 裏に行き中のプロパティ
         */
        public List<BackData> returnList
        {
            set { _returnList = value; }
            get { return _returnList; }
        }

        /**
         * @brief 置き手紙/手紙/裏へ行くにより更新される共通環境
         * @param 
         * @return 
         */
        public void SetInfo(JsonData json)
        {
            // A response without an evolution node leaves every list unchanged.
            if (!json.Contains("evolution"))
            {
                return;
            }

            JsonData evolution = json["evolution"];

            // 手紙
            if (evolution.Contains("letter"))
            {
                var letter = evolution["letter"];
                // Only the first element of the letter array is kept, even when several are
                // present.
                if (letter.Count > 0)
                {
                    var letterData = ScriptableObject.CreateInstance<LetterData>();
                    letterData.setParams(letter[0]);
                    _letterList.Add(letterData);
                }
            }

            // 置き手紙
            if (evolution.Contains("leave"))
            {
                var leave = evolution["leave"];
                if (leave.Count > 0)
                {
                    var leaveData = ScriptableObject.CreateInstance<LeaveData>();
                    // Unlike letter and back, the whole leave node is passed to setParams rather
                    // than its first element.
                    leaveData.setParams(leave);
                    _leaveList.Add(leaveData);
                }
            }

            // 裏に行き
            if (evolution.Contains("back"))
            {
                var back = evolution["back"];
                if (back.Count > 0)
                {
                    var backData = ScriptableObject.CreateInstance<BackData>();
                    // As with letters, only the first back element becomes a record.
                    backData.setParams(back[0]);
                    _backList.Add(backData);
                }
            }
        }

        /**
         * @brief 置き手紙チェック
         * @param 
         * @return 
         */
        public bool isLeave()
        {
            return _leaveList.Count > 0;
        }

        /**
         * @brief 手紙チェック
         * @param 
         * @return 
         */
        public bool isLetter()
        {
            return _letterList.Count > 0;
        }


        /**
         * @brief 裏に行きチェック
         * @param 
         * @return 
         */
        public bool isBack()
        {
            return _backList.Count > 0;
        }

        /**
         * @brief 裏に行き中チェック
         * @param 
         * @return 
         */
        public bool isReturn()
        {
            // Stops at the first record whose finish time is before ApptimeManager's now; an empty
            // list gives false.
            bool result = false;
            foreach (BackData data in _backList)
            {
                result = data.isReturn(SingletonMonoBehaviour<ApptimeManager>.Instance.now);
                if (result)
                {
                    break;
                }
            }

            return result;
        }

        /**
         * @brief 裏に行き中データ追加
         * @param 
         * @return 
         */
        public void addBackData(int serialID)
        {
            // A record built this way has no finish time, so isReturn stays false for it until one
            // is set.
            var data = ScriptableObject.CreateInstance<BackData>();
            data.serialID = serialID;

            _backList.Add(data);
        }

        public void removeBackData(BackData backData)
        {
            _backList.Remove(backData);
        }

        /**
         * @brief 置き手紙データ取得
         * @param 
         * @return 
         */
        public LeaveData getLeaveData()
        {
            // Takes and removes the oldest left letter; call isLeave first, because indexing an
            // empty list throws.
            var result = _leaveList[0];
            _leaveList.Remove(result);
            return result; 
        }

        /**
         * @brief 裏に行きデータ取得
         * @param serialID 
         * @return BackData
         */
        public BackData getBackData(int serialID)
        {
            // When no serial id matches, a new empty BackData with serial 0 and no finish time is
            // returned instead of null, and it is not added to the list.
            var result = ScriptableObject.CreateInstance<BackData>();
            foreach (BackData data in _backList)
            {
                if (data.serialID == serialID)
                {
                    result = data;
                    break;
                }
            }

            return result;
        }

        /**
         * @brief 帰還中データ取得
         * @return BackData
         */
        public BackData getReturnData()
        {
            // Same fallback as getBackData: with no record returned, callers get an unlisted empty
            // BackData, whose isReturn is false.
            var result = ScriptableObject.CreateInstance<BackData>();
            foreach (BackData data in _backList)
            {
                if (data.isReturn(SingletonMonoBehaviour<ApptimeManager>.Instance.now))
                {
                    result = data;
                    break;
                }
            }

            return result;
        }

        /**
         * @brief 手紙取得
         * @param 
         * @return 
         */
        public LetterData getLetterData()
        {
            // Returns the oldest letter without removing it; removeLetterData must be called
            // before the next letter can be reached.
            if (_letterList.Count == 0)
            {
                return null;
            }

            var result = _letterList[0];
            return result;
        }

        /**
         * @brief 手紙削除
         * @param 
         * @return 
         */
        public void removeLetterData(LetterData letterData)
        {
            _letterList.Remove(letterData);
        }
    }
}
