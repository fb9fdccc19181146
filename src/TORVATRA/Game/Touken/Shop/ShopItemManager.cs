/*
 * Drives one shop entry. showItemInfo parses the Jsondata and ItemCountJson strings and fills the
 * ShopItemDisplayObjectManager on the same object with name, description, price and icon. When a
 * sale applies, the sale price is shown instead of the regular price. showPopup passes ShopId and
 * the re-serialised JSON to the ShopPopupManager on PopupObj, then sets whether the player can
 * afford the item. It then shows the popup, plays SE and registers a back-key callback that closes
 * it. showPopup reads the parsed data and the displayed price text, so showItemInfo must have run
 * first.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;
using LitJson;

namespace TORVATRA.Game.Touken.Shop
{
	/// <summary>
	/// ショップアイテムを管理するクラス
	/// </summary>
	public class ShopItemManager : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// ショップのID
		/// </summary>
		public int ShopId;

		/// <summary>
		/// 取得したアイテム情報のJSONファイル
		/// </summary>
		private JsonData data;

		/// <summary>
		/// 取得したアイテム数のJSONファイル
		/// </summary>
		private JsonData ItemCountdata;

		/// <summary>
		/// 取得したアイテム情報のJSONファイル(string型バージョン )
		/// </summary>
		public string Jsondata;

		/// <summary>
		/// 取得したアイテム数のJSONファイル(string型バージョン )
		/// </summary>
		public string ItemCountJson;

		/// <summary>
		/// ショップアイテムのポップアップ
		/// </summary>
		public GameObject PopupObj;

		/// <summary>
		/// 共通アイテムのマネージャー
		/// </summary>
		public CommonItemManager CommonItemScript;

		/// <summary>
		/// ボタンが押された時のSE
		/// </summary>
		public AudioClip SE;

		/// <summary>
		/// ショップアイテムの表示物を管理するスクリプト
		/// </summary>
		private ShopItemDisplayObjectManager sidom;

		/// <summary>
		/// アイテムが品切れかどうかのフラグ
		/// </summary>
		public bool stateFlg;

		/// <summary>
		/// ゲームの大きなデータを保存するためのクラス
		/// </summary>
		[SerializeField]
		private ToukenConf gameConf;

		void Start()
		{
			// 表示物を管理するスクリプトを取得
			sidom = GetComponent<ShopItemDisplayObjectManager>();
		}

		void OnEnable()
		{
			// The common item manager is fetched again on each enable and is used for the icon
			// lookup in showItemInfo.
			CommonItemScript = SingletonMonoBehaviour<ConfManager>.Instance.GetComponent<CommonItemManager>();
		}

		/// <summary>
		/// ポップアップを表示するメソッド
		/// </summary>
		public void showPopup()
		{
			// ショップアイテムが無効、またはフラグが立っていなければメソッドを抜ける
			if (gameConf.DisableShopItem || !stateFlg)
			{
				// Returns when shop items are disabled in the config or when stateFlg is not set.
				return;
			}

			// ポップアップにアイテム情報を渡す
			PopupObj.GetComponent<ShopPopupManager>().ShopId = this.ShopId;
			PopupObj.GetComponent<ShopPopupManager>().Jsondata = data.ToJson();
			PopupObj.GetComponent<ShopPopupManager>().ItemCountJson = ItemCountdata.ToJson();

			// 所持金額が足りてたら、購入できるものにフラグを立てる
			PlayerData _pdata = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			int money = _pdata.point + _pdata.freePoint;
			// The displayed text is what gets compared, so a sale price counts when one is shown.
			// For example, a point of 300 plus a freePoint of 200 gives 500, and 500 ≥ 480 allows
			// buying.
			if (money >= int.Parse(sidom.ItemPrice.text))
			{
				PopupObj.GetComponent<ShopPopupManager>().buyPossibleFlg = true;
			}
			else
			{
				PopupObj.GetComponent<ShopPopupManager>().buyPossibleFlg = false;
			}

			// 情報表示メソッドの呼び出し
			PopupObj.GetComponent<ShopPopupManager>().showItemInfo();

			// ポップアップを表示する
			PopupObj.SetActive(true);

			// ショップアイテムボタン音をならす
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);

			// バックキー押したらポップアップを閉じるように、メソッドを記録する
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(gameObject.GetComponent<VirtualCurrencyTabManager>().PopupObj.GetComponent<ShopPopupManager>().closePopUp);
		}

		/// <summary>
		/// ポップアップを非表示にするメソッド
		/// </summary>
		public void hidePopup()
		{
			// ポップアップを非表示にする
			PopupObj.SetActive(false);

			// 購入ボタン音をならす
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
		}

		/// <summary>
		/// アイテムの情報を表示するメソッド
		/// </summary>
		public void showItemInfo()
		{
			// IDが0以外なら(0は初期値)
			if (ShopId != 0)
			{
				// 本体のオブジェクトを表示
				this.gameObject.SetActive(true);

				// アイテム情報をJSONに入れなおす
				data = JsonMapper.ToObject(Jsondata);
				// Both strings are parsed again on every call, so changes made to Jsondata or
				// ItemCountJson take effect here.
				ItemCountdata = JsonMapper.ToObject(ItemCountJson);

				sidom.PurchaseBtn.SetActive(true);
				sidom.UseBtn.SetActive(false);

				sidom.TextBox.SetActive(true);

				sidom.NameText.text = data["name"].ToString();
				sidom.DetailText.text = data["description"].ToString();

				sidom.UnitFrame.SetActive(true);

				// セール中かどうか
				if(data["sale_type"].ToString() != 0.ToString() && int.Parse(data["price"].ToString()) > int.Parse(data["sale_price"].ToString())){
					// 1なら1回限定(nの場合はn回限定)、2ならの日限定(nならn日限定)
					if(data["sale_type"].ToString() == 1.ToString()){
						sidom.FirstDiscountIcon.SetActive(true);
						sidom.DailyDiscountIcon.SetActive(false);
					}else if(data["sale_type"].ToString() == 2.ToString()){
						sidom.FirstDiscountIcon.SetActive(false);
						sidom.DailyDiscountIcon.SetActive(true);
					}

					sidom.ItemPrice.text = data["sale_price"].ToString();
				}else{
					sidom.FirstDiscountIcon.SetActive(false);
					sidom.DailyDiscountIcon.SetActive(false);
					sidom.ItemPrice.text = data["price"].ToString();
				}


				// サムネイル画像を取得してくる
				if (ShopId != 0)
				{
					sidom.ItemIcon.sprite = CommonItemScript.getPresentItemSpriteFromShopId(ShopId);
				}

				// コンフの値があっているなら購入できるフラグを立てる。
				sidom.PurchaseBtn.GetComponent<UnityEngine.UI.Toggle>().interactable = true;

				// The toggle is made interactable on every call and then disabled when the config
				// turns shop items off, so an earlier state never carries over.
				if(gameConf.DisableShopItem)
				{
					sidom.PurchaseBtn.GetComponent<UnityEngine.UI.Toggle>().interactable = false;
				}
			}
			else
			{
				// IDが0なら非表示にする
				this.gameObject.SetActive(false);
			}
		}
	}
}
