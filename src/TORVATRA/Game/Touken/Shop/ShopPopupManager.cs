/*
 * Shows and hides the detail popup for one shop item. A caller sets ShopId, the JSON strings and
 * buyPossibleFlg, then calls showItemInfo, which fills the labels and picks between the buy toggle
 * and the currency tab link. Opening passes false to shopManagerScript.ScrollControll, and every
 * close path passes true. closePopUp and sendPaymentInfo also reset the back key callbacks, while
 * closePopUpNotSE leaves them alone.
 */
using UnityEngine;
using LitJson;
using TORVATRA.Game.Touken.Common;
using System;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Shop{
	// 個性商品詳細ポップアップ管理用クラス
	public class ShopPopupManager : TORVATRAMonoBehaviour{
		public int ShopId;
		private JsonData data;
		private JsonData ItemCountdata;
		public string Jsondata;
		public string ItemCountJson;
		public GameObject thumnail;
		public Text title;
		public Text detail;
		public Text count;
		public Text price;
		public ShopManager shopManagerScript;
		public CommonItemManager CommonItemScript;
		public GameObject BuyToggleObject;
		public GameObject GoVCTabToggleObject;
		public GameObject NumberOfPossession;
		public Text LeftNumText;
		public GameObject LackOfPossessionNumber;
		public Text RightText;
		public Toggle BuyToggle;
		public AudioClip SE;
		public bool buyPossibleFlg;
		static AndroidBackKeyControl.BackKeyActionCallBack ast;
		
		void OnEnable () {
			// SetActive(true) in showItemInfo runs this before the thumbnail is set, so the lookup
			// is in place when it is needed.
			CommonItemScript = SingletonMonoBehaviour<ConfManager>.Instance.GetComponent<CommonItemManager>();
		}


		//個別商品ポップアップを閉じる
		public void closePopUp(){
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
			gameObject.SetActive(false);
			shopManagerScript.ScrollControll(true);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}
		
		// SEなしでショップポップアップを閉じる
		public void closePopUpNotSE(){
		gameObject.SetActive(false);
		shopManagerScript.ScrollControll(true);
		}
		
		//個別商品ポップアップを表示する
		public void showItemInfo(){
			if (ShopId != 0){
				gameObject.SetActive(true);
				data = JsonMapper.ToObject(Jsondata);
				// Every '[' and ']' is removed, so a one-element array text like [{...}] becomes
				// the bare object before parsing; brackets inside values are dropped too.
				ItemCountdata = JsonMapper.ToObject(ItemCountJson.Replace("[", string.Empty).Replace("]", string.Empty));
				// When the currency tab is active, the text fields and thumbnail keep their
				// previous contents and only the balance and buttons below are refreshed.
				if(!shopManagerScript.VCTabFlg){
					title.text = data["name"].ToString();
					detail.text = data["description"].ToString();
					count.text = "1";
					// The sale price is shown only when sale_type is not the string "0" and it is
					// lower: price 500 with sale_price 400 shows 400, while sale_price 600 shows
					// 500.
					if(data["sale_type"].ToString() !=0.ToString() && int.Parse (data["price"].ToString()) > int.Parse (data["sale_price"].ToString())){
						price.text = data["sale_price"].ToString();
					}else{
						price.text = data["price"].ToString();
					}
					thumnail.GetComponent<Image>().sprite = CommonItemScript.getPresentItemSpriteFromShopId(ShopId);
				}
				//所持アイテム表示
				
				LeftNumText.text = (SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.point
					+SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.freePoint).ToString() + "朱";
				// The caller must set buyPossibleFlg beforehand; false swaps the buy toggle for
				// the currency tab link and the shortage notice.
				if(buyPossibleFlg){
					BuyToggleObject.SetActive(true);
					GoVCTabToggleObject.SetActive(false);
					LackOfPossessionNumber.SetActive(false);
				}else{
					BuyToggleObject.SetActive(false);
					GoVCTabToggleObject.SetActive(true);
					LackOfPossessionNumber.SetActive(true);
				}
				shopManagerScript.ScrollControll(false);
			}else{
				gameObject.SetActive(false);
			}
		}


		//個別商品購入画面に遷移
		public void sendPaymentInfo(){
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
			shopManagerScript.SendPaymentInfo(ShopId,true);
			shopManagerScript.ScrollControll(true);

			AndroidBackKeyControl.BackKeyActionCallBack ast = () => {
			};
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(ast);
		}
	}
}
