using UnityEngine;
using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.Repair{
	/// <summary>
	/// Asset that holds an array of unit records.
	/// </summary>
	public class SwordData : ScriptableObject {
		// swordsを可変に
		public SwordInfo[] swords;
	}

	/// <summary>
	/// Unit record mapped from JSON. Every field is a string, so the numbers are parsed wherever
	/// they are used.
	/// </summary>
	public class SwordInfo{

		/// <summary>
		///シリアルID
		/// </summary>
		public string serial_id;
		/// <summary>
		///刀剣ID
		/// </summary>
		public string sword_id;
		/// <summary>
		///刀剣記号（0:なし）
		/// </summary>
		public string symbol;
		/// <summary>
		///レアリティ
		/// </summary>
		public string rarity;
		/// <summary>
		///刀剣レベル
		/// </summary>
		public string level;
		/// <summary>
		///刀剣経験価値
		/// </summary>
		public string exp;
		/// <summary>
		///進化回数
		/// </summary>
		public string evol_num;
		/// <summary>
		///刀剣HP
		/// </summary>
		public string hp;
		/// <summary>
		///刀剣HP最大値
		/// </summary>
		public string hp_max;
		/// <summary>
		///刀剣攻撃
		/// </summary>
		public string atk;
		/// <summary>
		///刀剣防御
		/// </summary>
		public string def;
		/// <summary>
		///刀剣機動
		/// </summary>
		public string mobile;
		/// <summary>
		///刀剣後方
		/// </summary>
		public string back;
		/// <summary>
		///刀剣索敵
		/// </summary>
		public string scout;
		/// <summary>
		///刀剣隠蔽
		/// </summary>
		public string hide;
		/// <summary>
		///HP訓練度
		/// </summary>
		public string hp_up;
		/// <summary>
		///攻撃訓練度
		/// </summary>
		public string atk_up;
		/// <summary>
		///防御訓練度
		/// </summary>
		public string def_up;
		/// <summary>
		///機動訓練度
		/// </summary>
		public string mobile_up;
		/// <summary>
		///後方訓練度
		/// </summary>
		public string back_up;
		/// <summary>
		///索敵訓練度
		/// </summary>
		public string scout_up;
		/// <summary>
		///隠蔽訓練度
		/// </summary>
		public string hide_up;
		/// <summary>
		///刀剣忠誠度
		/// </summary>
		public string loyalties;
		/// <summary>
		///元気
		/// </summary>
		public string fatigue;
		/// <summary>
		///刀装スロット1のシリアルID
		/// </summary>
		public string equip_serial_id1;
		/// <summary>
		///刀装スロット2のシリアルID
		/// </summary>
		public string equip_serial_id2;
		/// <summary>
		///刀装スロット3のシリアルID
		/// </summary>
		public string equip_serial_id3;
		/// <summary>
		///馬シリアルID
		/// </summary>
		public string horse_serial_id;
		/// <summary>
		///アイテムID
		/// </summary>
		public string item_id;
		/// <summary>
		///ロックフラグ
		/// </summary>
		public string protect;
		/// <summary>
		///状態
		/// </summary>
		public string status;
		/// <summary>
		///修復完了日時
		/// </summary>
		public string recovered_at;
		/// <summary>
		///刀剣取得日時
		/// </summary>
		public string created_at;
	}
}
