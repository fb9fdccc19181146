/*
 * Plain data holders for a payment: its ID, its order time, and item lines with SKU, count and
 * price.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Shop
{
	/// <summary>
	/// 支払いのデータクラス
	/// </summary>
	public class PaymentData
	{
		public string PAYMENT_ID;
		public items[] ITEMS;
		public string ORDERED_TIME;
	}

	/// <summary>
	/// アイテムのデータクラス
	/// </summary>
	public class items
	{
		public string SKU_ID;
		public int COUNT;
		public int PRICE;
	}
}
