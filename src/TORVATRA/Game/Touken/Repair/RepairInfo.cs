using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Util;

namespace TORVATRA.Game.Touken.Repair
{
    /// <summary>
    /// 入渠情報クラス
    /// </summary>
    public class RepairInfo : APIParent
    {
        #region PublicValue

        /// <summary>
        /// 入渠ナンバー
        /// </summary>
        public string slot_no;

        /// <summary>
        /// Stored as a string, like the other fields received from the server.
        /// </summary>
        public string object_id;

        /// <summary>
        /// 刀剣シリアルID
        /// </summary>
        public string sword_serial_id;

        /// <summary>
        /// 終了時間
        /// </summary>
        public string finished_at;

        #endregion //PublicValue

    }
}
