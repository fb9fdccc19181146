/*
 * Shows a popup for a consumable item. OnEnable fetches CommonItemManager from the ConfManager
 * singleton and sets the animator's GetActionFlg. showItemInfo fills in the item's name, total
 * amount and thumbnail from the master table and stops shop scrolling. closePopUp hides the popup,
 * asks shopManagerScript to send a use request for ConsumableId, and turns scrolling back on.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Shop
{
	/// <summary>
	/// アイテムポップアップを管理するクラス
	/// </summary>
	public class ItemPopupManager : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// アイテムのID
		/// </summary>
		public int ConsumableId;

		/// <summary>
		/// アイテム数
		/// </summary>
		public int ItemCount;

		/// <summary>
		/// アイテムのサムネイル画像
		/// </summary>
		public GameObject thumnail;

		/// <summary>
		/// アイテム名の表示テキスト
		/// </summary>
		public Text text;

		public Animator getAnimation;

		/// <summary>
		/// ショップのマネージャ
		/// </summary>
		public ShopManager shopManagerScript;

		public CommonItemManager CommonItemScript;

		void OnEnable()
		{
			CommonItemScript = SingletonMonoBehaviour<ConfManager>.Instance.GetComponent<CommonItemManager>();

			getAnimation.SetBool("GetActionFlg", true);
		}
			
	

		/// <summary>
		/// ポップアップを非表示にする
		/// </summary>
		public void closePopUp()
		{
			this.gameObject.SetActive(false);

			sendUseItemInfo();

			shopManagerScript.ScrollControll(true);
		}

		/// <summary>
		/// アイテムの情報を表示する
		/// </summary>
		public void showItemInfo()
		{
			// IDが0でないなら
			if (ConsumableId != 0)
			{
				this.gameObject.SetActive(true);

				// 消費アイテムデータの一覧から指定したIDのデータを取得
				ConsumableMaster _m = ConsumableMasterTable.getData(ConsumableId);

				GameObject _thum = thumnail;
				// The displayed count is the master effect amount times ItemCount, so an amount of
				// 10 with ItemCount 3 shows "name×30".
				text.GetComponent<Text>().text = _m.Consumable_name + "×" + (_m.Consumable_effect_amount * ItemCount);

				// プレゼントアイテムの画像を取得してくる
				if (ConsumableId != 0)
				{
					_thum.GetComponent<Image>().sprite = CommonItemScript.getPresentItemSprite(ConsumableId, 1);
				}

				shopManagerScript.ScrollControll(false);
			}
			else
			{
				// An ID of 0 means there is no item, so the popup stays hidden and scrolling is
				// left unchanged.
				this.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// サーバーにアイテム使用のリクエストを投げる
		/// </summary>
		public void sendUseItemInfo()
		{
			shopManagerScript.SendUseItemInfo(ConsumableId);
		}
	}
}
