using TORVATRA.Game.Touken.Common;
namespace TORVATRA.Game.Touken.Repair
{
    /// <summary>
    /// 入渠データクラス
    /// </summary>
    public class RepairData : APIParent
    {
        #region PublicValue

        /// <summary>
        /// 入渠データ
        /// </summary>
        public RepairInfo[] slots;

        /// <summary>
        /// 現在時刻
        /// </summary>
        public string[] date_now = new string[4];

        #endregion //PublicValue

    }
}
