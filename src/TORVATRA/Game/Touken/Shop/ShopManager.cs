/*
 * Drives the shop screen: it fetches the shop list from the server, sorts the entries into five
 * categories and splits each category into pages of six. It then fills three scroll nodes that
 * hold the previous, current and next page. GetShopInfo rebuilds the shared data, tab and category
 * state, so it runs on enable and again after every purchase or item use. When the screen first
 * opens, ShopInitialize runs once and loads the voice, BGM and sound effects. SendPayment and
 * UseItemAndReload post to the server, update PlayerData, reload the list and then show the result
 * popups.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Forge;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Produce;
using TORVATRA.Game.Touken.Expedition;
using TORVATRA.Game.Touken.Repair;

namespace TORVATRA.Game.Touken.Shop{
	public class ShopManager : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour {
		/// <summary>
		/// Must match the number of child slots under each node's first child, because SetSlot
		/// reads GetChild(j) for j from 0 to 5.
		/// </summary>
		private const int CONTENT_COUNT = 6; //1ページのアイテムブロック数
		/// <summary>
		/// Categories 1 to 4 hold shop entries and category 5 holds owned items; tab and category
		/// are indexed by category number minus one.
		/// </summary>
		private const int CATEGORY_NUM = 5; //ショップカテゴリ数

		/// <summary>
		/// SendPayment raises the player's local maximums when these shop ids are bought, and
		/// showExtentionPopup shows a before/after popup for each of them.
		/// </summary>
		private const int SHOP_ID_SWORD = 12; //刀剣数増加
		private const int SHOP_ID_FORGE = 20; //最大兵舎数増加
		private const int SHOP_ID_REPAIR = 21; //最大手入部屋数増加
		private const int SHOP_ID_EQUIP = 22; //刀装最大所持量増加

		public VCShopManager vcsm; //購入タブ管理
		public PartySelectTabScriptManager ItemScroll; //アイテムタブスキップ用スクリプト
		public Sprite[] NombreSprite; //ページ数増減用スプライト
		/// <summary>
		/// Three nodes show the previous, current and next page around scroll.NodeCount (see
		/// SetNodePageNum).
		/// </summary>
		public GameObject[] Node = new GameObject[3]; //生成するノード

		/// <summary>
		/// Holds the last /shop/list response; SetShowItemSlot, getShopCategoryFromItemId and
		/// GetJsonFromShopId read its "goods" and "shop" sections.
		/// </summary>
		private JsonData data = null; 
		public int SelectedCategory; //選択されているカテゴリ
		public PlayerData playerData = null; //プレイヤー情報
		public GameObject itemPanel; //アイテムタブ表示ブロック
		public ListScroll scroll; //ページ送り管理
		public CommonItemManager itemManager = null; //アイテムアイコン管理
		public GameObject partySelectTabContent; //タブ用ブロック
		public GameObject[] categoryTitle; //仕切り
		public AudioClip BGM; //bgm
		public GameObject ExtentionPopup; //拡張ポップアップ
		public Text ExtentionGetText;
		public Text ExtentionBeforeNumText;
		public Text ExtentionAfterNumText;
		public Text ExtentionCautionText;
		public AudioClip SE;//効果音
		public AudioClip Pager;
		public AudioClip BackSE;
		/// <summary>
		/// While true, SetPage does not play the tab sound, so category changes made by code during
		/// GetShopInfo stay silent.
		/// </summary>
		private bool tabAccess = false; //リスト表示状態フラグ
		private SwordInfoSprite mSwordInfo;
		/// <summary>
		/// Set in Awake and cleared at the end of ShopInitialize, so asset loading and the fade-in
		/// run only on the first GetShopInfo after Awake.
		/// </summary>
		private bool firstInitializeFlg;
		/// <summary>
		/// Holds items only while JsonSplitter runs; each list is cleared after paging so that the
		/// next reload starts empty.
		/// </summary>
		private List<List<JsonData>> category; //カテゴリ毎リスト一時保管
		/// <summary>
		/// Indexed as tab[category-1][page][slot], with at most CONTENT_COUNT entries per page.
		/// </summary>
		public List<List<List<JsonData>>> tab; //ページ毎リスト(カテゴリ毎)
		/// <summary>
		/// Set by UseItemAndReload so that the next InitScroll keeps the current page instead of
		/// going back to page 0; InitScroll consumes it once.
		/// </summary>
		private bool useFlg = false; //アイテム消費し遷移してきたか
		public bool VCTabFlg; //課金タブが表示されているかのフラグ
		public GameObject MinorPopUpContent; //クロスフェードを行うポップアップ

		public bool RequestFlg = false; //ストア課金通信フラグ
		/// <summary>
		/// Stops a second purchase request from starting while one is still in flight.
		/// </summary>
		private bool connectionLock = false; //データ送信中のロック

		public GameObject PurchaseActionPopup; //課金購入判定ポップアップ
		public GameObject BuyItemPopUp; //購入成功ポップアップ
		public Image BuyItemIcon; //購入アイテムアイコン
		public Text BuyItemTitle; //購入アイテム名

		private AudioClip voice;
		/// <summary>
		/// Captured before the buy request and shown, then cleared, by the default branch of
		/// showExtentionPopup.
		/// </summary>
		private string purchaseItemName; //課金アイテム購入ごとのリセット処理用

		void Awake()
		{
			mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;
			firstInitializeFlg = true;
		}

		// Use this for initialization
		void Start()
		{
			// Hides the pager arrows when the current category has only one page, since
			// NodeMaxCount is the last page index.
			if(scroll.NodeMaxCount == 0)
			{
				scroll.NextBt.GetComponent<Image>().enabled = false;
				scroll.PrevBt.GetComponent<Image>().enabled = false;
			}
			
			ItemScroll.GetComponent<ShopNombre>().nombre[0].sprite = NombreSprite[1];
			ItemScroll.GetComponent<ShopNombre>().nombreText[0].color = Color.black;
		}
	
		void OnEnable() 
		{
			//アイテム管理とプレイヤー情報を取得
			itemManager = SingletonMonoBehaviour<ConfManager>.Instance.GetComponent<CommonItemManager>();
			playerData = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			
			// Category numbers are 1-based, so 4 selects tab[3] for the first changeCategoly call
			// in GetShopInfo.
			SelectedCategory = 4; //初期表示・開始はアイテム
			// The lists are rebuilt on every enable, so pages from an earlier visit are thrown
			// away before GetShopInfo fills them again.
			category = new List<List<JsonData>>();
			tab = new List<List<List<JsonData>>>();
			
			for(int i = 0; i < CATEGORY_NUM; i++)
			{
				category.Add(new List<JsonData>());
				tab.Add(new List<List<JsonData>>());
			}


			StartCoroutine(GetShopInfo()); 

		}

		//ボイスを停止
		void OnDestroy()
		{
			// Stops the secretary voice started in ShopInitialize, looked up by the clip's name.
			if(voice != null)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.StopSound(voice.name);
			}
		}

		public IEnumerator GetShopInfo()
		{
			//アイテムアイコンを事前に全て読み込む
			yield return StartCoroutine(itemManager.initCommonSpriteWithoutAssets());

			using(ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				// The response is applied only when its status equals "0"; otherwise the current
				// tabs are left as they are.
				yield return StartCoroutine(req.api("/shop/list", null, true));
				
				//帰り値取出し
				data = req.getReceiveJsonData();

				//JSONが正常に取れた場合のみ反映
				if(data != null && data["status"].ToString() == 0.ToString())
				{
					vcsm.BillingProductsSet(data);

					JsonSplitter(); //カテゴリに分類

					tabAccess = true;
					// Redraws the category that is already selected; the three tab checks below
					// may then switch to another category, and the last matching check wins.
					changeCategoly(SelectedCategory);

					ItemTabChange();
					ExtensionTabChange();
					DudsTabChange();

					if(HeaderContentsManager.vertualCurrency)
					{
						HeaderContentsManager.vertualCurrency = false;

						// Polls once per frame until RequestFlg becomes true, and only then opens
						// the virtual-currency tab.
						while(RequestFlg == false)
						{
							yield return null;
						}

						StartCoroutine(vcsm.ChangeVCTab());
					}
					
					// Turning this back off lets later tab changes made by the user play their
					// sound again.
					tabAccess = false;
				}
			}
			
			if(firstInitializeFlg)
			{
				yield return StartCoroutine(ShopInitialize());
			}
		}

        private void JsonSplitter()
		{

			// Only the "shop" and "item" sections are used. Item entries with num 0 are skipped,
			// and shop entries whose category is outside 1 to 4 are dropped.
			foreach(string key in ((IDictionary)data).Keys)
			{
				if(key != "shop" && key != "item") continue;

				foreach(string id in ((IDictionary)data[key]).Keys)
				{
					if(key == "item")
					{
						if(int.Parse(data[key][id]["num"].ToString()) != 0)
						{
							category[4].Add(data[key][id]);
						}
						continue;
					}

					int category_int = JsonUtil.toInt(data[key][id]["category"]);

					switch(category_int)
					{
						case 1:
							category[0].Add(data[key][id]);
							break;
						case 2:
							category[1].Add(data[key][id]);
							break;
						case 3:
							category[2].Add(data[key][id]);
							break;
						case 4:
							category[3].Add(data[key][id]);
							break;
						default:
							break;
					}
				}
			}

			// Shop categories are sorted by order_num in ascending order; OrderBy is stable, so
			// entries with equal values keep their key order. Owned items (index 4) stay in key
			// order.
			for(int i = 0; i < CATEGORY_NUM; i++)
			{
				if(i != 4)
				{
					List<JsonData> sortList = new List<JsonData>();
					IOrderedEnumerable<JsonData> ordered = category[i].OrderBy(dec => {
						return int.Parse(dec["order_num"].ToString());
					});
					
					foreach(JsonData sort in ordered){
						sortList.Add(sort);
					}
					
					category[i] = sortList;
				}
					
				PageSplitter(i);
				// Clearing is safe because PageSplitter has already copied the entries into new
				// page lists in tab.
				category[i].Clear(); 
			}
		}

		/// <summary>
		/// Loads the header bundles plus the voice, BGM and three sound effects in a single
		/// LoadAssets call, which fills Assets keyed by path. It then hands them out to the header,
		/// vcsm and this manager before starting playback and fading in.
		/// </summary>
		IEnumerator ShopInitialize()
		{
			string swordVoicePath = VoicePathUtil.GetVoicePath("Shop", playerData.secretary, 26);
			string bgmPath = AssetPathUtil.GetBGMPath(2);
			string sePath1 = AssetPathUtil.GetSEPath(3);
			string sePath2 = AssetPathUtil.GetSEPath(4);
			string sePath3 = AssetPathUtil.GetSEPath(2);

			// The keys are the bundle paths added below, so each asset is later read back by the
			// same path variable.
			Dictionary<string, Object> Assets = new Dictionary<string, Object>();
			List<string> BundleList = new List<string>();

			//ヘッダーの情報もロードする
			List<string> HeaderPathList = GetComponent<HeaderContentsManager>().HeaderBundlePath();
			foreach(string Path in HeaderPathList)
			{
				BundleList.Add(Path);
			}
			
			
			BundleList.Add(swordVoicePath);
			BundleList.Add(bgmPath);
			BundleList.Add(sePath1);
			BundleList.Add(sePath2);
			BundleList.Add(sePath3);
			
			yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck());

			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

			voice = Assets[swordVoicePath] as AudioClip;
			BGM = Assets[bgmPath] as AudioClip;
			

			HeaderContentsManager header = GetComponent<HeaderContentsManager>();
			header.Initialize (Assets);

			header.headerButton.SE = Assets[sePath1] as AudioClip;
			header.globalMenu.SE = Assets[sePath1] as AudioClip;
            // vcsm gets the SE clip set on this component, not one of the loaded effects.
            vcsm.SE = SE;
			Pager = Assets[sePath2] as AudioClip;
            vcsm.Pager = Assets[sePath2] as AudioClip;
            BackSE = Assets[sePath3] as AudioClip;
			
			//BGM・ボイス再生
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(BGM);      
			SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
            SingletonMonoBehaviour<SoundManager>.Instance.StopSound(null);
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(voice, "VOICE");

			// Cleared before the fade-in so that later reloads from SendPayment or
			// UseItemAndReload skip this step.
			firstInitializeFlg = false;

			vcsm.FirstInitFlagDisable();

			SingletonMonoBehaviour<SceneManager>.Instance.FadeIn(null);
		}

		//ページ分割
		private void PageSplitter(int tabNum = 0)
		{
			// Worked example: 13 entries fill page one at i=0..5. At i=6 the counter reaches 6, so
			// the page is stored, and the same happens at i=12. The leftover single entry is added
			// after the loop, giving pages of 6, 6 and 1.
			int page = 0; //ページナンバー
			List<JsonData> splitList = new List<JsonData>(); //分割アイテムリスト
			List<List<JsonData>> sortList = new List<List<JsonData>>(); //最終出力用リスト
			
			for(int i = 0, count = category[tabNum].Count; i < count; i++)
			{
				if(page >= CONTENT_COUNT)
				{
					sortList.Add(splitList);
					splitList = new List<JsonData>();
					page = 0;
				}
				
				splitList.Add(category[tabNum][i]);
				page++;
			}
			// An empty category ends up with zero pages, so SetSlot sets NodeMaxCount to -1 and
			// hides every slot.
			if(splitList.Count > 0)
			{
				sortList.Add(splitList);
			}

			tab[tabNum] = sortList;
		}

		//カテゴリ変更
		public void changeCategoly(int categoryNo)
		{
			InitScroll(categoryNo);
			SetSlot(categoryNo == 5 ? true : false);
			itemPanel.SetActive(categoryNo == 5 ? true : false);
			SetPage(categoryNo);
			PageNombleUpdate();
		}

		private void InitScroll(int categoryNo)
		{
			VCTabFlg = false;
			scroll.NextBt.GetComponent<Image>().enabled = false;
			scroll.PrevBt.GetComponent<Image>().enabled = false;
			
			if(useFlg == false)
			{
				scroll.NodeCount = 0;
			}
			else
			{
				useFlg = false;
			}
			
			SelectedCategory = categoryNo;
			
            //ページネイションの初期化
			scroll.InitScroll();
		}
		
		
		private void SetSlot(bool ownItem = false)
		{
			//リストの合計数から１ページ目の正規化
			scroll.NodeMaxCount = tab[SelectedCategory - 1].Count - 1;
			
			for(int i = 0; i < Node.Length; i++)
			{
				//ノード表示すべきページを参照してコンテンツをセット
				int page = SetNodePageNum(i);
				
				for(int j = 0; j < CONTENT_COUNT; j++)
				{
					GameObject content = Node[i].transform.GetChild(0).GetChild(j).gameObject;
					
					//出力ページが存在しない時は非表示にして次へ
					if (page < 0 || page >= tab[SelectedCategory - 1].Count)
					{
						content.SetActive(false);
						continue;
					}

					SetShowItemSlot(ownItem, content, page, j);
				}
			}
		}
		
		//ページ情報を表示
		private void SetPage(int categoryNo)
		{
			//ページボタン初期化し、アクティブなタブのみ有効にする
			for(int i = 0; i < 6; i++)
			{
				categoryTitle[i].SetActive(false);
			}
			
			GameObject page = categoryTitle[categoryNo - 1];
			page.SetActive(true);

			//タブ移行音
			if(tabAccess == false)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
			}

			//次へページ送りにするか
			if(scroll.NodeMaxCount > 0)
			{
				scroll.NextBt.gameObject.SetActive(true);
				scroll.NextBt.GetComponent<Image>().enabled = true;
			}
		}
		
		private void PageNombleUpdate()
		{
			//現在のページを表示
			SwordScrollList.SetDispPageNo(scroll.NodeCount, scroll.NodeMaxCount + 1 , 3, ItemScroll.GetComponent<ShopNombre>().nombreText, ItemScroll.GetComponent<ShopNombre>().nombre, mSwordInfo);
		}
		
		//スロット内表示を初期化
		private void InitSlot()
		{
			for(int i = 0; i < Node.Length; i++)
			{
				for(int j = 0; j < Node[i].transform.GetChild(0).transform.childCount; j++)
				{
					GameObject content = Node[i].transform.GetChild(0).GetChild(j).gameObject;
					
					ShopItemManager shopItem = content.GetComponent<ShopItemManager>();
					shopItem.CommonItemScript = SingletonMonoBehaviour<ConfManager>.Instance.GetComponent<CommonItemManager>();
					shopItem.ShopId = 0;
					shopItem.Jsondata = string.Empty;
					shopItem.CommonItemScript = SingletonMonoBehaviour<ConfManager>.Instance.GetComponent<CommonItemManager>();

					content.GetComponent<UserItemManager>().ConsumableId = 0;
					content.GetComponent<UserItemManager>().ItemCount = 0;
				}
			}
		}
		
		//出力ノードページ参照
		private int SetNodePageNum(int NodeNum)
		{
			// Maps node 0, 1 and 2 to the pages NodeCount-1, NodeCount and NodeCount+1; any other
			// node number returns 0.
			int page = 0;
			
			switch (NodeNum)
			{
				case 0:
					page = (scroll.NodeCount - 1);
					break;
				case 1:
					page = (scroll.NodeCount + 0);
					break;
				case 2:
					page = (scroll.NodeCount + 1);
					break;
			}
			
			return page;
		}
		
		//ショップアイテムを表示
		private void SetShowItemSlot(bool ownItem, GameObject content, int pageNum, int contentNum)
		{
			// Slots past the end of a short last page are hidden; with 13 entries, page 2 shows
			// slot 0 and hides slots 1 to 5.
			if (contentNum < tab[SelectedCategory - 1][pageNum].Count)
			{
				content.SetActive(true);

				if(!ownItem)
				{
					//ショップ情報
					string shopId = tab[SelectedCategory - 1][pageNum][contentNum]["shop_id"].ToString();

					ShopItemManager script = content.GetComponent<ShopItemManager>();

					// Marks the slot as a normal shop item instead of a virtual-currency entry
					// before its data is set.
					content.GetComponent<VirtualCurrencyTabManager>().stateFlg = false;
					script.stateFlg = true;

					//ショップ情報受け渡し
					script.ShopId = int.Parse(shopId);
					script.Jsondata = tab[SelectedCategory - 1][pageNum][contentNum].ToJson();
					// The stock/goods entry is looked up in data["goods"] by the same shop_id
					// string.
					script.ItemCountJson = data["goods"][shopId].ToJson();

					script.showItemInfo();
				}
				else
				{
					// Owned-item slots are filled from consumable_id and the count held in num.
					string consumableId = tab[SelectedCategory - 1][pageNum][contentNum]["consumable_id"].ToString();

					content.GetComponent<UserItemManager>().ConsumableId = int.Parse(consumableId);
					content.GetComponent<UserItemManager>().ItemCount = JsonUtil.toInt(tab[SelectedCategory - 1][pageNum][contentNum]["num"]);
					content.GetComponent<UserItemManager>().showItemInfo();
				}
			}
			else
			{
				content.SetActive(false);
			}
		}
		
		//アイテム情報遷移時にアイテムタブへ
		private void ItemTabChange()
		{
			// Switches to category 2 and moves the tab toggle from tabContent[0] to tabContent[2].
			if(ForgeStatus.convenientTool || FormationRecovery.convenientTool || ProduceScript.convenientTool || ExpeditionPigeon.convenientTool)
			{
				changeCategoly(2);
				
				partySelectTabContent.GetComponent<TabManager>().tabContent[0].isOn = false;
				partySelectTabContent.GetComponent<TabManager>().tabContent[2].isOn = true;
				ForgeStatus.convenientTool = false;
				FormationRecovery.convenientTool = false;
				ProduceScript.convenientTool = false;
			}
		}
		
		//バー・ページチェンジ情報遷移時に拡張タブへ
		private void ExtensionTabChange()
		{
			// Switches to category 3 and moves the tab toggle to tabContent[3], then clears both
			// flags so the switch happens only once.
			if(RepairManager.extension || ForgeStatus.extension)
			{
				changeCategoly(3);
				
				partySelectTabContent.GetComponent<TabManager>().tabContent[0].isOn = false;
				partySelectTabContent.GetComponent<TabManager>().tabContent[3].isOn = true;
				RepairManager.extension = false;
				ForgeStatus.extension = false;
			}
		}
		
		//ガラクタ強化情報遷移時に強化材タブへ
		private void DudsTabChange()
		{
			// Switches to the owned-items category 5 and moves the tab toggle to tabContent[4].
			if(Funitures.PopUp.possessions)
			{
				changeCategoly(5);
				
				partySelectTabContent.GetComponent<TabManager>().tabContent[0].isOn = false;
				partySelectTabContent.GetComponent<TabManager>().tabContent[4].isOn = true;
				Funitures.PopUp.possessions = false;
			}
		}
		
		//購入送信処理
		public void SendPaymentInfo(int shopId, bool post = true) 
		{
			if (!connectionLock)
			{
				connectionLock = true;
				// The buy toggle stays disabled until SendPayment finishes and turns it back on
				// together with the lock.
				PurchaseActionPopup.GetComponent<ShopPopupManager>().BuyToggle.interactable = false;
				
				StartCoroutine(SendPayment(shopId));
			}
		}
		
		private IEnumerator SendPayment(int shopId)
		{
			using(ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				//購入アイテムの名前をセット
				JsonData jd = GetJsonFromShopId(shopId);
				// The name is read from the shop list before the request, since GetShopInfo below
				// replaces data.
				purchaseItemName = jd["name"].ToString();

				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("shop_id", shopId.ToString());
				yield return StartCoroutine(req.api("/shop/buy",param, false));
				
				//帰り値取出し
				JsonData jsonData = req.getReceiveJsonData();
				
				//最大数
				int sword_max  = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.item[10];
				int produce_max = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.item[16];

				//アイコンロード用にアイテム・リソースのPlayerDataを更新
				SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.UpdateItemNum(jsonData, "item");
				SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.UpdateResourceNum(jsonData);
				SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.UpdateCurrencyNum(jsonData);
				
				//ショップ情報リロード
				yield return StartCoroutine(GetShopInfo());
				
				//最大数の追加
				if(shopId == SHOP_ID_SWORD)
				{
					// These increments update the local copy only. showExtentionPopup then works
					// out the "before" value by subtracting the same amounts (10, 20, 1, 1).
					SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.max_sword += 10;
				}
				if(shopId == SHOP_ID_EQUIP)
				{
					SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.max_equip += 20;
				}
				if(shopId == SHOP_ID_FORGE)
				{
					SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.forge_slot++;
				}
				if(shopId == SHOP_ID_REPAIR)
				{
					SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.repair_slot++;
				}
				
				//playerdataを元にヘッダー書き換え
				HeaderContentsManager header = GetComponent<HeaderContentsManager>();
				header.UpdateContents();
				
				//拡張ポップアップを表示
				showExtentionPopup(shopId);
				
				// The lock and the buy toggle are released only after the reload and the popup
				// have finished.
				connectionLock = false;
				
				PurchaseActionPopup.GetComponent<ShopPopupManager>().BuyToggle.interactable = true;
				PurchaseActionPopup.SetActive(false);
			}
		}
		
		//Jsondataの初期化
		private void JsonReset(JsonData jsonData)
		{
			var counter = 0;
			var splitList = new List<JsonData>();
			var sortList = new List<List<JsonData>>();
			
			foreach(string id in ((IDictionary)jsonData).Keys)
			{
				if (counter >= CONTENT_COUNT)
				{
					sortList.Add(splitList);
					splitList = new List<JsonData>();
					counter = 0;
				}
				
				splitList.Add(jsonData[id]);
				
				counter++;
			}
			
			if(splitList.Count > 0)
			{
				sortList.Add(splitList);
			}
			
			tab[(CATEGORY_NUM - 1)] = sortList;
		}
		
		//拡張ポップアップの呼び出し
		private void showExtentionPopup(int shopId)
		{
			// Each extension case shows the before/after popup and makes the back key close it.
			// Any other shop id shows the generic purchase popup with the icon for that shop id
			// and the stored item name.
			switch(shopId)
			{
				//刀剣最大所持+10
				case SHOP_ID_SWORD:
					SetExtentionPopup("刀剣の最大所持可能数が\n10口増加しました。",
					                  (playerData.max_sword - 10).ToString(),
					                  playerData.max_sword.ToString(),
					                  "※最大所持可能数は「戦績」で確認できます");
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(()=>{ClosePopUp(ExtentionPopup);});
					break;

				//鍛錬所+1
				case SHOP_ID_FORGE:
					SetExtentionPopup("鍛錬所が1軒増加しました。",
					                  (playerData.forge_slot - 1).ToString(),
					                  playerData.forge_slot.ToString(),
					                  "※鍛錬所の数は「戦績」で確認できます");
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(()=>{ClosePopUp(ExtentionPopup);});
					break;
				
				//手入部屋+1
				case SHOP_ID_REPAIR:
					SetExtentionPopup("手入部屋が1室増加しました。",
					                  (playerData.repair_slot - 1).ToString(),
					                  playerData.repair_slot.ToString(),
					                  "※手入部屋の数は「戦績」で確認できます");
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(()=>{ClosePopUp(ExtentionPopup);});
					break;
				
				//刀装最大保持数20+
				case SHOP_ID_EQUIP:
					SetExtentionPopup("刀装所持可能数が20兵増加しました。",
					                  (playerData.max_equip - 20).ToString(),
					                  playerData.max_equip.ToString(),
					                  "※刀装所持可能数は「戦績」で確認できます");
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(()=>{ClosePopUp(ExtentionPopup);});
					break;

                default:
                    BuyItemPopUp.SetActive(true);
                    BuyItemIcon.sprite = SingletonMonoBehaviour<ConfManager>.Instance.GetComponent<CommonItemManager>().getPresentItemSpriteFromShopId(shopId);
                    BuyItemTitle.text = purchaseItemName;
                    // Cleared so that the next purchase cannot show a name left over from this
                    // one.
                    purchaseItemName = string.Empty;

                    SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
                    SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(()=>{ClosePopUp(BuyItemPopUp);});
					break;

			}
		}

		private void SetExtentionPopup(string getText, string beforeNum, string afterNum, string cautionText)
		{
			ExtentionGetText.text = getText;
			ExtentionBeforeNumText.text = beforeNum;
			ExtentionAfterNumText.text = afterNum;
			ExtentionCautionText.text = cautionText; 
			ExtentionPopup.SetActive(true);
		}
		
		public void closeExtentionPopup()
		{
			ExtentionPopup.SetActive(false);
		}
		
		//戦績情報即刻再取得
		public IEnumerator ReloadItemInfo()
		{
			// Fetches /user/param and copies the maximums, resources, slot counts and items into
			// playerData, then pushes the result to the header and back into ConfManager. Nothing
			// changes when the response is null.
			using(ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				yield return StartCoroutine(req.api("/user/param", null, true));
				
				//帰り値取出し
				JsonData Json = req.getReceiveJsonData();
				
				//戦績情報更新
				if(Json != null)
				{
					playerData.max_sword = JsonUtil.toInt(Json["max_sword"]);
					playerData.max_equip = JsonUtil.toInt(Json["max_equip"]);
					playerData.bill = JsonUtil.toInt(Json["resource"]["bill"]);
					playerData.charcoal = JsonUtil.toInt(Json["resource"]["charcoal"]);
					playerData.steel = JsonUtil.toInt(Json["resource"]["steel"]);
					playerData.coolant = JsonUtil.toInt(Json["resource"]["coolant"]);
					playerData.file = JsonUtil.toInt(Json["resource"]["file"]);
					playerData.forge_slot = JsonUtil.toInt(Json["forge_slot"]);
					playerData.repair_slot = JsonUtil.toInt(Json["repair_slot"]);
					playerData.UpdateItemNum(Json, "item");
					
					//playerdataを元にヘッダー書き換え
					gameObject.GetComponent<HeaderContentsManager>().setPlayerData(playerData);
					
					//update scene
					SingletonMonoBehaviour<ConfManager>.Instance.PlayerData = playerData;
				}
			}
		}
		
		public void SendUseItemInfo(int ConsumableId)
		{
			StartCoroutine(UseItemAndReload(ConsumableId));
		}
		
		/// <summary>
		/// vcsm.OnBackLayer and DisableBackLayer wrap the whole use-and-reload sequence.
		/// </summary>
		public IEnumerator UseItemAndReload(int ConsumableId)
		{
			vcsm.OnBackLayer();
			
			using(ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				Dictionary<string, string> param = new Dictionary<string, string>();
				param.Add("consumable_id", ConsumableId.ToString());
				
				yield return StartCoroutine(req.api("/item/use",param, false));
				
				//戻り値取出し
				JsonData result = req.getReceiveJsonData();
				
				playerData.UpdateResourceNum(result);
				playerData.UpdateItemNum(result, "item");
				gameObject.GetComponent<HeaderContentsManager>().UpdateContents();
				
				// This makes InitScroll, called inside GetShopInfo, keep scroll.NodeCount, so the
				// list stays on the page where the item was used.
				useFlg = true; //アイテム消費でシーン遷移してきたことの知らせ
				
				yield return StartCoroutine(GetShopInfo());
			}
			
			PageNombleUpdate();
			// Shows the next-page button only when more than one page exists, and always hides the
			// previous-page arrow image.
			if(scroll.NodeMaxCount > 0)
			{
				scroll.NextBt.gameObject.SetActive(true);
			}
			else
			{
				scroll.NextBt.gameObject.SetActive(false);
			}
			scroll.PrevBt.GetComponent<Image>().enabled = false;
			
			vcsm.DisableBackLayer();
		}
		
		//アイテムIDからショップのカテゴリを参照
		public int getShopCategoryFromItemId(int item_id)
		{
			// Returns 1 when no goods entry has a matching item_id. The ids are compared as
			// strings, and the first match decides the category from ShopMasterTable.
			int shop_category = 1;
			
			//商品に対するアイテムIDを参照
			IDictionary ary = (IDictionary)data["goods"];
			foreach(string id in ary.Keys)
			{
				if(data["goods"][id]["item_id"].ToString() == item_id.ToString())
				{
					shop_category = ShopMasterTable.getData(int.Parse(data["goods"][id]["shop_id"].ToString())).Shop_category;
					break;
				}
			}

			return shop_category;
		}

		public void AddFuncUpdatePageNo()
		{
			PageNombleUpdate();
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(Pager);
			// Redraws all three nodes for the new NodeCount, showing owned items when category 5
			// is selected.
			SetSlot(SelectedCategory == 5 ? true : false);
			scroll.PrevBt.GetComponent<Image>().enabled = true;
		}
		
		public void ScrollControll(bool active)
		{
			scroll.CanMoveFlag = active;
		}
		
		public void BackHome()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(BackSE);
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("Home", false);
		}

		public void OpenMinorPopUpContent()
		{
			MinorPopUpContent.SetActive(true);
			// Clears the back-key callback while the popup is open.
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		public void ClosePopUp(GameObject popUp)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SE);
			popUp.SetActive(false);

			// Clears the back-key callback that showExtentionPopup set for this popup.
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		private JsonData GetJsonFromShopId(int shopId)
		{
			var jsonData = new Dictionary<string, JsonData>();
			
			// Looks for an exact string match on the key in data["shop"]. If none is found, it
			// returns a JsonData built from 0 through LitJson's implicit int conversion.
			foreach(string id in ((IDictionary)data["shop"]).Keys)
			{
				if(id == shopId.ToString())
				{
					return data["shop"][id];
				}
			}
			return 0;
		}
		
	}
}
