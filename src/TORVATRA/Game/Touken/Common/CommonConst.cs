namespace TORVATRA.Game.Touken.Common
{
    /// <summary>
    /// 消費アイテムの定義
    /// </summary>
    public class CommonConst
    {
        /// <summary>
        /// 消費アイテム種別 (consumable_master の consumable_type)
        /// </summary>
        public enum CONSUMABLE_TYPE
        {
            /// <summary>手形。Owned ones get a Use button in the shop's item list.</summary>
            STAMPS = 2,
        }

        /// <summary>
        /// 消費アイテムID (consumable_master の consumable_id)。
        /// These two are never listed as owned items. Their ids come after every consumable id that
        /// the client names elsewhere (4 to 10, 16, 18 to 21).
        /// </summary>
        public enum CONSUMABLE_ID
        {
            NEW_KATANA = 22,
            NEW_KATANA_PICK_UP = 23,
        }
    }
}
