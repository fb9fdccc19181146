/*
 * Builds and holds the data for the furniture screen. OnEnable resets the lists and calls
 * ServerRequest for "/furniture/index". ServerRequest optionally loads the header, sound and
 * tutorial assets, then turns the JSON into parallel int and string lists for owned furniture and
 * shop items. It then sorts the lists by order_num and calls FurnitureName, FurnitureShopName and
 * RelationNode so they read the sorted lists. Last, BundleLoad loads a background sprite for every
 * master furniture id and shows the first entries. Other components read the lists through the
 * getters and choose an entry through pushButtonNo, which indexes the list of the tab in view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Funitures
{
    /// <summary>
    /// 模様替え画面の情報を管理しているクラス
    /// シングルトンクラス
    /// </summary>
    public class FurnitureContentsManager : Common.SingletonMonoBehaviour<FurnitureContentsManager>
    {
        //JsonData格納用宣言
        private LitJson.JsonData json;

        //ListArray格納用宣言
        public List<Dictionary<string, int>> furnitureList;					//所持家具リスト保存用(id用)
        /// <summary>
        /// Index-aligned with furnitureList, so entry k of both lists describes the same furniture.
        /// Each swap and append keeps the two in step.
        /// </summary>
        public List<Dictionary<string, string>> furnitureListStr;			//所持家具リスト保存用(name用)
        /// <summary>
        /// Unlike the owned lists, the shop lists are created only when null, so their contents
        /// carry over across reloads.
        /// </summary>
        public List<Dictionary<string, int>> furnitureShopList;				//家具購入リスト保存用(id用)
        public List<Dictionary<string, string>> furnitureShopListStr;		//家具購入リスト保存用(name用)

        //variable宣言
        TORVATRA.Game.Touken.Conf.PlayerData conf;
        /// <summary>
        /// Indexes furnitureList on tab 0 and furnitureShopList on tab 1. FurnitureNameButton sets
        /// it, and ServerRequest resets it to 0 after each load.
        /// </summary>
        public int pushButtonNo;		    //選択された家具インスタンスの保持用
        /// <summary>
        /// Index 0 is for the owned tab and index 1 for the shop tab, matching
        /// RelationNode.viewingTab.
        /// </summary>
        public GameObject[] textObj;        //家具の名前表示用スプライトのパス追加用パラメータ保持用配列
        public GameObject[] spriteObj;      //家具のを表示するスプライトのパス追加用パラメータ保持用配列
        public GameObject kobanObj;         //プレイヤーの所持小判表示用
        /// <summary>
        /// Set to the id of an entry whose is_set is 1. If several entries have is_set 1, the last
        /// one read wins. If none has it, the field keeps its earlier value.
        /// </summary>
        public int nowSetFurnitureId;       //現在着ている家具を保存しておく用
        /// <summary>
        /// Keyed by the master Furniture_id and filled by BundleLoad for every master row.
        /// InitFurnitureList clears it on each reload.
        /// </summary>
        public Dictionary<int, Sprite> bundleSprite;  //家具のスプライト
        /// <summary>
        /// The key is a master id and the value is the sprite of the next consecutive id. For
        /// example, if ids 10 and 11 are both present, key 10 holds the sprite of 11.
        /// </summary>
        public Dictionary<int, Sprite> bundleShopThumSprite;   //家具ショップの家具サムネイル用スプライト
        List<int> allFurnitureId;           //家具IDをすべて格納する用

        /// <summary>
        /// Written by FurnitureChangeButton.
        /// </summary>
        public bool popUp;						//着せ変え中ポップアップが有効、無効切り替え用
        public int buttonForPurchase;			//家具ショップ画面用ボタン変数
        public Image maskImage;                 //家具グレー画像
        public Image fontImage;                 //購入できないときの何かのイメージ
        public GameObject purchaseButton;       //家具購入ボタン
        public GameObject settingButton;        //家具着せ変えボタン

        //GameObjectの宣言
        private AudioClip clipBGM;
        public AudioClip clipPagerSE;
        public AudioClip clipTapSE;				//サウンドオブジェクト取得用

        //bool宣言
        private bool initSortListFlg;			//一度全部の家具リストをソートさせるかを決める用

        //Component
        bool isTutorial;    // チュートリアル中？
        /// <summary>
        /// Read in OnEnable. ServerRequest uses it to collect the header bundle paths.
        /// </summary>
        HeaderContentsManager header;

    	/// <summary>
    	/// Runs each time the object is enabled. conf and header must be set before the request,
    	/// because ServerRequest uses both.
    	/// </summary>
    	void OnEnable()
    	{
			conf = Common.SingletonMonoBehaviour<Common.ConfManager>.Instance.PlayerData;
    		header = GetComponent<HeaderContentsManager>();
    		 
            // Passing true also loads the scene assets, the BGM and the tutorial canvas, and
            // triggers the fade-in.
            InitListData("/furniture/index", null, true);
        }

    	void Start()
        {
            // Once this flag is true, only the first sort after Start reorders the shop list.
            initSortListFlg = false;

        }


        /// <summary>
        /// 家具リストのサーバーリクエスト開始
        /// </summary>
        public void InitListData(string directoryPath, Dictionary<string, string> param, bool jsonFlag)
        {
            // Must run before the request, because ServerRequest appends to the lists that are
            // created here.
            InitFurnitureList();

            StartCoroutine(ServerRequest(directoryPath, param, jsonFlag));
        }

        /// <summary>
        /// 家具リストの情報をサーバーに送信し、JsonDataを取得する
        /// </summary>
        /// <returns>The request.</returns>
        private IEnumerator ServerRequest(string directoryPath, Dictionary<string, string> param, bool jsonFlag)
        {
            Common.ToukenAppServerRequest toukenAppServerRequest = new Common.ToukenAppServerRequest(this);
            // Waits for the full server round trip before reading the response.
            yield return StartCoroutine( toukenAppServerRequest.api( directoryPath , param, jsonFlag));

            json = toukenAppServerRequest.getReceiveJsonData();


            // When jsonFlag is false, the asset, sound, fade and tutorial setup is skipped and
            // only the lists are rebuilt.
            if(jsonFlag)
            {
                // These paths are also the keys used to look the clips up in Assets after loading.
                string bgmPath = Util.AssetPathUtil.GetBGMPath(2);
                string sePath1 = Util.AssetPathUtil.GetSEPath(3, true);
                string sePath2 = Util.AssetPathUtil.GetSEPath(4, true);

                // バンドルリスト
                List<string> BundleList = new List<string>();

                // ヘッダ
    			List<string> HeaderPathList = header.HeaderBundlePath();
    			foreach( var Path in HeaderPathList )
    	        {
    	            BundleList.Add(Path);
    	        }

    			BundleList.Add( bgmPath );
    			BundleList.Add( sePath1 );
                BundleList.Add( sePath2 );

                // チュートリアル
                uint currentTutorial = (uint)Common.SingletonMonoBehaviour<Common.ConfManager>.Instance.PlayerData.tutorial;

                string tutorialCanvasObjPath = Util.AssetPathUtil.GetTutorialPrefabPath( "TutorialNaviFurnitureCanvas" );

                if(!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_FURNITURE))
                {
                    BundleList.Add(tutorialCanvasObjPath);  // チュートリアル用のやつ
                }

                Dictionary<string, Object> Assets = new Dictionary<string, Object>();
                // Not awaited, so the progress check runs alongside the asset load.
                StartCoroutine(SceneManager.Instance.ProgressCheck(false));
                // LoadAssets fills Assets keyed by path. Any lookup below with a missing path
                // throws KeyNotFoundException.
                yield return StartCoroutine( Common.SingletonMonoBehaviour<Common.AssetBundleManager>.Instance.LoadAssets( BundleList, Assets ) );

                clipBGM = Assets[bgmPath] as AudioClip;

                GetComponent<HeaderContentsManager>().Initialize(Assets);
                // The same clip (sePath1) serves as the header button sound, the global menu sound
                // and clipTapSE.
                GetComponent<HeaderContentsManager>().headerButton.SE = Assets[sePath1] as AudioClip;
    			GetComponent<HeaderContentsManager>().globalMenu.SE = Assets[sePath1] as AudioClip;

    			Common.SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = false;
    			Common.SingletonMonoBehaviour<Common.SoundManager>.Instance.PlayBGM( clipBGM );
                // フェードイン
                SceneManager.Instance.FadeIn(null, "FadeFlag");

                // サウンドクリップ
    			clipTapSE = Assets[sePath1] as AudioClip;
    			clipPagerSE = Assets[sePath2] as AudioClip;

                // チュートリアルにシーンテキストを設定 & 初期化
                if(!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_FURNITURE))
                {
                    Tutorial.TutorialManager.Instance.canvasObject = Assets[tutorialCanvasObjPath] as GameObject;
                }
                // Runs whether or not the tutorial canvas was assigned.
                Tutorial.TutorialManager.Instance.Initialize();
    		}

            // Entries arrive in the server's order. SortFurnitureListByOrder reorders them by
            // order_num afterwards.
            foreach (string key in json["furniture"].Keys)
            {
                Dictionary<string, int> furnitureParam = new Dictionary<string, int>();
                Dictionary<string, string> furnitureParamStr = new Dictionary<string, string>();

				int id = Touken.Util.JsonUtil.toInt(json["furniture"][key]["furniture_id"]);
                int isSet = Touken.Util.JsonUtil.toInt(json["furniture"][key]["is_set"]);	// 着せ替え状態が入ってくる
				// The master table supplies the type, the display order and the name for the id.
				int type = Master.FurnitureMasterTable.getData(id).Furniture_type;
				int order = Master.FurnitureMasterTable.getData(id).Furniture_order;
                string name = Master.FurnitureMasterTable.getData(id).Furniture_name;

				// 着せ替え状態の値によって、idを設定
				if (isSet == 1)
				{
					nowSetFurnitureId = id;
				}

                // Other code reads these keys: "furniture_id" for sprites and setting, and
                // "order_num" for sorting.
                furnitureParam.Add("furniture_id", id);
                furnitureParam.Add("is_set"      , isSet);
                furnitureParam.Add("Furniture_type", type);
                furnitureParam.Add("order_num"	, order);

                furnitureParamStr.Add("Furniture_name", name);

                furnitureList.Add(furnitureParam);
                furnitureListStr.Add(furnitureParamStr);
                allFurnitureId.Add(id);
            }

            //着せ変え変更ボタンは、所持家具が見た目デフォルトの家具以外なら押せるようにする
            settingButton.GetComponent<Toggle>().interactable = json["furniture"].Count > 1;
            // Keeps the ButtonEvent state the same as the Toggle state.
            settingButton.GetComponent<ButtonEvent>().interactable = settingButton.GetComponent<Toggle>().interactable;

            if (json["shop"].Count > 0)
            {
                //家具ショップに家具があれば家具購入ボタンを押せるようにする
                purchaseButton.GetComponent<Toggle>().interactable = true;

                foreach (string key in json["shop"].Keys)
                {
                    Dictionary<string, int> furnitureParam = new Dictionary<string, int>();
                    Dictionary<string, string> furnitureParamStr = new Dictionary<string, string>();

					// The shop id is also used as a master table id here and as a bundleSprite key
					// in BundleLoad.
					int id = Touken.Util.JsonUtil.toInt(json["shop"][key]["furniture_shop_id"]);
					string name = json["shop"][key]["name"].ToString();
					int price = Touken.Util.JsonUtil.toInt(json["shop"][key]["price"]);
					int order = Master.FurnitureMasterTable.getData(id).Furniture_order;

                    //表示するリストの数と受け取ったサーバーの値と同じならば、処理を飛ばす
                    if (furnitureShopList.Count != json["shop"].Count)
                    {
                        // Reached only while the stored count differs from the server count. For
                        // example, with 0 stored and 3 received, the counts on the three passes
                        // are 0, 1 and 2, so all three are added. With 3 stored and 3 received,
                        // nothing is added on a reload.
                        furnitureParam.Add("furniture_shop_id", id);
                        furnitureParamStr.Add("Furniture_shop_name", name);
                        furnitureParam.Add("price", price);
						furnitureParam.Add("order_num", order);

                        furnitureShopList.Add(furnitureParam);
                        furnitureShopListStr.Add(furnitureParamStr);
                        allFurnitureId.Add(id);
                    }
                }
            }
            else
            {
                //家具ショップに家具がなかったときの仕様。

                //家具ショップに表示している家具サムネイルを灰色にする
                spriteObj[1].transform.GetComponent<Image>().sprite = null;
                // The thumbnail is cleared and grayed out when the shop is empty.
                spriteObj[1].transform.GetComponent<Image>().color = Color.gray;

                //家具ショップに家具がないので、家具購入ボタンを押せないようにする
                purchaseButton.GetComponent<Toggle>().interactable = false;
            }

            //プレイヤーの所持小判を表示する用
			conf.money = Touken.Util.JsonUtil.toInt(json["money"]);
            // Writes the money into the shared PlayerData. getKoban and CheckPossibleBuy read it
            // from there.
            kobanObj.transform.GetChild(0).GetComponent<Text>().text = conf.money.ToString();

            // Reset so the selection points at the first entry of the newly sorted lists.
            pushButtonNo = 0;
            // Sorting must happen before the name components below read the lists.
            SortFurnitureListByOrder();

            //家具リストの家具名をセットする
            this.GetComponent<FurnitureName>().InitName();
            // These components read the manager's lists, so they must run after the sort.
            this.GetComponent<FurnitureShopName>().InitName();
            this.GetComponent<RelationNode>().Init();

            //家具リストの家具写真を表示するためのスプライトをロードする
            yield return StartCoroutine(BundleLoad());
        }


        /// <summary>
        /// 家具リストの家具写真を表示するためのスプライトをロードする
        /// </summary>
        /// <returns>The load.</returns>
        public IEnumerator BundleLoad()
        {
            List<string> BundleList = new List<string>();

            // A single bundle holds every furniture background sprite.
            BundleList.Add("furniture-bg-sprite");

            StartCoroutine(SceneManager.Instance.ProgressCheck(false));

            Dictionary<string, Object> Assets = new Dictionary<string, Object>();
            yield return StartCoroutine( Common.SingletonMonoBehaviour<Common.AssetBundleManager>.Instance.Load( BundleList, Assets ) );


            //家具マスターテーブルから家具マスターの配列取得
            Touken.Master.FurnitureMaster[] furnitureMaster = Touken.Master.FurnitureMasterTable.getFurnitures();

            // Covers every master row, owned or not, so bundleSprite has a key for any master id.
            // An asset missing from Assets throws KeyNotFoundException, and a duplicate id throws
            // in Add. A row gets a shop thumbnail entry when its id is at least 10 and exactly one
            // more than the previous row's id.
            for (int i = 0; i < furnitureMaster.Length; i++)
            {
                //家具リストの家具写真を表示するスプライトパスを取得
                string furnitureBgPath = "Touken/Textures/LimitedTexture/Furniture/FurnitureBg/";

                //家具リストのスプライトパスのBG写真のファイル名セットして、スプライト取得
                Sprite sprite = Assets[furnitureBgPath + furnitureMaster[i].Furniture_id + ".png"] as Sprite;

                //家具マスターIDをKey、スプライトをValueとした連想配列をbundleSprite変数に登録
                bundleSprite.Add(furnitureMaster[i].Furniture_id, sprite);

                //家具マスターIDが10以上かつ前回の要素から連番になっているときに家具ショップ用の透過スプライトを登録
                if (i > 0 && furnitureMaster[i].Furniture_id - furnitureMaster[i - 1].Furniture_id == 1 && furnitureMaster[i].Furniture_id >= 10)
                {
                    //前の要素の家具マスターIDをKey、スプライトをValueとした連想配列をbundleShopThumSprite変数に登録
                    bundleShopThumSprite.Add(furnitureMaster[i - 1].Furniture_id, sprite);
                }
            }

            //家具リストの最初の画像を表示する用
            spriteObj[0].transform.GetComponent<Image>().sprite = bundleSprite[furnitureList[0]["furniture_id"]];
            // furnitureList[0] and furnitureListStr[0] throw ArgumentOutOfRangeException if the
            // owned list is empty.
            textObj[0].transform.GetComponent<Text>().text = furnitureListStr[0]["Furniture_name"];

            if (furnitureShopList.Count > 0)
            {
                // Looks up the shop id in bundleSprite, which works because shop ids are master
                // ids.
                spriteObj[1].transform.GetComponent<Image>().sprite = bundleSprite[furnitureShopList[0]["furniture_shop_id"]];
                textObj[1].transform.GetComponent<Text>().text = furnitureShopListStr[0]["Furniture_shop_name"];
            }
            else
            {
                //家具ショップに家具がないときの仕様を適用
                spriteObj[1].transform.GetComponent<Image>().color = Color.gray;
                // With an empty shop, the shop title is cleared and the image is grayed.
                textObj[1].transform.GetComponent<Text>().text = null;
            }
        }



        //家具リストの長さ取得
        public int getFurnitureListLength()
        {
            return furnitureList.Count;
        }

        //家具リスト情報取得
        public List<Dictionary<string, int>> getFurnitureList()
        {
            // Returns the live list, so callers see later sorting. After a reload, however, they
            // hold the old object.
            return furnitureList;
        }
        public List<Dictionary<string, string>> getFurnitureListStr()
        {
            return furnitureListStr;
        }

        //家具リスト情報のクリア
        public void ClearFurnitureList()
        {
            furnitureList.Clear();
            furnitureListStr.Clear();
        }

        //家具リスト情報変更
        public void setFurnitureList(Dictionary<string, int> addIntData, Dictionary<string, string> addStrData)
        {
            // Copies the entries into new dictionaries, so the stored entry does not share the
            // caller's instances. The appended entry is not sorted.
            Dictionary<string, int> setDataInt = new Dictionary<string, int>();
            Dictionary<string, string> setDataStr = new Dictionary<string, string>();

            foreach (KeyValuePair<string, int> data in addIntData)
            {
                setDataInt.Add(data.Key, data.Value);
            }

            foreach (KeyValuePair<string, string> data in addStrData)
            {
                setDataStr.Add(data.Key, data.Value);
            }

            furnitureList.Add(setDataInt);
            furnitureListStr.Add(setDataStr);
        }



        //家具購入リストの長さのゲッター
        public int getFurnitureShopListLength()
        {
            return furnitureShopList.Count;
        }

        //家具購入リスト取得
        public List<Dictionary<string, int>> getFurnitureShopList()
        {
            return furnitureShopList;
        }
        public List<Dictionary<string, string>> getFurnitureShopListStr()
        {
            return furnitureShopListStr;
        }

        //家具購入リスト情報のクリア
        public void ClearFurnitureShopList()
        {
            furnitureShopList.Clear();
            furnitureShopListStr.Clear();
        }

        //家具購入リスト情報変更
        public void setFurnitureShopList(List<Dictionary<string, int>> furnitureShopList, List<Dictionary<string, string>> furnitureShopListStr)
        {
            // Stores the caller's lists by reference, so later changes on either side are shared.
            this.furnitureShopList = furnitureShopList;
            this.furnitureShopListStr = furnitureShopListStr;
        }


        /// <summary>
        /// 家具ショップのリストから引数で指定された要素を削除
        /// </summary>
        /// <param name="listNo">List no.</param>
        public void RemoveFurnitureShopList(int listNo)
        {
            // Removes from both lists so they stay index-aligned. An index out of range throws.
            furnitureShopList.RemoveAt(listNo);
            furnitureShopListStr.RemoveAt(listNo);
        }

        //家具ショップに表示されている家具の値段を返す
        public int getFurniturePrice()
        {
            // Throws ArgumentOutOfRangeException if pushButtonNo is not a valid shop index.
            return furnitureShopList[pushButtonNo]["price"];
        }

        //家具ショップに表示されている家具の名前を返す
        public string getPushFurnitureShopListName()
        {
            return furnitureShopListStr[pushButtonNo]["Furniture_shop_name"];
        }

        public int getKoban()
        {
            return conf.money;
        }


        /// <summary>
        /// 家具ボタンによって、サムネイルとタイトルを変更する
        /// </summary>
        public void ChangeThumbnailAndTitle()
        {
            //現在表示されているタブ番号を取得
            int viewingTabNo = this.GetComponent<RelationNode>().viewingTab;
            // The id stays 0 for any tab other than 0 or 1, in which case nothing is changed.
            int id = 0;

            switch (viewingTabNo)
            {
                //所持家具
                case 0:
                    // Uses pushButtonNo as an index into the owned list.
                    textObj[viewingTabNo].transform.GetComponent<Text>().text = furnitureListStr[pushButtonNo]["Furniture_name"];

                    id = furnitureList[pushButtonNo]["furniture_id"];
                    spriteObj[viewingTabNo].transform.GetComponent<Image>().sprite = bundleSprite[id];
                    break;
                //家具ショップ
                case 1:
                    if (furnitureShopList.Count > 0)
                    {
                        textObj[viewingTabNo].transform.GetComponent<Text>().text = getPushFurnitureShopListName();

                        id = furnitureShopList[pushButtonNo]["furniture_shop_id"];
                        // Once at least one key exists, the result is the shop thumbnail sprite
                        // when the id is a key, and the bundleSprite background otherwise.
                        foreach (var key in bundleShopThumSprite.Keys)
                        {
                            //家具ショップの家具サムネイル用スプライトが登録されている家具マスターIDと一致した場合
                            if (id == key)
                            {
                                //家具ショップにて表示する透過なしの家具スプライトを割り当てる
                                spriteObj[viewingTabNo].transform.GetComponent<Image>().sprite = bundleShopThumSprite[id];
                                break;
                            }
                            else
                            {
                                //家具ショップにて表示する背景付き家具スプライトを割り当てる
                                spriteObj[viewingTabNo].transform.GetComponent<Image>().sprite = bundleSprite[id];
                            }
                        }
                    }
                    else
                    {
                        textObj[viewingTabNo].transform.GetComponent<Text>().text = null;
                        // An empty shop shows a blank title and a gray image.
                        spriteObj[viewingTabNo].transform.GetComponent<Image>().color = Color.gray;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 家具ショップにあるこの家具が購入可能かどうかをチェックする。
        /// </summary>
        public void CheckPossibleBuy()
        {
            // Because || short-circuits, getFurniturePrice is not called on an empty list. For
            // example, with 100 money and a price of 150 the button is disabled, and with a price
            // of 100 it is enabled.
            if (getFurnitureShopListLength() <= 0 || getKoban() < getFurniturePrice())
            {
                purchaseButton.GetComponent<Toggle>().interactable = false;
                // The Toggle and the ButtonEvent are always set together.
                purchaseButton.GetComponent<ButtonEvent>().interactable = false;
            }
            else
            {
                purchaseButton.GetComponent<Toggle>().interactable = true;
                purchaseButton.GetComponent<ButtonEvent>().interactable = true;
            }
        }


        /// <summary>
        /// 家具リストの初期化
        /// </summary>
        public void InitFurnitureList()
        {
            // The owned lists and the sprite dictionaries are replaced on every call. The shop
            // lists are created only the first time.
            furnitureList = new List<Dictionary<string, int>>();
            furnitureListStr = new List<Dictionary<string, string>>();

            if (furnitureShopList == null)
            {
                furnitureShopList = new List<Dictionary<string, int>>();
                furnitureShopListStr = new List<Dictionary<string, string>>();
            }

            allFurnitureId = new List<int>();
            bundleSprite = new Dictionary<int, Sprite>();
            bundleShopThumSprite = new Dictionary<int, Sprite>(); 
        }

        /// <summary>
        /// 家具ショップと所持家具リストを各入れ替え
		/// サーバーから送られてくる家具リストは、入手した順になっている。
        /// 表示順を見てソートしている。
        /// </summary>
        private void SortFurnitureListByOrder()
        {
			Dictionary<string, int> tempInt;
			Dictionary<string, string> tempStr;

			// This is a bubble sort. Each pass moves the smallest order_num down to index i.
			// Because the comparison is a strict <, entries with equal order_num keep their server
			// order. For example, [3,1,2] becomes [1,3,2] after pass 0 and [1,2,3] after pass 1.
			for (int i = 0; i < getFurnitureListLength() - 1; i++)
			{
				//家具リスト内での入れ替え
				for (int j = getFurnitureListLength() - 1; j > i; j--)
				{
					if (furnitureList[j]["order_num"] < furnitureList[j - 1]["order_num"])
					{
						// The string list is swapped at the same indices, so names stay with their
						// ids.
						tempInt = furnitureList[j];
						furnitureList[j] = furnitureList[j - 1];
						furnitureList[j - 1] = tempInt;

						tempStr = furnitureListStr[j];
						furnitureListStr[j] = furnitureListStr[j - 1];
						furnitureListStr[j - 1] = tempStr;
					}
				}
			}
            // The shop is sorted only while the flag is false. After that, the kept shop list
            // keeps its order.
            if (initSortListFlg == false)
            {
                //家具ショップ内での入れ替え
                for (int i = 0; i < getFurnitureShopListLength() - 1; i++)
                {
                    for (int j = getFurnitureShopListLength() - 1; j > i; j--)
                    {
                        if (furnitureShopList[j]["order_num"] < furnitureShopList[j - 1]["order_num"])
                        {
                            tempInt = furnitureShopList[j];
                            furnitureShopList[j] = furnitureShopList[j - 1];
                            furnitureShopList[j - 1] = tempInt;

                            tempStr = furnitureShopListStr[j];
                            furnitureShopListStr[j] = furnitureShopListStr[j - 1];
                            furnitureShopListStr[j - 1] = tempStr;
                        }
                    }
                }

                initSortListFlg = true;
            }
        }
    }
}
