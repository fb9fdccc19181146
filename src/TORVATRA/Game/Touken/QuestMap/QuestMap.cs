using UnityEngine;
using LitJson;

namespace TORVATRA.Game.Touken.QuestMap
{
    /// <summary>
    /// Quest map step data from the server: square, dice roll, scenes, finish flag and rewards.
    /// </summary>
    public class QuestMap : TORVATRA.Game.Touken.Common.APIParent
	{
        /// <summary>
        /// ナンバー
        /// </summary>
        public int square_id;

        /// <summary>
        /// サイコロの目
        /// </summary>
        public int dice;

		/// <summary>
		/// シーン情報
		/// </summary>
		public string[] scene;

		/// <summary>
		/// 終了判定
		/// </summary>
		public bool is_finish;

        /// <summary>
        /// 偵察
        /// </summary>
        public class Scout
        {
			/// <summary>
			/// 陣形
			/// </summary>
			public int formation_id;

			/// <summary>
			/// 敵編成
			/// </summary>
			public string[] enemy;

			/// <summary>
			/// 時間
			/// </summary>
			public string time;

			/// <summary>
			/// 状況
			/// </summary>
			public string situation;
			
			/// <summary>
			/// 画像ID
			/// </summary>
			public string image_id;
        }
        /// <summary> 偵察 </summary>
        public Scout scout;

        /// <summary>
        /// Flags for the powered-up map state.
        /// </summary>
        public class Powerful
        {
            /// <summary>ステータス上昇　2:時差無し 1:時差あり　0:なし</summary>
            public int status;

            /// <summary>出現フラグ</summary>
            public bool is_appear;

            /// <summary>初回訪問</summary>
            public bool is_first;
        }
        /// <summary> キョウカ強マップフラグ </summary>
        public Powerful powerful;

        /// <summary>
        /// 取得元
        /// 0 = 子指令
        /// 1 = 大泥棒
        /// 2 = ガチャ
        /// 3 = 攻撃補正
        /// 4 = HP補正
        /// 5 = 蹂躙
        /// </summary>
        public int item_effect;

		/// <summary>
		/// 特殊報酬
		/// </summary>
		/// <remarks>
		/// 大判 = 0
		/// 中判 = 1
		/// 小判 = 2
		/// 歯打刀 = 3
		/// </remarks>
		public class  Reward
		{
            /// <summary>錬度</summary>
            public int bonus;

        	public string item_id;
			/// <summary>
			/// Count and type arrive as strings and must be parsed by the caller.
			/// </summary>
			public string item_num;
			public string item_type;
		}
		public Reward[] reward;


		
        /// <summary>
        /// クリア情報
        /// </summary>
        public class Info
		{
			/// <summary>
			/// file名
			/// </summary>
			public string[] file_name;
            
			/// <summary>
			/// 報酬種別
			/// IMAGE = 画像
			/// ITEM  = アイテム
			/// </summary>
			public string type;
		}
		/// <summary>
		/// Clear info: file names paired with a type of IMAGE or ITEM.
		/// </summary>
		public Info[] info;

	}
}
