using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.QuestMap
{
    public class TutorialQuestMap : APIParent
    {
        public class Scout
        {
            public int formation_id;        // 陣形ID
            public string[] enemy;          // 敵ステータスIDリスト
            public string time;             // 戦闘開始時刻
            public string situation;        // 戦況
            public string image_id;         // 斥侯表示画像ID
        }

        /// <summary>
        /// Field meanings follow their own comments; note is_appear true means hidden, the opposite
        /// of its name.
        /// </summary>
        public class Powerful
        {
            public int status;                  // 販売状態 0:非表示 1:発売前 2:発売中 3:販売終了
            public bool is_appear;              // 出現フラグ true:非表示 false:表示
            public bool is_first;               // 説明用フラグ true:初めてクリア false:2回目以降クリア
        }

        /// <summary>
        /// Response for one tutorial move: the destination square, the die roll and the scenes to
        /// play on the way.
        /// </summary>
        public int square_id;				//移動先マス
        public int dice;					//サイコロの目
        public int[] scene;				// 移動演出
        public bool is_finish;			// 最終マス到達フラグ

        public Scout scout;					// 斥侯
        public Powerful powerful;			// 強敵
    }
}
