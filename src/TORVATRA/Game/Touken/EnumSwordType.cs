namespace TORVATRA.Game.Touken
{
    /// <summary>
    /// 修復時間の刀種 (SwordMaster.realType).
    /// realType refines Type: a kind that Type also has keeps Type's id (ViewHelper.SwordType), and
    /// the two kinds that Type does not tell apart take ids after SwordType's last one (8).
    /// </summary>
    public enum EnumSwordType
    {
        TANT = 1,           // 短刀
        WAKIZASHI = 2,      // 脇差
        UCHIGATANA = 3,     // 打刀
        TACHI = 4,          // 太刀
        KATANA_BIG = 5,     // 大太刀
        YARI = 6,           // 槍
        SHISHIOU_BIG = 9,   // 大太刀・獅子王
        KATANA_LITTLE = 10, // 小太刀
    }
}
