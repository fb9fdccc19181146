using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Shop
{
	/// <summary>
	/// ショップアイテムの表示を管理するクラス
	/// </summary>
	public class ShopItemDisplayObjectManager : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// アイテムアイコン画像
		/// </summary>
		public Image ItemIcon;

		/// <summary>
		/// アイテム名の表示テキスト
		/// </summary>
		public Text NameText;

		/// <summary>
		/// アイテム名の詳細表示テキスト
		/// </summary>
		public Text DetailText;

		/// <summary>
		/// アイテム値段の表示テキスト
		/// </summary>
		public Text ItemPrice;

		/// <summary>
		/// テキストボックス
		/// </summary>
		public GameObject TextBox;

		/// <summary>
		/// アイテムを購入するボタン
		/// </summary>
		public GameObject PurchaseBtn;

		/// <summary>
		/// アイテムを使用するボタン
		/// </summary>
		public GameObject UseBtn;

		/// <summary>
		/// Shown for sale_type 1 by ShopItemManager.
		/// </summary>
		public GameObject FirstDiscountIcon;

		/// <summary>
		/// Shown for sale_type 2 by ShopItemManager.
		/// </summary>
		public GameObject DailyDiscountIcon;

		/// <summary>
		/// Set active by ShopItemManager whenever an item is shown.
		/// </summary>
		public GameObject UnitFrame;

		void Start()
		{
		}

		void Update()
		{
		}
	}
}
