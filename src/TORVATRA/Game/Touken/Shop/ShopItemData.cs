using UnityEngine;

namespace TORVATRA.Game.Touken.Shop
{
	/// <summary>
	/// ショップアイテムのデータクラス
	/// </summary>
	public class ShopItemData : ScriptableObject 
	{
		/// <summary>
		/// 購入予定のアイテムID
		/// </summary>
		public int WantedItemId;
	}
}
