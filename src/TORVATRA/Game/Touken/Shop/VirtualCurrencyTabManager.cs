/*
 * Draws and buys one currency product slot. VCShopManager fills the public fields and calls
 * showItemInfo, which shows the name, price and icon and disables buying when blocked. showPopup
 * then starts the store purchase through the shared ShopBilling.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Master;
using VoxelBusters.NativePlugins;


namespace TORVATRA.Game.Touken.Shop{
	//仮想通貨情報を用いて初期化してから用いる
	public class VirtualCurrencyTabManager : TORVATRAMonoBehaviour {

		public BillingProduct billingProduct;
		public GameObject PopupObj;
		public CommonItemManager CommonItemScript;
		public AudioClip SE;
		public ShopItemDisplayObjectManager sidom;

		public ShopBilling shopBilling;
		/// <summary>
		/// When DisableShopItem is set, showItemInfo disables the button and showPopup returns at
		/// once.
		/// </summary>
		[SerializeField]
		private ToukenConf gameConf; //ショップ不具合確認用

		public bool stateFlg;
		public int AccountingLimit;
		public int age;
		public int shopId;
		public ShopManager shopManager;
		public string name;
		public string description;
		public string price;
		bool purchaseFlg = true;
		
		// Use this for initialization
		void Start () {

		}
		
		// Update is called once per frame
		void Update () {
		}
		
		void OnEnable () {
			sidom = GetComponent<ShopItemDisplayObjectManager>();
			CommonItemScript = SingletonMonoBehaviour<ConfManager>.Instance.GetComponent<CommonItemManager>();
			
		}
		
		public void showPopup(){
			if(gameConf.DisableShopItem){
				return;
			}
			
			if(!stateFlg || !purchaseFlg){ //枠にまだshopdataが入ってないときは反応しない
				return;
			}
			
			shopManager.vcsm.OnBackLayer();
			
			// price must parse as an integer, or int.Parse throws before the purchase starts.
			PlayerPrefs.SetInt("Price",int.Parse (price)); //金額を保存しておく
			
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
			shopBilling.BuyProduct(billingProduct.ProductIdentifier);
		}
		
		// リストと閉じるボタンを押して、0個のアイテムの詳細を表示するのを防止
		public void hidePopup(){
			PopupObj.SetActive(false);
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
		}
		
		
		// 仮想通貨詳細表示
		public void showItemInfo(){
			// An empty ProductIdentifier hides the slot instead of drawing it.
			if(billingProduct.ProductIdentifier != string.Empty){
				purchaseFlg = true;
				gameObject.SetActive(true);
				//購入ボタン表示
				sidom.PurchaseBtn.SetActive(true);
				sidom.PurchaseBtn.GetComponent<Toggle>().interactable = true;
				//不具合情報を伝える
				if(gameConf.DisableShopItem || billingProduct.Price > AccountingLimit && age != 3) {  //ショップに不具合がある、年齢制限
					sidom.PurchaseBtn.GetComponent<Toggle>().interactable = false;
					purchaseFlg = false;
				}
				
				sidom.TextBox.SetActive(true);
				
				sidom.NameText.text = name;
				sidom.DetailText.text = description;
				// Adds thousands separators, so 1200 becomes ¥1,200.
				sidom.ItemPrice.text = string.Format("¥{0:#,0}" , int.Parse(price));
				sidom.ItemIcon.sprite = CommonItemScript.getPresentItemSpriteFromShopId(shopId);

				//ショップに不具合がある
				if(gameConf.DisableShopItem){
					sidom.PurchaseBtn.GetComponent<Toggle>().interactable = false;
				}
				
			}else{
				gameObject.SetActive(false);
			}
		}
	}
}
