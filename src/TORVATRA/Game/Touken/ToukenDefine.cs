namespace TORVATRA.Game.Touken
{
    /// <summary>
    /// 刀剣関連の定義
    /// </summary>
    public class ToukenDefine
    {
        /// <summary>
        /// 刀種。The values are the master data's sword type ids, as in ViewHelper.SwordType; 0 is
        /// the list filter's "all".
        /// </summary>
        public enum SWORD_TYPE
        {
            DAGGER_ = 1,                // 短刀
            SHORT_BLADED_SWORD_ = 2,    // 脇差
            SWORD_ = 3,                 // 打刀
            LONG_BLADED_SWORD_ = 4,     // 太刀
            LARGE_BLADED_SWORD_ = 5,    // 大太刀
            SPEAR_ = 6,                 // 槍
            HALBERD_ = 7,               // 薙刀
        }
    }
}
