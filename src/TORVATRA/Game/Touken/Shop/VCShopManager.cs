/*
 * Runs the premium currency page of the shop. BillingProductsSet turns the server's shop JSON into
 * store products and lookup tables, then hands them to a ShopBilling component whose
 * IsPurchasedCheck callback splits them into pages of six. ChangeVCTab needs those pages: it shows
 * the page, asks for the buyer's age and fills three scroll nodes. The age answer sets a spending
 * allowance from the PlayerPrefs total "Accounting". A purchase returns through
 * ReceiptSendComplete, which updates the balance and opens the result popup, or through
 * TransactionFailed.
 */
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using System;
using VoxelBusters.NativePlugins;
using LitJson;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Shop
{
	public class VCShopManager : TORVATRAMonoBehaviour {
		/// <summary>
		/// Slots per page; each scroll node needs at least this many children under its first
		/// child.
		/// </summary>
		private const int CONTENT_COUNT = 6;
		/// <summary>
		/// Spending caps, compared against the running total stored under the PlayerPrefs key
		/// "Accounting".
		/// </summary>
		private const int UNDER_16_LIMIT = 5000;
		private const int O16U19_LIMIT = 20000;
		/// <summary>
		/// Smallest remaining allowance that still permits buying: with Accounting at 4900, the
		/// under-16 room is 100, which is below 120, so NotBuyPopUp opens.
		/// </summary>
		private const int BOTTOM_PRICE = 120;

		/// <summary>
		/// Age codes passed to CloseAgeConfirmationPop; the slots compare against the literal 3 for
		/// OVER_20 to skip the allowance check.
		/// </summary>
		private const int UNDER_16 = 1;
		private const int OVER16_UNDER19 = 2;
		private const int OVER_20 = 3;

		/// <summary>
		/// True from Awake until FirstInitFlagDisable is called; while it is set, ChangeVCTab
		/// neither waits for a fade nor fades back in.
		/// </summary>
		private bool firstInitializeFlg = false;

		/// <summary>
		/// Remaining allowance from the last CalcAccountingLimit call, copied to each slot; it
		/// starts at 0.
		/// </summary>
		private int AccountingMoneyLimit;

		/// <summary>
		/// The balance before the last purchase and the balance the server reported after it, both
		/// as paid plus free points.
		/// </summary>
		private int currentVC;
		private int buyVC;
		private int age;
		private List<BillingProduct> vcPage;
		/// <summary>
		/// Built by BillingSplitter and null until IsPurchasedCheck has run, so ChangeVCTab,
		/// SetSlot and VCTabRedisplay depend on that callback.
		/// </summary>
		private List<List<BillingProduct>> vcPageList;
		private ShopBilling shopBilling;
		private List<BillingProduct> billingProductList;
		/// <summary>
		/// Maps the prefixed store product id to the shop id; the other three tables are keyed by
		/// that shop id.
		/// </summary>
		private Dictionary<string,int> VCShopIdDic;
		private Dictionary<int,string> DescriptionList;
		private Dictionary<int,string> VCNameList;
		private Dictionary<int,string> VCPriceList;

		private SwordInfoSprite mSwordInfo;
		
		//フェードに必要な物
		public GameObject[] ShopObj;
		public GameObject VCObj;
		//仮想通貨の移動時に動かすノード
		public GameObject[] VCNode;

		//年齢確認ポップ格納先
		public GameObject AgeConfirmationPop;
		//年齢制限１６歳以下の確認ポップ格納先
		public GameObject Under16PopUpContent;
		//年齢制限１６歳以下の確認ポップの会計金額上限
		public Text U16AccountingLimit;
		//年齢制限１６歳以上１９歳以下の確認ポップ格納先
		public GameObject O16U19PopUpContent;
		//年齢制限１６歳以上１９歳以下の確認ポップの会計金額上限
		public Text O16U19AccountingLimit;
		//年齢制限により購入不可のポップ
		public GameObject NotBuyPopUp;
		//ショップ初回購入時の注意ポップアップ
		public GameObject BuyAttentionPopUp;
		//購入確認ポップアップ
		public GameObject BuyPopUpContent;
		public Text buyPopUpText;
		public Text buyPopUpLeftText;
		public Text buyPopUpRightText;
		public Image buyPopupIcon;
		public GameObject BuyCancelPopUp;
		public GameObject backLayer;
		
		//甲州金ページ管理クラス
		public PartySelectTabScriptManager VCItemScroll;
		public ListScroll VCScroll;
		
		//操作や移動の際に出すサウンド

		public AudioClip SE;
		public AudioClip Pager;
		
		//管理クラスへの参照
		public ShopManager shopManager;
		
		
		public bool VCPageFlg; //甲州金をスクロールした際にスクロールを可能にする為の判定

		
		//スタート時の処理
		void Awake()
		{
			mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;
			firstInitializeFlg =true;
		}
		
		// Use this for initialization
		void Start () {
			
			// With no further pages, both arrow images are hidden. The first page marker is
			// highlighted with the second nombre sprite and black text.
			if(VCScroll.NodeMaxCount == 0){
				VCScroll.NextBt.GetComponent<Image>().enabled = false;
				VCScroll.PrevBt.GetComponent<Image>().enabled = false;
			}
			
			VCItemScroll.GetComponent<ShopNombre>().nombre[0].sprite =shopManager.NombreSprite[1];
			VCItemScroll.GetComponent<ShopNombre>().nombreText[0].color = Color.black;
			
		}
		
		public void FirstInitFlagDisable(){
			firstInitializeFlg = false;
		}
		
		public void BillingProductsSet(JsonData data){
			//課金情報にJSONデータを使って
			billingProductList = new List<BillingProduct>();
			VCShopIdDic = new Dictionary<string, int>();
			DescriptionList = new Dictionary<int, string>();
			VCNameList = new Dictionary<int, string>();
			VCPriceList = new Dictionary<int, string>();
			// Each key under "shop" must parse as an integer shop id. Entries without
			// store_product_id are skipped, and two entries sharing one would make Dictionary.Add
			// throw.
			foreach (string shopData in ((IDictionary)data["shop"]).Keys) {
				//store_product_idを"com.torvatra.game.touken." + store_product_idにする

				if(data["shop"][shopData]["store_product_id"] == null){
					continue;
				}
				string key = "com.torvatra.game.touken." + data["shop"][shopData]["store_product_id"].ToString();
				VCShopIdDic.Add(key,int.Parse(shopData));
				DescriptionList.Add(int.Parse (shopData),data["shop"][shopData]["description"].ToString());
				VCNameList.Add(int.Parse (shopData),data["shop"][shopData]["name"].ToString());
				VCPriceList.Add(int.Parse (shopData),data["shop"][shopData]["price"].ToString());
				BillingProduct bp = new BillingProduct();
				bp.ProductIdentifier = key;
				bp.IsConsumable = true;
				billingProductList.Add(bp);
			}
			// A new ShopBilling component is added on each call; handlers are attached before the
			// product request so the callbacks reach this class.
			shopBilling = this.gameObject.AddComponent<ShopBilling>();
			shopBilling.CheckChangeMonth();
			shopBilling.IsPurchasedEvent += IsPurchasedCheck;
			shopBilling.ReceiptSendEvent += ReceiptSendComplete;
			shopBilling.TransactionFailed += TransactionFailed;
			shopBilling.SetRequestProducts(billingProductList);
			shopBilling.RequestForBillingProducts(billingProductList);
			
		}
		
		private void BillingSplitter(){
			// Cuts ShopBilling's product list, in its own order, into pages of CONTENT_COUNT: 14
			// products give pages of 6, 6 and 2, while 12 give two full pages and no empty one.
			vcPageList = new List<List<BillingProduct>>();
			vcPage = new List<BillingProduct>();
			
			for(int i = 0;i < shopBilling.BillingProductList.Count;i++){
				vcPage.Add(shopBilling.BillingProductList[i]);
				
				if(vcPage.Count >= CONTENT_COUNT){
					vcPageList.Add(vcPage);
					vcPage = new List<BillingProduct>(); //中の配列も初期化しないと参照してまずいことになる
				}
			}
			if(vcPage.Count > 0){
				//最後の余りをpageListに入れる
				vcPageList.Add(vcPage);
			}
		}
		
		
		public void GoVCVPage(){
			SceneManager mSceneManager = SingletonMonoBehaviour<SceneManager>.Instance;
			// This fade-out is matched by the fade-in at the end of ChangeVCTab, which first waits
			// half a second unless firstInitializeFlg is set.
			mSceneManager.FadeOut(null,"FadeFlag");
			StartCoroutine(ChangeVCTab());
		}
		
		//会計金額の上限を算出
		public int CalcAccountingLimit(int limit){      //制限金額
			// Stores and returns the cap minus the running total, for example 5000 - 1200 = 3800;
			// the age handlers first check that this is at least BOTTOM_PRICE.
			AccountingMoneyLimit = limit - PlayerPrefs.GetInt("Accounting");
			return AccountingMoneyLimit;
		}
		
		//仮想通貨をタブを用いずに表示する
		// VCタブ追加に伴い、変更
		public IEnumerator ChangeVCTab(){
			if(!firstInitializeFlg)
				yield return new WaitForSeconds(0.5f); //フェードが終わるまで待つ
			
			
			//仮想通貨のページ表示に切り替え
			for(int i = 0;i < ShopObj.Length;i++){
				ShopObj[i].SetActive(false);
			}
			
			VCObj.SetActive(true);
			
			//甲州金購入のために年齢確認を促す
			AgeConfirmationPop.SetActive(true);
			
			//甲州金ページを表示する前にページ送りの矢印を消しておく
			VCScroll.NextBt.GetComponent<Image>().enabled = false;
			VCScroll.PrevBt.GetComponent<Image>().enabled = false;
			
			// Resets to the first page; with no pages at all, NodeMaxCount becomes -1.
			VCScroll.NodeCount = 0;
			VCScroll.InitScroll();
			VCScroll.NodeMaxCount = vcPageList.Count-1;
			// Node 0 shows the page before the current one, node 1 the current page and node 2 the
			// next, so at page 0 node 0 maps to -1 and all its slots are hidden.
			for (int i=0; i<VCNode.Length; i++) {
				int pageNum = 0;
				pageNum = SetNodePageNum (i);
				for (int j =0; j < CONTENT_COUNT; j++) {
					GameObject boxs = VCNode[i].transform.GetChild(0).GetChild(j).gameObject;
					if(pageNum < 0 || pageNum >= vcPageList.Count){
						boxs.SetActive(false);
						continue;
					}
					
					if(j < vcPageList[pageNum].Count){
						boxs.SetActive(true);
						// Switches the slot's ShopItemManager state off and its currency state on,
						// then hands it the product, billing component, allowance and the texts
						// looked up by shop id before drawing it.
						boxs.GetComponent<ShopItemManager>().stateFlg =false;
						VirtualCurrencyTabManager vctm = boxs.GetComponent<VirtualCurrencyTabManager>();
						vctm.stateFlg = true;
						vctm.billingProduct = vcPageList[pageNum][j];
						vctm.shopBilling = shopBilling;
						vctm.AccountingLimit = AccountingMoneyLimit;
						vctm.shopId = VCShopIdDic[vcPageList[pageNum][j].ProductIdentifier];
						vctm.description = DescriptionList[vctm.shopId];
						vctm.name = VCNameList[vctm.shopId];
						vctm.price = VCPriceList[vctm.shopId];
						vctm.shopManager = this.gameObject.GetComponent<ShopManager>();
						vctm.showItemInfo();
					}else{
							boxs.SetActive(false);
					}
				}
			}
			
			// The next arrow appears only when there is more than one page; the previous arrow
			// stays hidden on the first page.
			if(VCScroll.NodeMaxCount > 0){
				VCScroll.NextBt.gameObject.SetActive(true);
				VCScroll.NextBt.GetComponent<Image>().enabled = true;
			}
			VCPageNombleUpdate();
			VCPageFlg = true;
			if(!firstInitializeFlg){
				SceneManager mSceneManager = SingletonMonoBehaviour<SceneManager>.Instance;
				mSceneManager.FadeIn(null,"FadeFlag");
			}
		}
		
		//購入後、表示しているボタンを非表示にしたものを再表示するために作った関数
		public void VCTabRedisplay(){
			// Refreshes allowance, shop id and age on slots that ChangeVCTab or SetSlot already
			// filled, then redraws them; this is the only place slots receive the age. Nodes whose
			// page is out of range are left as they are.
			for (int i=0; i<VCNode.Length; i++) {
				int pageNum = 0;
				pageNum = SetNodePageNum (i);
				if(pageNum < 0 || pageNum >= vcPageList.Count){
					continue;
				}
				
				for (int j =0; j < CONTENT_COUNT; j++) {
					GameObject boxs = VCNode[i].transform.GetChild(0).GetChild(j).gameObject;
					if(j < vcPageList[pageNum].Count){
						VirtualCurrencyTabManager vctm = boxs.GetComponent<VirtualCurrencyTabManager>();
						vctm.AccountingLimit = AccountingMoneyLimit;
						vctm.shopId = VCShopIdDic[vcPageList[pageNum][j].ProductIdentifier];
						vctm.age = age;
						vctm.shopManager = this.gameObject.GetComponent<ShopManager>();
						vctm.showItemInfo();
					}else{
						boxs.SetActive(false);
					}
				}
			}
		}
		
		private int SetNodePageNum(int NodeNum){
			// Maps a node index to a page around VCScroll.NodeCount: at NodeCount 2 the nodes get
			// pages 1, 2 and 3, and any other index gets page 0.
			switch(NodeNum){
			case 0:
				return VCScroll.NodeCount - 1;
			case 1:
				return VCScroll.NodeCount;
			case 2:
				return VCScroll.NodeCount+1;
			default:
				return 0;
			}
		}
		
		
		public void IsPurchasedCheck(List<BillingProduct> billingProductList){
			
			// Called by ShopBilling once the products are known; the pages are built before
			// RequestFlg is raised.
			BillingSplitter();
			foreach(var bp in billingProductList){
				bool check = shopBilling.IsProductPurchased(bp.ProductIdentifier);
			}
			shopManager.RequestFlg = true;
		}
		
		
		//サーバに購入情報を送信した後
		public void ReceiptSendComplete(JsonData jsonData){
			// buyVC is the new total from the server response, and currentVC is read before
			// UpdateCurrencyNum runs. For example, 100 before and 500 paid plus 100 free after
			// shows an increase of 500.
			buyVC = int.Parse(jsonData["currency"]["point"].ToString())+
				int.Parse(jsonData["currency"]["point_free"].ToString());
			currentVC = shopManager.playerData.point + shopManager.playerData.freePoint;
			SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.UpdateCurrencyNum(jsonData);
			shopBilling.AddAcounting();
			
			//購入動作が完了したので戻る矢印を押せるようにする
			DisableBackLayer();
			
			OpenBuyPopUp();
			HeaderContentsManager  header = GetComponent<HeaderContentsManager>();
			header.UpdateContents();
		}
		
		//年齢確認ポップで年齢を回答（ショップ・トップ画面）
		public void CloseAgeConfirmationPop(int age){
			// Under 16 with Accounting at 1000 leaves 4000, which is at least 120, so the limit
			// popup shows 4000 and ClosePermitPopUp and then OpenMinorPopUpContent are registered
			// as back key callbacks. Below 120 only NotBuyPopUp opens. Age 3 computes no
			// allowance.
			this.age = age;
			switch(this.age){
			case UNDER_16:
				if(UNDER_16_LIMIT - PlayerPrefs.GetInt("Accounting") >= BOTTOM_PRICE){
					U16AccountingLimit.text = CalcAccountingLimit(UNDER_16_LIMIT).ToString();
					Under16PopUpContent.SetActive(true);
					AndroidBackKeyControl.BackKeyActionCallBack ast1 =ClosePermitPopUp;
					AndroidBackKeyControl.BackKeyActionCallBack ast2 =shopManager.OpenMinorPopUpContent;
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(ast1);
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(ast2);
				}else{
					NotBuyPopUp.SetActive(true);
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
				}
				break;
			case OVER16_UNDER19:
				if(O16U19_LIMIT - PlayerPrefs.GetInt("Accounting") >= BOTTOM_PRICE){
					O16U19AccountingLimit.text = CalcAccountingLimit(O16U19_LIMIT).ToString();
					O16U19PopUpContent.SetActive(true);
					AndroidBackKeyControl.BackKeyActionCallBack ast1 =ClosePermitPopUp;
					AndroidBackKeyControl.BackKeyActionCallBack ast2 =shopManager.OpenMinorPopUpContent;
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(ast1);
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(ast2);
				}else{
					NotBuyPopUp.SetActive(true);
				}
				break;
			case OVER_20:
				break;
			}
			
			// Pushes the allowance and age into the slots before the age question closes.
			VCTabRedisplay();
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
			AgeConfirmationPop.SetActive(false);
		}
		
		//年齢制限有りの確認ポップの閉じるボタン
		public void ClosePermitPopUp(){
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
			// Only the popup for the stored age is hidden; other ages get just the sound and the
			// back key reset.
			switch(age){
			case UNDER_16:
				Under16PopUpContent.SetActive(false);
				break;
			case OVER16_UNDER19:
				O16U19PopUpContent.SetActive(false);
				break;
			}
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}
		
		//購入毎に確認が必要かを判定
		public void CheckBuyAttention(){
			if(IsFirstBuy()){
				BuyAttentionPopUp.SetActive(true);
			}
		}
		
		private bool IsFirstBuy(){
			// Returns true only while the key does not yet hold "True", and writes it at once, so
			// the attention popup opens a single time.
			if(PlayerPrefs.GetString("IS_FIRST_BUY") == true.ToString()){
				return false;
			}else{
				PlayerPrefs.SetString("IS_FIRST_BUY",true.ToString());
			}
			return true;
		}
		
		//「確認してください」ボタン
		public void CloseBuyAttentionPopUp(){
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
			BuyAttentionPopUp.SetActive(false);
		}
		
		//購入確認ポップアップを開く
		public void OpenBuyPopUp(){
			//ポップアップのテキスト初期化
			buyPopUpText.text = "甲州金が" + (buyVC - currentVC).ToString()+ "朱増えました。";
			// Uses buyVC and currentVC from ReceiptSendComplete. The age checks then run again
			// with the current Accounting total, and VCTabRedisplay hands the result to the slots.
			buyPopUpLeftText.text = currentVC.ToString() + "朱";
			buyPopUpRightText.text = buyVC.ToString()+ "朱";
			buyPopupIcon.sprite = SingletonMonoBehaviour<ConfManager>.Instance.GetComponent<CommonItemManager>().getPresentItemSpriteFromShopId(20001);
			
			//年齢制限をポップアップで伝える
			switch(age){
			case UNDER_16:
				if(UNDER_16_LIMIT - PlayerPrefs.GetInt("Accounting") >= BOTTOM_PRICE){
					CalcAccountingLimit(UNDER_16_LIMIT);

					AndroidBackKeyControl.BackKeyActionCallBack ast1 =ClosePermitPopUp;
					AndroidBackKeyControl.BackKeyActionCallBack ast2 =shopManager.OpenMinorPopUpContent;
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(ast1);
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(ast2);
				}else{
					NotBuyPopUp.SetActive(true);
				}
				break;
			case OVER16_UNDER19:
				if(O16U19_LIMIT - PlayerPrefs.GetInt("Accounting") >= BOTTOM_PRICE){
					CalcAccountingLimit(O16U19_LIMIT);

					AndroidBackKeyControl.BackKeyActionCallBack ast1 =ClosePermitPopUp;
					AndroidBackKeyControl.BackKeyActionCallBack ast2 =shopManager.OpenMinorPopUpContent;
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(ast1);
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(ast2);				
				}else{
					NotBuyPopUp.SetActive(true);
				}
				break;
			case OVER_20:
				break;
			}
			
			VCTabRedisplay();
			
			BuyPopUpContent.SetActive(true);
		}

		//トランザクション失敗（購入できない）
		public void TransactionFailed(){
			DisableBackLayer(); //購入動作が完了したので戻る矢印を押せるようにする
			BuyCancelPopUp.SetActive(true);
		}
		
		public void OnBackLayer(){
			// A slot shows this just before BuyProduct; DisableBackLayer hides it again when the
			// receipt is sent or the transaction fails.
			StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogo());
			backLayer.SetActive(true);
		}
		public void DisableBackLayer(){
			SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = false;
			backLayer.SetActive(false);
		}
		
		//甲州金ショップページ数表記
		private void VCPageNombleUpdate(){
			// The page number goes in zero-based with NodeMaxCount + 1 as the page count, so three
			// pages pass a count of 3.
			SwordScrollList.SetDispPageNo(
				VCScroll.NodeCount,
				VCScroll.NodeMaxCount + 1,
				(int)ScrollListEnum.LIMIT,
				VCItemScroll.GetComponent<ShopNombre>().nombreText,
				VCItemScroll.GetComponent<ShopNombre>().nombre,
				mSwordInfo
			);
		}
		
		public void AddFuncUpdatePageNoVC(){
			// After a page turn it refreshes the page number, plays the pager sound, refills the
			// slots around the new page and shows the previous arrow image.
			VCPageNombleUpdate();
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(Pager);
			SetSlot();
			VCScroll.PrevBt.GetComponent<Image>().enabled = true;
		}
		
		private void SetSlot(){
			// The same fill as in ChangeVCTab but without resetting NodeCount; nodes whose page is
			// out of range are skipped and keep their old slots.
			VCScroll.NodeMaxCount = vcPageList.Count-1;
			for (int i=0; i<VCNode.Length; i++) {
				int pageNum = 0;
				pageNum = SetNodePageNum (i);
				if(pageNum < 0 || pageNum >= vcPageList.Count){
						continue;
				}
				for (int j =0; j < CONTENT_COUNT; j++) {
					GameObject boxs = VCNode[i].transform.GetChild(0).GetChild(j).gameObject;
					if(j < vcPageList[pageNum].Count){
						boxs.SetActive(true);
						boxs.GetComponent<ShopItemManager>().stateFlg =false;
						VirtualCurrencyTabManager vctm = boxs.GetComponent<VirtualCurrencyTabManager>();
						vctm.stateFlg = true;
						vctm.billingProduct = vcPageList[pageNum][j];
						vctm.shopBilling = shopBilling;
						vctm.AccountingLimit = AccountingMoneyLimit;
						vctm.shopId = VCShopIdDic[vcPageList[pageNum][j].ProductIdentifier];
						vctm.description = DescriptionList[vctm.shopId];
						vctm.name = VCNameList[vctm.shopId];
						vctm.price = VCPriceList[vctm.shopId];
						vctm.shopManager = this.gameObject.GetComponent<ShopManager>();
						vctm.showItemInfo();
					}else{
						boxs.SetActive(false);
					}
				}
			}
		}
		
		
		//ホームボタンでメインページに戻る
		public void BackHome(bool soundFlg){
			if(soundFlg)
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("Home",false);
		}
	}
}
