/*
 * Holds letter, serial and sword IDs plus a message. setParams reads serial_id, sword_id and
 * letter_id through ToString and int.Parse, which throws on non-integer text. message is never set
 * by setParams.
 */
using UnityEngine;
using LitJson;

namespace TORVATRA.Game.Touken.Common
{
    public class LetterData : ScriptableObject
    {
        private int _letterID;
        private int _serialID;
        private int _swordID;
        private string _message;

        public int letterID { get { return _letterID; } set { _letterID = value; } }
        /// <summary>
        /// There is no setter, so serialID changes only through setParams.
        /// </summary>
        public int serialID { get { return _serialID; } }
        public int swordID { get { return _swordID; } set { _swordID = value; } }
        public string message { get { return _message; } set { _message = value; } }

        /// <summary>
        /// Jsonのパラメータをセットする
        /// </summary>
        /// <param name="json">Json.</param>
        public void setParams(JsonData json){
            _serialID = int.Parse (json ["serial_id"].ToString ());
            _swordID = int.Parse (json ["sword_id"].ToString ());
            _letterID = int.Parse (json ["letter_id"].ToString ());
        }
    }
}
