/*
 * Holds a serial ID and a sword ID, filled by setParams from the JSON fields serial_id and
 * sword_id. Each value goes through ToString and int.Parse, so non-integer text throws
 * FormatException.
 */
using UnityEngine;
using LitJson;

namespace TORVATRA.Game.Touken.Common
{
    public class LeaveData : ScriptableObject
    {
        private int _serialID;
        private int _swordID;

        public int serialID { get { return _serialID; } set { _serialID = value; } }
        public int swordID { get { return _swordID; } set { _swordID = value; } }

        /// <summary>
        /// Jsonのパラメータをセットする
        /// </summary>
        /// <param name="json">Json.</param>
        public void setParams(JsonData json){
            _swordID = int.Parse (json ["sword_id"].ToString ());
            _serialID = int.Parse (json ["serial_id"].ToString ());

        }
    }
}
