using LitJson;

namespace TORVATRA.Game.Touken.ViewHelper
{
    /// <summary>
    /// アイテム系の処理で共通で使っているデータなどをここに置きます
    /// </summary>
    public class ItemData
    {
        // アイテムのID
        // SQL参照
        public const int ID_AMULET_01 = 1; // 変若水
        public const int ID_AMULET_02 = 2; // 玉章
        public const int ID_DUMPL = 3; // 団子
        public const int ID_VOTIVE_PICT_01 = 4; // 絵馬 赤
        public const int ID_VOTIVE_PICT_02 = 5; // 絵馬 青
        public const int ID_VOTIVE_PICT_03 = 6; // 絵馬 白
        public const int ID_VOTIVE_PICT_04 = 7; // 絵馬 紫
        public const int ID_HELP_BILL = 8; // 助けて伝票
        public const int ID_RECALL = 9; // 帰城
        public const int ID_CARPENTER_HOME = 10; // 大工道具（特）
        public const int ID_CARPENTER_FORGE = 11; // 大工道具（錬）
        public const int ID_CARPENTER_REPAIR = 12; // 大工道具（修）
        public const int ID_OVAL_S = 13; // 楕円鏡 非売品
        public const int ID_OVAL_M = 14; // 楕円鏡
        public const int ID_OVAL_L = 15; // 楕円鏡 特大
        public const int ID_PRODUCE_UP = 16; // 製造力アップ
        public const int ID_LUNCH_BOX_ = 17; // 長谷部専用お弁当
        public const int LEAVE_ITEM_1 = 18; // お休みアイテム 大
        public const int LEAVE_ITEM_2 = 19; // お休みアイテム 中
        public const int LEAVE_ITEM_3 = 20; // お休みアイテム 小
        public const int ID_EX_PIGEON_ = 21; // 特伝報せ雀
        public const int ID_PROVISIONS = 22; // 兵糧 
        public const int ID_MEASURE = 23; // 間者
        public const int ID_SOGONKI = 24; // 送鬼札
        /// <summary>
        /// Equals the last id above and must be raised when an id is added.
        /// </summary>
        public const int ID_MAX_ = 24; 

        // 刀剣レベルで増える数
        public const int UP_NUM_SWORD_ = 10; // 刀剣増加数
        // 製造力で増える数
        public const int UP_NUM_PRODUCE_ = 20;// 製造力増加数
        // 打った回数で増える数
        public const int UP_NUM_FORGE_ = 1; // 打った回数の増加数
        // 手入れ数
        public const int UP_NUM_REPAIR_ = 1;//手入れ数の増加数
    }
}
