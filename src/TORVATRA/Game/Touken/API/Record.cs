using UnityEngine;

namespace TORVATRA.Game.Touken.API{
	/// <summary>
	/// プレイヤー情報クラス
	/// </summary>
	public class Record : AbstractResponse
    {
		/// <summary>
		/// Field names follow the keys of the JSON profile response, because they are filled by
		/// JsonMapper.
		/// </summary>
		public string world;			// ワールド名
		public string created_at;		// 作成日時	
		public int level;				// レベル	
		public int exp;					// 経験値	
		public int next_exp;			// 次のレベルに必要な経験値	
		public string introduction;
        public string introduction_id;
        public int forge_slot;
        public int repair_slot;
		public int party_num;
		public int sword_num;
		public int max_forge;
		public int max_repair;
		public int max_party;
		public int max_sword;

		/// <summary>
		/// （司令官設定）編成上限数/出陣兵装の上限数
		/// </summary>
		public int equip_max;

		/// <summary>
		/// Holds the player's owned counts, which the record screen shows against master totals.
		/// </summary>
		public CompleteClass complete;	// 完成数詳細
		public class CompleteClass
		{
			public int sword;			// 刀
			public int dagger;			// 短刀
			public int @short;			// 脇差
			public int normal;			// 打刀
			public int @long;			// 太刀
			public int large;			// 大太刀
			public int spear;			// 薙刀
            public int partisan;        // 槍
            public int equip;			//  装備
            public int horse;           // 乗り物
            public int scene;           // 画面
            public int furniture;       // 家具
        }

		/// <summary>
		/// Loss and failure counts are not sent; the screen derives them as the total minus the
		/// wins.
		/// </summary>
		public SummaryClass summary;	// 戦績詳細
		public class SummaryClass
		{
			public int battle;			// 出陣回数
			public int battle_win;		// 出陣勝利数
			public int practice;		// 演練回数
			public int practice_win;	// 演練勝利数
			public int conquest;		//遠征回数
			public int conquest_success;	//遠征成功数			
		}
    }
}
