using UnityEngine;

namespace TORVATRA.Game.Touken.Shop {
	/// <summary>
	/// Asset that holds an array of shop items.
	/// </summary>
	public class ItemData : ScriptableObject {

		/// <summary>
		/// アイテム一覧
		/// </summary>
		public Item[] item;
	}

	/// <summary>
	/// Shop item mapped from JSON. Price and sale fields are kept as strings.
	/// </summary>
	public class Item {
		/// <summary>
		///ショップID
		/// </summary>
		public string shop_id;
		/// <summary>
		///アイテム名
		/// </summary>
		public string name;
		/// <summary>
		///アイテム説明文
		/// </summary>
		public string description;
		/// <summary>
		///種類
		/// </summary>
		public string category;
		/// <summary>
		///割引金額
		/// </summary>
		public string discount;
		/// <summary>
		///金額
		/// </summary>
		public string price;
		/// <summary>
		///期間限定割引金額
		/// </summary>
		public string sale_price;
		/// <summary>
		///期間限定割引中フラグ
		/// </summary>
		public string sale_flg;
		/// <summary>
		///期間限定割引の種類
		/// </summary>
		public string sale_type;
	}
}
