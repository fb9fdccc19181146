/*
 * Drives the album screen: it requests the player's album data from the server, loads the sword
 * card prefabs and sounds it needs as asset bundles, then fills the sword list, the scene
 * collection and the anniversary voice data from the reply. The sword detail panel is filled from
 * master tables. The scene collection is built only the first time it is opened, loading each
 * scene's color or gray sprite one at a time. Anniversary voices and letters share one popup whose
 * YES and NO listeners are added on each tap and removed again when a handler fires, and most
 * popup handlers re-register the back key to CloseDetailPanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;
using LitJson;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.ViewHelper;

namespace TORVATRA.Game.Touken.Album
{
    /// <summary>
    /// A scene-level singleton; Start copies the exam flag and creates nodeContentList before
    /// calling Initialize, so SetCollectionList has a dictionary to fill.
    /// </summary>
    public class AlbumManager : SingletonMonoBehaviour<AlbumManager> {

        // 蘇言機ID.
        private const int SOGONKI_ID = 24;
        // 画像フラグ.
        // 鞘.
        private const int IMAGE_FLG_SHEATHE = 1;
        // 顕現.
        private const int IMAGE_FLG_DRAW = 2;
        // 破壊.
        private const int IMAGE_FLG_BREAK = 4;
        // 真剣必殺.
        private const int IMAGE_FLG_EARNEST = 8;
        // 非公開.
        private const int IMAGE_FLG_PRIVATE = 16;
        // デフォルト.
        private const int IMAGE_FLG_DEFAULT = 3;

        /// <summary>
        /// Camera handed to the scene collection's custom scroll when SetAlbum first builds it.
        /// </summary>
        public Camera CanvasCamera;
        // -------------------------------
		// Field
		// -------------------------------        
        private JsonData json;
        /// <summary>
        /// Created anew for each request (album list and voice opening); the album list request
        /// disposes it once the reply has been read.
        /// </summary>
        private ToukenAppServerRequest toukenAppServerRequest;

        /// <summary>
        /// Its Album is replaced by the parsed /album/list reply; VisibleCardNum and
        /// DisableNotGetSword read the sword entries from it.
        /// </summary>
        public AlbumData AlbumData;
        /// <summary>
        /// Filled by setSwordCollection with sword_id and image_flg string pairs, sorted by
        /// descending sword_id.
        /// </summary>
        List<Dictionary<string, string>> sword;      //刀剣データ
        /// <summary>
        /// IDs of unlocked scenes from the reply's scene array; a master scene is shown in color
        /// only if its ID is in here.
        /// </summary>
        List<int> Scene;                             //場面データ
        /// <summary>
        /// Stays null until the scene collection is first opened; SetAlbum treats a non-null value
        /// as already built and skips rebuilding.
        /// </summary>
        AlbumParam Album;
        List<SceneMaster> SceneMasterList;
        List<int> SceneMasterListConvert;
        string LastSceneId;
        /// <summary>
        /// Both are strings read from the scene master; MaxSceneId is parsed back to an int as the
        /// number of scenes to show.
        /// </summary>
        string MaxSceneId;

        public GameObject SwordContent;
        public GameObject AlbumContent;
        public GameObject AlbumPrefab;
        
        public GameObject CollectionContent;
        public GameObject Node1;
        public GameObject Node2;
        public GameObject Node3;
        /// <summary>
        /// Each node gets ten AlbumStatus entries in SetCollectionList; only the first node's child
        /// count decides whether they exist yet.
        /// </summary>
        public List<GameObject> NodeList;
        public Text MaxAndOwnNum;
        /// <summary>
        /// Flipped at the end of each DisableNotGetSword call, so successive calls alternate
        /// between filtering the list and showing every ID.
        /// </summary>
        bool NowDisable;
        public GameObject SortPopContent;

        public GameObject DetailPanel;
        public Text IDHeader;
        public Text Name;
        public Text Phonetic;
        public Text SwordType;
        public Text SwordFaction;
        public Text Explain;
        public Text Illustrator;
        public Text VoiceActor;
        public GameObject FrickArrowContent;
        public Text HP;
        public Text Atk;
        public Text Def;
        public Text Mobile;
        public Text Back;
        public Text Range;
        public Text Loyality;
        public Text Scout;
        public Text Hide;
        public GameObject MarkPos;
        public GameObject[] CircleContents;
        public GameObject CustomScrollContent;

        public List<GameObject> CardPos = new List<GameObject>();
        public List<GameObject> CloseDetailDestroyList = new List<GameObject>();
        public Dictionary<int, GameObject> AlbumCardDic = new Dictionary<int, GameObject>();        //リストアップするカードのプレファブ置き場
        public List<string> DetailBundleList = new List<string>();           //詳細カードのプレファブをアンロードするためにファイルパスを記録しておく場所

        [SerializeField]
        public List<int> ALLPlayerSwordIds = new List<int>();
        /// <summary>
        /// Holds the same IDs as ALLPlayerSwordIds with repeats dropped, since ServerRequest
        /// rebuilds it from dictionary keys.
        /// </summary>
        public List<int> PlayerSwordIDList = new  List<int>();
        /// <summary>
        /// Chooses between InitData and the UpdateData/SetIdList path once the server reply
        /// arrives.
        /// </summary>
        bool FirstFlag = true;

        //SE
        public AudioClip BGM;
        /// <summary>
        /// Replaced by the loaded clips in BundleLoad, as are PagerClick and CancelSE.
        /// </summary>
        public AudioClip Selection;
        public AudioClip PagerClick;
        public AudioClip CancelSE; 

        public GameObject SceneMaskPanel;

        // コンフィグマネージャー
        public CardInfoSprite CardInfoSprite;
        public SwordInfoSprite SwordInfoSprite;
        [SerializeField]
        public Image SmallCrest;
        [SerializeField]
        public Image LargeCrest;

        public GameObject RightContent;
        public GameObject LeftContent;
        public GameObject MainBoard;

        public GameObject CardPrefab;

        public AudioClip IntroduceVoice;
        public AudioClip SelectSE;

        public bool examFlag = false;

        /// <summary>
        /// Keyed by node GameObject name; LockBt and UnLockBt look up the key "Node 2".
        /// </summary>
        public Dictionary<string, List<AlbumStatus>> nodeContentList;
        /// <summary>
        /// CloseDetailPanel calls ClearReference on its AlbumStatus, so it must be set before that
        /// panel is closed.
        /// </summary>
        public GameObject NowOpenAlbumStatus;

        // 周年ボイスリスト
        AnniversaryVoiceListData anniversaryVoiceListData = null;

        // 周年ボイスオブジェクト
        public SogonkiList sogonkiList;
        // 周年ボタン
        public GameObject btnSogonki;
        public GameObject btnSogonkiOrange; // 周年ボタン情報表示中背景

        // 手紙リスト
        public LetterList letterList;
        // 手紙ボタン
        public GameObject btnLetter;
        public GameObject btnLetterOrange; // 手紙ボタン情報表示中背景

        // ポップアップ
        public GameObject popUp;

        // 手紙開放数値(詳細表示時に使用 1番から順に数字が入っています)
        public Dictionary<int, int> letterOpen;

        // 本丸部屋一周年用BGM.
        private AudioClip swr_bgm_900 = null;

        // 手紙
        public GameObject LetterViewObj;
        /// <summary>
        /// Parent of the instantiated letter view; shown while a letter plays and hidden again in
        /// LetterViewComplete.
        /// </summary>
        public GameObject LetterViewPos;

        // -------------------------------
        // 剣ID
        // -------------------------------        
        public int _setDetailSwordID = 0;

		// -------------------------------
		// Unity Events
		// -------------------------------

        void Start() 
        {
			// Read before Initialize so VisibleCardNum already leaves out the break and earnest
			// images when the flag is set.
			examFlag = ToukenAppServerRequest.examFlag;

            // Must exist before Initialize, because SetCollectionList adds to it.
            nodeContentList = new Dictionary<string, List<AlbumStatus>>();         
            Initialize();
        }

        public void Initialize()
        {
            // Entries are created only while the first node is still empty, so calling Initialize
            // again keeps the existing AlbumStatus objects instead of adding duplicate dictionary
            // keys.
            if(NodeList[0].transform.childCount == 0)
            {
                SetCollectionList();
            }
            // The coroutine runs synchronously only up to its first yield (the server call), so
            // the lines below run before any album data arrives.
            StartCoroutine(ServerRequest());
            // ポップアップ.
            PopUpManager popUpManager = popUp.GetComponent<PopUpManager>();
            // The popup stays hidden until an anniversary voice entry is tapped.
            popUp.SetActive(false);

			// データ設定.
			gameObject.GetComponent<AlbumScrollList>().mSwordInfo = ConfSwordSpriteManager.Instance.swordInfoSprite;
        }

        /// <summary>
        /// Loads the album in a fixed order: the /album/list reply is parsed, owned sword IDs are
        /// collected, their bundles are loaded, the scroll list is filled, the collections are
        /// stored, and only then does the screen fade in. The scroll list step needs the card
        /// prefabs from BundleLoad, so BundleLoad has to finish first.
        /// </summary>
        private IEnumerator ServerRequest()
        {
            toukenAppServerRequest = new ToukenAppServerRequest(this);
            yield return StartCoroutine(toukenAppServerRequest.api("/album/list", null, true));
            json = toukenAppServerRequest.getReceiveJsonData();
            // The reply is turned back into JSON text to map it into the typed Album object; the
            // raw json is still used below by the collection setters.
            AlbumData.Album = JsonMapper.ToObject<API.Album>(json.ToJson());

            #region 所持している刀剣を確認
            // Owned swords come from the local master table, not from the album reply.
            SwordMaster[] swords = SwordMasterTable.getPlayerSword();
            // ALLPlayerSwordIds is appended to here; the counter after the loop shows album
            // entries over this count, so 120 reply entries and 150 owned IDs give "120/150".
            for(int i = 0; i < swords.Length; i++)
            {
                ALLPlayerSwordIds.Add(swords[i].Sword_id);
            }

            //刀剣ページのページ数表示を取得した刀剣数/所持剣数で表示するため、所持剣数を取得する処理を入れる

            MaxAndOwnNum.text = AlbumData.Album.sword.Length.ToString() + "/" + ALLPlayerSwordIds.Count.ToString();
            // Dictionary keys remove repeats: owned IDs 3, 5, 3 leave the keys "3" and "5", so
            // PlayerSwordIDList gets 3 and 5 once each. BundleLoad relies on this because
            // AlbumCardDic.Add throws on a repeated key.
            Dictionary<string, LitJson.JsonData> swordlist = new Dictionary<string, LitJson.JsonData>();
            for(int i = 0;i < ALLPlayerSwordIds.Count;i++)
            {
                swordlist[ALLPlayerSwordIds[i].ToString()] = (LitJson.JsonData)ALLPlayerSwordIds[i];

            }
            foreach(string id in swordlist.Keys)
            {
                PlayerSwordIDList.Add(int.Parse(id));
            }

            // Card prefabs and sounds must be loaded before the scroll list is filled and before
            // the BGM below is played.
            yield return StartCoroutine(BundleLoad());
            #endregion

			// On the first load the scroll list is built from all owned IDs; otherwise its data is
			// refreshed, its ID list is rebuilt from the keys of its mJsonSword, and the current
			// page is redrawn.
			if ( FirstFlag ) {
				// データ設定.
				gameObject.GetComponent<AlbumScrollList>().InitData( ALLPlayerSwordIds );
			}
			else {
				// データ更新.
				gameObject.GetComponent<AlbumScrollList>().UpdateData( ALLPlayerSwordIds );
				// id list.
				List< string >	id_list = new List< string >();
				foreach ( string id in gameObject.GetComponent<AlbumScrollList>().mJsonSword.Keys ) {
					// 保持IDセット.
					id_list.Add( id );
				}
				// idリスト更新.
				gameObject.GetComponent<AlbumScrollList>().SetIdList( id_list );
				// 表示.
				gameObject.GetComponent<AlbumScrollList>().SetPageSwordInfo();
			}



            // These fill sword and letterOpen, Scene and the anniversary list; letterOpen must be
            // filled before any detail panel opens, since SetDetailParam indexes it.
            setSwordCollection(json["sword"]);
            setSceneCollection(json["scene"]);
            setAnniversaryVoiceListData(json["anniversary"]);

            // Disposed only after json has been fully read above.
            toukenAppServerRequest.Dispose();

            SoundManager.Instance.PlayBGM(BGM);

            // The screen fades in only after data, assets and BGM are in place.
            SceneManager.Instance.FadeIn(null, "FadeFlag");

            SceneManager.Instance.LoadingLogoFlag = false;  
        }
   
        /// <summary>
        /// Loads the fixed sounds, the album content prefab, the anniversary BGM and one card
        /// prefab per owned sword as one batch. Each path string is kept in a local because the
        /// same string is the key into the Assets dictionary that LoadAssets fills.
        /// </summary>
        public IEnumerator BundleLoad()
        {
            // アセットリスト
            List<string> BundleList = new List<string>();

            string bgmPath = AssetPathUtil.GetBGMPath(2);
            string sePath1 = AssetPathUtil.GetSEPath(3, true);
            string sePath2 = AssetPathUtil.GetSEPath(4, true);
            string sePath3 = AssetPathUtil.GetSEPath(2, true);
            string albumContent = AssetPathUtil.GetPrefabPath("Album/AlbumContent");
            string bgmPath900 = AssetPathUtil.GetBGMPath(900);
            BundleList.Add(bgmPath);
            BundleList.Add(sePath1);
            BundleList.Add(sePath2);
            BundleList.Add(sePath3);
            BundleList.Add(albumContent);
            BundleList.Add(bgmPath900);
            foreach (int id in PlayerSwordIDList)
            {
                BundleList.Add(AssetPathUtil.GetSwordCardPath(id));
            }
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            // Sets the expected asset count, which the progress display started next reports
            // against, before the load begins.
            SingletonMonoBehaviour<AssetBundleManager>.Instance.InitAssetsCount(BundleList);
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck());
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
            
            // 雑音対策でサウンドマネージャ-リフレッシュ.
            StartCoroutine(SingletonMonoBehaviour<SoundManager>.Instance.SoundRefresh());
            
            // The as casts give null when a loaded asset has a different type; a path missing from
            // Assets throws KeyNotFoundException.
            BGM = Assets[bgmPath] as AudioClip;
            Selection = Assets[sePath1] as AudioClip;
            PagerClick = Assets[sePath2] as AudioClip;
            CancelSE = Assets[sePath3] as AudioClip;
            AlbumPrefab = Assets[albumContent] as GameObject;
            swr_bgm_900 = Assets[bgmPath900] as AudioClip;
            foreach (int id in PlayerSwordIDList)
            {
                // Cards are stored by sword ID; a repeated ID would throw here, which is why
                // PlayerSwordIDList has its repeats removed.
                AlbumCardDic.Add(id, Assets[AssetPathUtil.GetSwordCardPath(id)] as GameObject);
            }
        }

        /// <summary>
        /// Decodes a sword's image_flg into the card image indices to show, checking flags from the
        /// highest down and subtracting each one found. For flag 11 (8+2+1) outside exam mode the
        /// result is 8,7,4,3,2,1,0. With examFlag set, the 8 and 4 checks are skipped, so 11 falls
        /// to the draw check (11-2=9) and the sheathe check (9-1=8), giving 4,3,2,1,0. First()
        /// throws if the sword has no album entry, and int.Parse throws on a non-numeric flag.
        /// </summary>
        public List<int> VisibleCardNum(int SwordID)
        {
            string status = AlbumData.Album.sword.Where(x => x.sword_id == SwordID).First().image_flg;
            int tmp = int.Parse(status);
            List<int> num = new List<int>(); //返り値としてどのカードの番号を表示するかの数字のリストを返す

            // Subtraction acts as a bit test only because each step removes its flag before the
            // smaller flags are compared.
            if (tmp >= IMAGE_FLG_PRIVATE)
            {	// 非公開.
                tmp -= IMAGE_FLG_PRIVATE;
                num.Add(10);
                num.Add(9);
            }
            if (tmp >= IMAGE_FLG_EARNEST && !examFlag)
            {	// 真剣必殺.
                tmp -= IMAGE_FLG_EARNEST;
                num.Add(8);
                num.Add(7);
            }
            if (tmp >= IMAGE_FLG_BREAK && !examFlag)
            {	// 破壊.
                tmp -= IMAGE_FLG_BREAK;
                num.Add(6);
                num.Add(5);
            }
            if (tmp >= IMAGE_FLG_DRAW)
            {	// 顕現.
                tmp -= IMAGE_FLG_DRAW;
                num.Add(4);
                num.Add(3);
            }
            if (tmp >= IMAGE_FLG_SHEATHE)
            {	// 鞘.
                tmp -= IMAGE_FLG_SHEATHE;
                num.Add(2);
                num.Add(1);
                num.Add(0);
            }

            return num;
        }

        /// <summary>
        /// Toggles the sword list between the swords present in the album reply and every owned ID.
        /// While NowDisable is false, the IDs found in the reply are kept and the scroll steps back
        /// once per kept ID; while it is true, every ID is kept. The page number read before the ID
        /// list changes is set again, and the page buttons are recolored so only that index is
        /// highlighted.
        /// </summary>
        public void DisableNotGetSword()
        {
            AlbumScrollList script = gameObject.GetComponent<AlbumScrollList>();

            // 全ID更新.
            script.UpdateData( ALLPlayerSwordIds );
            // カードのオールナル効果更新.
            script.ResetDisableCard();

            // 抜剣idセット.
            List< string >	setIsList = new List< string >();
            // IDs of the swords listed in the album reply, used as the filter while NowDisable is
            // false.
            int[]	sendIDArray = AlbumData.Album.sword.Select( x => x.sword_id ).ToArray();

            // ページ更新.
            int targetPageNo = script.GetPageNo();
            foreach ( string id in script.mJsonSword.Keys ) {
                if ( !NowDisable ) {
                    // 送信ID.
                    if ( sendIDArray.Contains( int.Parse( id ) ) ) {
                        setIsList.Add( id );
                        script.mScrollObject.GetComponent<ListScroll>().PrevMovePos();
                    }
                }
                else {
                    setIsList.Add( id );
                }
            }
            // IDセット.
            script.SetIdList( setIsList );
            if ( targetPageNo > script.mScrollObject.NodeList.Count ) {
                // 超えていたらページ更新しない
            }
            // ページ更新.
            script.SetPageNo( targetPageNo );
            // The chosen page gets black text and page sprite 1; every other page gets white text
            // and sprite 0.
            for ( int i = 0; i < script.mPageNoBack.Length; i++ ) {
                if ( i == targetPageNo ) {
                    script.mPageNo[i].color = new Color( 0f, 0f, 0f );
                    script.mPageNoBack[i].sprite = script.mAlbumInfo.mSwordListPageNo[1];
                }
                else {
                    script.mPageNo[i].color = new Color( 1f, 1f, 1f );
                    script.mPageNoBack[i].sprite = script.mAlbumInfo.mSwordListPageNo[0];
                }
            }

            // Flipped last, so the loop above used the state from before this call.
            if (!NowDisable)
            {
                NowDisable = true;
            }
            else
            {
                NowDisable = false;
            }
        }

        // -------------------------------
        // Methods-Settings
        // -------------------------------

        private void SetCollectionList()
        {
            // Creates ten CollectionContent entries under each node and wires each one to the
            // detail panel and to this object. The node's name becomes the dictionary key, so two
            // nodes with the same name would make Add throw.
            foreach (GameObject node in NodeList)
            {
                List<AlbumStatus> list = new List<AlbumStatus>();

                for (int i = 0; i < 10; i++)
                {
                    GameObject prefab = this.InstantiatePrefabToCanvas(CollectionContent, node);
                    AlbumStatus albumStatus = prefab.GetComponent<AlbumStatus>();
                    albumStatus.DetailPanel = DetailPanel;
                    albumStatus.ScriptObj = this.gameObject;
                    list.Add(albumStatus);
                }

                nodeContentList.Add(node.name, list);
            }
        }

        /// <summary>
        /// Disables selection on the entries of the node named "Node 2"; that key must exist in
        /// nodeContentList or the lookup throws.
        /// </summary>
        public void LockBt()
        {
            foreach(AlbumStatus album in nodeContentList["Node 2"])
            {
                album.SelectButton.interactable = false;
            }
        }

        /// <summary>
        /// Re-enables the same entries; CloseDetailPanel calls it on both of its paths.
        /// </summary>
        public void UnLockBt()
        {
            foreach(AlbumStatus album in nodeContentList["Node 2"])
            {
                album.SelectButton.interactable = true;
            }
        }

        /// <summary>
        /// Fills the detail panel for one sword from the master tables and stores the ID in
        /// _setDetailSwordID, which ButtonSogonki later uses to look up the letter count.
        /// </summary>
        public void SetDetailParam(int ID)
        {
            _setDetailSwordID = ID;

            IDHeader.text = ID.ToString() + "番";
            Name.text = SwordMasterTable.getData(ID).Name;
            if ( SwordMasterTable.IsKiwame( ID ) ) {
                // The suffix is appended to Name.text, so this must come after the name is
                // assigned.
                addSwordKiwameName();
            }

            Phonetic.text = SwordMasterTable.getData(ID).Alias;
            SwordType.text = ViewHelper.SwordType.changeTypeIdToTypeName(SwordMasterTable.getData(ID).Type);
            //剣の所属Idから所属名を入れる
            SwordFaction.text = ViewHelper.SwordFaction.ReturnFactionNameByFactionID(SwordMasterTable.getData(ID).Style_id);
            Illustrator.text = SwordMasterTable.getData(ID).Artist;
            VoiceActor.text = SwordMasterTable.getData(ID).Voice_actor;
            // The description text is a voice-master message for this sword, not a sword-master
            // field.
            Explain.text = VoiceMasterTable.getData(ID, 27).Message;
            HP.text = SwordMasterTable.getData(ID).Hp.ToString();
            Atk.text = SwordMasterTable.getData(ID).Atk.ToString();
            Def.text = SwordMasterTable.getData(ID).Def.ToString();
            Mobile.text = SwordMasterTable.getData(ID).Mobile.ToString();
            Back.text = SwordMasterTable.getData(ID).Back.ToString();
            Loyality.text = SwordMasterTable.getData(ID).Loyalties.ToString();
            Scout.text = SwordMasterTable.getData(ID).Scout.ToString();
            Hide.text = SwordMasterTable.getData(ID).Hide.ToString();

            string type = string.Empty;

            // Range label by sword type: types 1 to 4 give "狭", 5 gives "広", 6 gives "縦" and 7
            // gives "横"; any other type leaves the label empty.
            switch (SwordMasterTable.getData(ID).Type)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    type = "狭";
                    break;
                case 5:
                    type = "広";
                    break;
                case 6:
                    type = "縦";
                    break;
                case 7:
                    type = "横";
                    break;
            }

            Range.text = type;

            // letterOpen is filled from the album reply, so an ID with no album entry throws
            // KeyNotFoundException; a count above zero shows the letter button and passes the
            // count to the letter list.
            if ( letterOpen[ID] > 0 ) {
                btnLetter.SetActive ( true );
                letterList.setData ( ID, letterOpen[ID] );
            }else{
                btnLetter.SetActive ( false );
            }
        }

        /// <summary>
        /// Shows the sort popup and registers its close handler and the selection sound on the back
        /// key; CloseSortPopUp resets those callbacks.
        /// </summary>
        public void OpenSortPopUp()
        {
            SortPopContent.SetActive(true);
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack ( CloseSortPopUp );
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack ( PlaySelectionSE );
        }

        public void CloseSortPopUp()
        {

            SortPopContent.SetActive(false);
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }

        public void DisableSwordList()
        {
            FrickArrowContent.SetActive(false);
        }

        /// <summary>
        /// Resets the back key first. If the main board is still showing, only the entry buttons
        /// are unlocked; otherwise the whole detail view is torn down.
        /// </summary>
        public void CloseDetailPanel()
        {
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            if ( MainBoard.activeSelf ) {
                UnLockBt();
                return;
            }
            SoundManager.Instance.StopCustomVoice();

            PlaySelectionSE();
            // Lets the sword node scroll move again.
            this.NodeList[0].transform.parent.GetComponent<ListScroll>().CanMoveFlag = true;
            DetailPanel.SetActive(false);
            FrickArrowContent.SetActive(true);

            CustomScrollContent.GetComponent<AlbumCustomScroll>().DisabledList.Clear();



            RightContent.SetActive(false);
            LeftContent.SetActive(false);
            MainBoard.SetActive(true);

            SmallCrest.color = new Color(1, 1, 1, 0);
            LargeCrest.color = new Color(1, 1, 1, 0);

            IntroduceVoice = null;

            // Spawned detail objects are destroyed, their slots set to null and the list cleared.
            // Unused assets and the recorded detail bundles are then unloaded, so the next detail
            // view starts from an empty list.
            foreach (GameObject delDestroyObj in CloseDetailDestroyList)
            {
                Destroy(delDestroyObj);
            }

            for (int listCount = 0; listCount < CloseDetailDestroyList.Count; listCount++)
            {
                CloseDetailDestroyList[listCount] = null;
            }
            CloseDetailDestroyList.Clear();
            // NowOpenAlbumStatus must point at an object with AlbumStatus here, or this line
            // throws.
            NowOpenAlbumStatus.GetComponent<AlbumStatus>().ClearReference();
            //バンドルをアンロード
            Resources.UnloadUnusedAssets();
            SingletonMonoBehaviour<AssetBundleManager>.Instance.BundleListUnload(DetailBundleList);
            // Returns the anniversary and letter panels to their button state; ButtonSogonkiOff
            // also plays SelectSE.
            ButtonSogonkiOff();
            ButtonLetterOff();
            UnLockBt();
        }

        //--------------------------------------------
        // 刀剣コレクションデータ用メソッド

        // 刀剣コレクションデータをクラスに格納
        private void setSwordCollection(JsonData data)
        {
            // Both collections are rebuilt on every call, so a new reply replaces the old data
            // instead of adding to it.
            sword = new List<Dictionary<string, string>>();
            letterOpen = new Dictionary<int, int>();

            for (int i = 0; i < data.Count; i++)
            {
                Dictionary<string, string> list = new Dictionary<string, string>();

                list.Add("sword_id", data[i]["sword_id"].ToString());
                list.Add("image_flg", data[i]["image_flg"].ToString());
                // Add throws if the reply lists the same sword_id twice.
                letterOpen.Add ( int.Parse(data[i]["sword_id"].ToString()), int.Parse(data[i]["letter"].ToString()) );
                sword.Add(list);
            }
            Dictionary<string, string>[] array = sword.ToArray();
            // Sorted by numeric sword_id, highest first: IDs 3, 10 and 7 become 10, 7, 3. Numeric
            // parsing matters because string order would put "7" and "3" before "10".
            array = array.OrderByDescending(name => int.Parse(name["sword_id"])).ToArray();
            sword.Clear();

            for (int i = 0; i < array.Count(); i++)
            {
                sword.Add(array[i]);
            }
        }

        // 名場面コレクションデータをクラスに格納
        private void setSceneCollection(JsonData data)
        {
            // Each element of the scene array is one unlocked scene ID.
            Scene = new List<int>();

            for (int i = 0; i < data.Count; i++)
            {
                Scene.Add(JsonUtil.toInt(data[i]));
            }
        }

        private void setAnniversaryVoiceListData ( JsonData data ) {
            // The list object is created once and reused, so later replies from the voice-opening
            // request refill the same instance that sogonkiList reads.
            if ( anniversaryVoiceListData == null ) {
                anniversaryVoiceListData = new AnniversaryVoiceListData ();
            }
            // setData runs as a coroutine, so the list can still be filling when this method
            // returns.
            StartCoroutine ( anniversaryVoiceListData.setData ( data ) );
       }

        // -------------------------------
        // Methods-SwordCollection
        // -------------------------------

        // 刀剣コレクション開く
        public void SwordCollectionOpen()
        {
            PlaySelectionSE();
            AlbumContent.SetActive(false);
            SwordContent.SetActive(true); 
        }

        // -------------------------------
        // Methods-SceneCollection
        // -------------------------------

        // 名場面コレクション開く
        public void SceneCollectionOpen()
        {
            PlaySelectionSE();
            SetAlbum();
        }

        public void PlaySelectionSE()
        {
            SoundManager.Instance.PlaySE(Selection);
        }

        public void PlayCancelSE()
        {
            SoundManager.Instance.PlaySE(CancelSE);
        }

        /// <summary>
        /// Switches to the scene collection. On the first call only, it also builds the collection:
        /// the album prefab is placed under AlbumContent, the first MaxSceneId scene master entries
        /// become the scroll's scene list, and sprite loading starts. Later calls only switch the
        /// contents, because Album is then non-null.
        /// </summary>
        private void SetAlbum()
        {
            SwordContent.SetActive(false);
            AlbumContent.SetActive(true);

            if (Album != null) { return; }
            SceneMasterList = new List<SceneMaster>();
            Album = Instantiate(AlbumPrefab).GetComponent<AlbumParam>();
            Album.transform.SetParent(AlbumContent.transform, false);
            Album.customScroll.CanvasCamera = CanvasCamera;
            // Must run after Album exists, since it writes the unlocked/total text into
            // Album.ListText.
            GetSceneMasterData();
            SceneMasterList = SceneMasterTable.getSceneMasterList();
            Album.customScroll.SceneList = new List<int>();
            // Uses the first MaxSceneId entries of the scene master list, so the list must hold at
            // least that many or the index throws.
            for(int i = 0; i < int.Parse(MaxSceneId); i++)
            {
                Album.customScroll.SceneList.Add(SceneMasterList[i].Scene_id);
            }
            Album.customScroll.NodeContentMaxCount = int.Parse(MaxSceneId);
            Album.customScroll.InitScrollScene();
            Album.customScroll.PagerSetting();

            SceneCollectionUnlock();
        }

        private void GetSceneMasterData()
        {
            LastSceneId = SceneMasterTable.getMaxSceneId().Scene_id.ToString();
            MaxSceneId = SceneMasterTable.getMaxCount().ToString();
            // With 12 unlocked scenes and a master count of 30, the text reads "12/30".
            Album.ListText.text = Scene.Count + "/" + MaxSceneId;
        }

        // 名場面コレクション開放
        private void SceneCollectionUnlock()
        {
            StartCoroutine(Imagecon());
        }

        /// <summary>
        /// Loads each scene button's sprite in master order and waits for one load to finish before
        /// starting the next; unlocked scenes get the color image and the rest get the gray one.
        /// Bts is keyed by scene ID as text, so a scene without a button throws
        /// KeyNotFoundException.
        /// </summary>
        private IEnumerator Imagecon()
        {
            Dictionary<string, Button> Bts = Album.ScrollContentBt();

            for (int i = 0; i < int.Parse(MaxSceneId); i++)
            {
                int SceneIDMasterCash = SceneMasterList[i].Scene_id;
                if (!Scene.Contains(SceneIDMasterCash)) // in array
                {
                    yield return StartCoroutine(SceneImageLoad(Bts[SceneIDMasterCash.ToString()], SceneIDMasterCash, false));
                }
                else
                {
                    yield return StartCoroutine(SceneImageLoad(Bts[SceneIDMasterCash.ToString()],SceneIDMasterCash,true));
                }
            }
        }

        /// <summary>
        /// The path uses the two-digit scene ID: scene 7 gives Scene07/Scene07, or
        /// Scene07/Scene07Gray when the scene is locked.
        /// </summary>
        private IEnumerator SceneImageLoad(Button sceneBt, int sceneId, bool flag)
        {
           
            string sceneSpritePath = string.Empty;

            if (flag)
            {
                sceneSpritePath = AssetPathUtil.GetSpritePath("LimitedTexture/Collection/ScenePanel/Scene" + sceneId.ToString("d2") + "/Scene" + sceneId.ToString("d2"));
            }
            else
            {
                sceneSpritePath = AssetPathUtil.GetSpritePath("LimitedTexture/Collection/ScenePanel/Scene" + sceneId.ToString("d2") + "/Scene" + sceneId.ToString("d2") + "Gray");
            }

            
            List<string> BundleList = new List<string>();
            BundleList.Add(sceneSpritePath);

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            SingletonMonoBehaviour<AssetBundleManager>.Instance.InitAssetsCount(BundleList);
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck());
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
            // An unlocked scene gets the normal sprite, becomes clickable and starts its scene on
            // click. A locked scene only gets the gray image as its disabled sprite, which shows
            // while the button is not interactable.
            if (flag)
            {
                sceneBt.image.sprite = Assets[sceneSpritePath] as Sprite;
                sceneBt.interactable = true;
                // sceneId is a parameter of this call, so each listener starts the scene it was
                // created for.
                sceneBt.onClick.AddListener(() =>
                {
                    SceneStart(sceneId.ToString());
                });
            }
            else
            {
                SpriteState tempState = sceneBt.spriteState;
                tempState.disabledSprite = Assets[sceneSpritePath] as Sprite;
                sceneBt.spriteState = tempState;
            }
            // Full alpha in both cases makes the button visible once its sprite is set.
            sceneBt.image.color = new Color(1, 1, 1, 1);
        }

        // 名場面スタート
        public void SceneStart(string SceneId)
        {
            // The mask panel stays up until the scene coroutine has finished.
            SceneMaskPanel.SetActive(true);
            StartCoroutine(SceneLoad(SceneId));
        }

        private IEnumerator SceneLoad(string SceneId)
        {
            int Id = int.Parse(SceneId.ToString());
            yield return StartCoroutine(AdvManager.Instance.AdvSceneStart(Id, true, true));
            // The album BGM plays again once the scene returns, and then input is released.
            SoundManager.Instance.PlayBGM(BGM);
            SceneMaskPanel.SetActive(false);

        }

        /// <summary>
        /// Clones the prefab under Parent without keeping world position, then restores the local
        /// scale and anchored position the clone had before parenting, so the prefab's own layout
        /// values are what appear on screen.
        /// </summary>
        public GameObject InstantiatePrefabToCanvas(GameObject prefab, GameObject Parent)
        {
            GameObject createPrefab = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
            Vector3 localScale = createPrefab.transform.localScale;
            Vector2 anchoredPosition = createPrefab.GetComponent<RectTransform>().anchoredPosition;

            createPrefab.transform.SetParent(Parent.transform, false);
            createPrefab.transform.localScale = localScale;
            createPrefab.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;

            return createPrefab;
        }


        /// <summary>
        /// Plays the selection sound and the current IntroduceVoice; CloseDetailPanel sets
        /// IntroduceVoice to null.
        /// </summary>
        public void ButtonVoiceAndSE()
        {
            SoundManager.Instance.PlaySE(SelectSE);
            SoundManager.Instance.PlayWaitSound(IntroduceVoice, false, "VOICE");
        }

        /// <summary>
        /// Loads one sword's card prefab together with a sound, then dresses the shared CardPrefab
        /// with the card's character and name images, a background and frame by rarity, and a type
        /// label. Rarity and type start at 1: rarity 1 picks element 0 of mSwordBg and mSwordFrame,
        /// and type 3 picks element 2 of mSwordTypeName. The sparkle and ultimate symbol children
        /// are shown only for kiwame swords.
        /// </summary>
        public IEnumerator SetCardData(int sword_id)
        {
            List<string> PathList = new List<string>();

            List<string> BundleList = new List<string>();

            string detailPath = AssetPathUtil.GetSwordCardPath(sword_id);
            string sePath1 = AssetPathUtil.GetSEPath(3, true);

            PathList.Add(detailPath);

            foreach (string path in PathList)
            {
                BundleList.Add(path);
            }
            BundleList.Add(sePath1);

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            SingletonMonoBehaviour<AssetBundleManager>.Instance.InitCount(BundleList);
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck());
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
            
   
            GameObject card = Assets[detailPath] as GameObject;
            // SelectSE is replaced here; the anniversary, letter and popup handlers play it.
            SelectSE = Assets[sePath1] as AudioClip;


            CardPrefab.transform.FindChild("Card/CardBg/Chara").GetComponent<Image>().sprite = card.GetComponent<FormationAssetSword>().mCardChara;
            CardPrefab.transform.FindChild("Card/CardBg/Chara/Name").GetComponent<Image>().sprite = card.GetComponent<FormationAssetSword>().mCardName;

            int rarity = SwordMasterTable.getData(sword_id).Rarity;
            int type = SwordMasterTable.getData(sword_id).Type;
            // gameObject.GetComponent<AlbumManager>() returns this component, so these sprites
            // come from this object's own CardInfoSprite.
            CardPrefab.transform.FindChild("Card/CardBg").GetComponent<Image>().sprite = gameObject.GetComponent<AlbumManager>().CardInfoSprite.mSwordBg[rarity - 1];
            CardPrefab.transform.FindChild("Card/CardBg/CardFlame").GetComponent<Image>().sprite = gameObject.GetComponent<AlbumManager>().CardInfoSprite.mSwordFrame[rarity - 1];
            CardPrefab.transform.FindChild("Card/CardBg/CardFlame/TypeText").GetComponent<Image>().sprite = gameObject.GetComponent<AlbumManager>().CardInfoSprite.mSwordTypeName[type - 1];

            if ( SwordMasterTable.IsKiwame( sword_id ) ) {
                CardPrefab.transform.FindChild("Card/CardBg/Chara/kirakira").GetComponent<Image>().sprite = gameObject.GetComponent<AlbumManager>().CardInfoSprite.kirakira;
                CardPrefab.transform.FindChild("Card/CardBg/Chara/UltimateSymbol").GetComponent<Image>().sprite = gameObject.GetComponent<AlbumManager>().CardInfoSprite.mUltimateSymbol;
                CardPrefab.transform.FindChild( "Card/CardBg/Chara/kirakira" ).transform.gameObject.SetActive( true );
                CardPrefab.transform.FindChild( "Card/CardBg/Chara/UltimateSymbol" ).transform.gameObject.SetActive( true );
            } else {
                CardPrefab.transform.FindChild( "Card/CardBg/Chara/kirakira" ).transform.gameObject.SetActive( false );
                CardPrefab.transform.FindChild( "Card/CardBg/Chara/UltimateSymbol" ).transform.gameObject.SetActive( false );
            }
        }

        public void CheckSwordRank()
        {
        }

        public void CheckSwordType()
        {
        }


        /// <summary>
        /// Opens the anniversary voice list and first closes the letter list when this sword has
        /// letters, so only one of the two lists shows at a time; letterOpen throws if
        /// _setDetailSwordID has no entry.
        /// </summary>
        public void ButtonSogonki() {
            SoundManager.Instance.PlaySE(SelectSE);
            if ( letterOpen[_setDetailSwordID] > 0 ) {
                ButtonLetterOff();
            }
            sogonkiList.gameObject.SetActive ( true );
            btnSogonki.SetActive ( false );
            btnSogonkiOrange.SetActive ( true );
            SoundManager.Instance.StopCustomVoice();
        }

        public void ButtonSogonkiOff() {
            SoundManager.Instance.PlaySE(SelectSE);
            sogonkiList.gameObject.SetActive ( false );
            btnSogonki.SetActive ( true );
            btnSogonkiOrange.SetActive ( false );
        }

        /// <summary>
        /// Closes the anniversary list before opening the letter list; the swapped button pairs
        /// show which list is active.
        /// </summary>
        public void ButtonLeter() {
            ButtonSogonkiOff ();
            letterList.gameObject.SetActive ( true );
            btnLetter.SetActive ( false );
            btnLetterOrange.SetActive ( true );
            SoundManager.Instance.StopCustomVoice();
        }

        public void ButtonLetterOff() {
            letterList.gameObject.SetActive ( false );
            btnLetter.SetActive ( true );
            btnLetterOrange.SetActive ( false );
        }

        /// <summary>
        /// Refills the anniversary list for one sword from the shared anniversaryVoiceListData.
        /// </summary>
        public void setSogonkiList ( int swordId ) {
            sogonkiList.setData( anniversaryVoiceListData, swordId );
        }

        /// <summary>
        /// Fills the shared popup for a tapped anniversary voice and adds the YES listener for one
        /// of four cases: not yet valid (YES-only notice), already released (ask to play), not
        /// released with stock of item SOGONKI_ID (ask to use one), or no stock (ask to open the
        /// shop). The popup data is a string-to-int dictionary for play and a string-to-string
        /// dictionary for item use, matching the casts in the YES handlers. Every case also adds
        /// the NO listener.
        /// </summary>
        public void SogonkiListTapHandler(int anniversaryId, int swordId, bool isValid, bool isReleased) {

            PopUpManager popUpManager = popUp.GetComponent<PopUpManager>();


            bool flag = false;
            string YesNoType = string.Empty;
            if ( !isValid ) {
                // アクティブではない.
                // 一周年未満のボイスを選択した.
                popUpManager.SetMainText( "ボイス開放は、刀剣乱舞の経過日数が\n一年経過してから可能です" );
                // Listeners build up on the buttons with each tap, so each YES handler removes
                // itself and the NO handler when it runs.
                popUpManager.yesBtn.onClick.AddListener( CannotPlayClickHandler );
				SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
				SceneManager.Instance.BackKeyControl.SetBackKeyCallBack ( PopupNoBtnClickHandler );

                flag = true;
                YesNoType = "YES_ONLY";
            }else if ( isReleased ) { //開放済み
                // ボイス解放済みの時.
                const string CONFIRM_TEXT = "<color=#FF0000>「{0}」</color>\nを再生させますか？";
                // ボイス名.
                string voiceName = string.Empty;

                // 周年ボイスマスター.
                AnniversaryVoiceMaster data = AnniversaryVoiceMasterTable.getData( anniversaryId );

                // 表示文言.
                string text = string.Format( CONFIRM_TEXT, data.Voice_name );

                // 送信情報
                Dictionary< string, int > sendData = new Dictionary< string , int>();
                sendData["anniversaryId"] = anniversaryId;
                sendData["swordId"] = swordId;

                // ポップアップ.
                popUpManager.SetMainText( text );
                popUpManager.yesBtn.onClick.AddListener( PlayAnniversaryVoiceClickHandler );
                popUpManager.data = sendData;

                flag = true;
                YesNoType = "YES_NO";
				SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
				SceneManager.Instance.BackKeyControl.SetBackKeyCallBack ( PopupNoBtnClickHandler );

            }else {
				// プレイヤーデータ
				PlayerData conf = ConfManager.Instance.PlayerData;
				// Reads the local item count; SogonkiUseClickHandler lowers it by one when the use
				// is confirmed.
				if ( conf.item[ SOGONKI_ID ] > 0 ) {
					// 蘇言機
					const string CONFIRM_TEXT = "蘇言機を1個を使用して\n<color=#FF0000>{0}</color>の\n<color=#FF0000>「{1}」</color>\nを解放しますか？";
					// 文言
					string text = string.Format( CONFIRM_TEXT, Name.text, "審神者就任一周年" );

					// 送信情報
					Dictionary< string, string > sendData = new Dictionary< string , string>() { { "voiceId", anniversaryId.ToString() }, { "swordId", swordId.ToString() } };

					// ポップアップ.
					popUpManager.SetMainText( text );
					popUpManager.yesBtn.onClick.AddListener( SogonkiUseClickHandler );
					popUpManager.data = sendData;

					flag = true;
					YesNoType = "YES_NO";
					SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
					SceneManager.Instance.BackKeyControl.SetBackKeyCallBack ( PopupNoBtnClickHandler );
				}
				else {
					// 万屋へ誘導.
					popUpManager.SetMainText( "万屋を開きます\nよろしいですか？" );
					popUpManager.yesBtn.onClick.AddListener( ShopClickHandler );
					flag = true;
					YesNoType = "YES_NO";
					SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
					SceneManager.Instance.BackKeyControl.SetBackKeyCallBack ( PopupNoBtnClickHandler );
				}
            }

            // 共通.
            PopUpManager _popUpManager = popUp.GetComponent<PopUpManager>();
            _popUpManager.noBtn.onClick.AddListener( PopupNoBtnClickHandler );
            _popUpManager.Visible( flag, YesNoType );
        }

        /// <summary>
        /// Turns the back key off for the whole letter view; LetterViewComplete turns it back on.
        /// </summary>
        public void LetterListTapHandler ( LetterData letterData ) {
            SceneManager.Instance.BackKeyControl.IsEnable = false;
            StartCoroutine ( LetterView ( letterData ) );
        }

        /// <summary>
        /// Fades out, switches the animator into the letter view, loads the letter prefab and the
        /// letter's text, starts the text flow and fades back in. LetterContensManager receives
        /// this animator and the state name "LETTER_COMPLETE" for signalling the end of the text.
        /// </summary>
        private IEnumerator LetterView(LetterData letterData) {
            yield return StartCoroutine ( SceneManager.Instance.FadeOutStart ( null, "FadeFlag" ) );
            GetComponent<Animator>().SetBool ( "LETTER_VIEW", true );

            Dictionary< string, UnityEngine.Object > Assets = new Dictionary< string, UnityEngine.Object >();
            // アセットリスト
            List< string >  BundleList = new List< string >();

            string letterViewPath = AssetPathUtil.GetPrefabPath ( "Album/LetterView" );
            string textPath = AssetPathUtil.GetLetterFileName ( letterData.swordID, letterData.letterID );

            BundleList.Add( letterViewPath );
            BundleList.Add( textPath );

            SingletonMonoBehaviour<AssetBundleManager>.Instance.InitCount(BundleList);
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck());
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));

            GameObject LetterPrefab = Assets[letterViewPath] as GameObject;
            LetterViewObj = InstantiatePrefabToCanvas ( LetterPrefab, LetterViewPos );
            
            LetterViewObj.SetActive ( true );
            LetterViewPos.SetActive ( true );
            // The loaded text asset is passed as its string form.
            SingletonMonoBehaviour<LetterContensManager>.Instance.InputText = Assets[textPath].ToString();
            SingletonMonoBehaviour<LetterContensManager>.Instance.State = GetComponent<Animator> ();
            SingletonMonoBehaviour<LetterContensManager>.Instance.CompleteState = "LETTER_COMPLETE";
            SingletonMonoBehaviour<LetterContensManager>.Instance.textFlowStart ();
            yield return StartCoroutine ( SceneManager.Instance.FadeInStart ( null, "FadeFlag" ) );
        }

        public void LetterViewCompleteFlow () {
            StartCoroutine ( LetterViewComplete() );
        }

        /// <summary>
        /// Undoes the letter view behind a fade: destroys the instance, hides its parent,
        /// re-enables the back key, and fades in with the animator set to "DEFAULT".
        /// </summary>
        private IEnumerator LetterViewComplete(){ 
            yield return StartCoroutine ( SceneManager.Instance.FadeOutStart ( null, "FadeFlag" ) );
            Destroy ( LetterViewObj );
            LetterViewPos.SetActive ( false );
            SceneManager.Instance.BackKeyControl.IsEnable = true;
            yield return StartCoroutine ( SceneManager.Instance.FadeInStart ( GetComponent<Animator> (), "DEFAULT" ) );        
        }


        /// <summary>
        /// Sends the voice-opening request for the voice and sword that the item-use branch of
        /// SogonkiListTapHandler stored as popup data. Status 0 with an anniversary key refreshes
        /// the voice list and hides the popup; status 0 without that key reports the voice as
        /// already open; any other status reports the failure. Both message paths reuse the popup
        /// with a YES-only button.
        /// </summary>
        private IEnumerator SendVoiceOpenItemUse () {
            // ポップアップマネージャ.
            PopUpManager manager = popUp.GetComponent<PopUpManager>();
            // 対象情報.
            Dictionary< string, string > target = manager.data as Dictionary< string, string >;
            // 送信情報.
            Dictionary< string, string > param = new Dictionary< string , string>() {
                { "anniversary_id", target["voiceId"] },
                { "sword_id", target["swordId"] } };

            //プレハブ読みこみ中処理
			StartCoroutine( SceneManager.Instance.ProgressCheck( true ) );

            // The popup data above is read before this first yield, so it is captured before
            // SogonkiUseClickHandler hides the popup.
            toukenAppServerRequest = new ToukenAppServerRequest(this);
            yield return StartCoroutine(toukenAppServerRequest.api("/album/openvoice", param, false));
            json = toukenAppServerRequest.getReceiveJsonData();
            // status is parsed from its JSON text, and 0 counts as success.
            if ( int.Parse( json["status"].ToString() ) == 0 ) { //正常終了時
                if ( json.Contains( "anniversary" ) ) {
                    setAnniversaryVoiceListData( json["anniversary"] );
                    setSogonkiList( int.Parse( target["swordId"] ) );

                    manager.Visible ( false, "YES_NO" );
                }else {
                    manager.SetMainText( Name.text + "\nのボイスは解放済みです" );
                    manager.yesBtn.onClick.AddListener( CannotPlayClickHandler );
                    manager.noBtn.onClick.AddListener( PopupNoBtnClickHandler );
                    SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
                    SceneManager.Instance.BackKeyControl.SetBackKeyCallBack ( CannotPlayClickHandler );

                    manager.Visible ( true, "YES_ONLY" );
                }
            }else {
                manager.SetMainText( Name.text + "\nのボイス開放に失敗しました\n蘇言機が使用されている場合は、\nアプリの再起動をお願いいたします" );
                manager.yesBtn.onClick.AddListener( CannotPlayClickHandler );
                manager.noBtn.onClick.AddListener( PopupNoBtnClickHandler );
                SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
                SceneManager.Instance.BackKeyControl.SetBackKeyCallBack ( CannotPlayClickHandler );

                manager.Visible ( true, "YES_ONLY" );
            }
        }

        // ボイス再生YES.
        private void PlayAnniversaryVoiceClickHandler() {
            // Removes its own listener and the NO listener so the next tap starts with clean
            // buttons, then reads the string-to-int data set by the released branch.
            PopUpManager manager = popUp.GetComponent<PopUpManager>();
            manager.yesBtn.onClick.RemoveListener( PlayAnniversaryVoiceClickHandler );
            manager.noBtn.onClick.RemoveListener( PopupNoBtnClickHandler );

            SoundManager.Instance.PlaySE ( SelectSE );
            Dictionary< string, int > sendData = manager.data as Dictionary< string, int >;
            showAnniversaryVoice( sendData["anniversaryId"], sendData["swordId"] );

            manager.Visible ( false, "YES_NO" );
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack ( CloseDetailPanel );
        }

        // 蘇言機利用YES.
        private void SogonkiUseClickHandler() {
            // Same listener cleanup for the item-use confirmation.
            PopUpManager manager = popUp.GetComponent<PopUpManager>();
            manager.yesBtn.onClick.RemoveListener( SogonkiUseClickHandler );
            manager.noBtn.onClick.RemoveListener( PopupNoBtnClickHandler );

            SoundManager.Instance.PlaySE ( SelectSE );

            // The coroutine reads the popup data synchronously before its first yield, and the
            // local item count is lowered right after it starts, before the server replies.
            StartCoroutine ( SendVoiceOpenItemUse() );

            // 蘇言機使用.
            PlayerData conf = ConfManager.Instance.PlayerData;
            conf.item[ SOGONKI_ID ] = conf.item[ SOGONKI_ID ] - 1; 


            // Hide.
            manager.Visible ( false, "YES_NO" );
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack ( CloseDetailPanel );

        }

        // ショップへ
        private void ShopClickHandler() {
            // Removes the shop and NO listeners, stops any custom voice and opens the Shop UI
            // view.
            PopUpManager manager = popUp.GetComponent<PopUpManager>();
            manager.yesBtn.onClick.RemoveListener( ShopClickHandler );
            manager.noBtn.onClick.RemoveListener( PopupNoBtnClickHandler );

            SoundManager.Instance.PlaySE ( SelectSE );
            SoundManager.Instance.StopCustomVoice();

            // ショップ表示.
            SceneManager.Instance.EnableUIView ( "Shop", false );
        }

        // アイテム不足時
        private void CannotPlayClickHandler() {
            // Closes a notice popup; used for the not-yet-valid notice and for the request result
            // messages.
            PopUpManager manager = popUp.GetComponent<PopUpManager>();
            manager.yesBtn.onClick.RemoveListener( CannotPlayClickHandler );
            manager.noBtn.onClick.RemoveListener( PopupNoBtnClickHandler );

            SoundManager.Instance.PlaySE ( SelectSE );

            // Hide.
            manager.Visible ( false, "YES_NO" );
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack ( CloseDetailPanel );

        }

        // ポップアップNOボタン
        private void PopupNoBtnClickHandler() {
            // Clears every listener on both buttons, not just its own, so whatever case filled the
            // popup is undone.
            PopUpManager manager = popUp.GetComponent<PopUpManager>();
            manager.yesBtn.onClick.RemoveAllListeners();
            manager.noBtn.onClick.RemoveAllListeners();

            SoundManager.Instance.PlaySE ( SelectSE );

            // Hide.
            manager.Visible ( false, "YES_NO" );
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack ( CloseDetailPanel );
        }



        /// <summary>
        /// Only anniversary ID 1 has a playback; any other ID does nothing.
        /// </summary>
        private void showAnniversaryVoice ( int anniversaryId, int swordId ) {
            switch ( anniversaryId ) {
                case 1:
                    StartCoroutine( showFirstAnniversaryVoice ( swordId ) ); //最初の周年ボイス
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hides the side panels and plays the anniversary BGM loaded in BundleLoad while the
        /// anniversary ADV runs with the player's furniture ID and this sword, then restores the
        /// panels and the album BGM.
        /// </summary>
        private IEnumerator showFirstAnniversaryVoice ( int swordId ) {
            LeftContent.SetActive(false);
            RightContent.SetActive(false);

            SoundManager.Instance.PlayBGM( swr_bgm_900 );

            // 家具取得.
            PlayerData conf = ConfManager.Instance.PlayerData;

            yield return StartCoroutine( AdvManager.Instance.AdvAnniversaryStart ( conf.furniture_id, swordId ) );  

            LeftContent.SetActive(true);
            RightContent.SetActive(true);

            SoundManager.Instance.PlayBGM( BGM );
        }

        /// <summary>
        /// Appends the kiwame suffix to the name already on screen.
        /// </summary>
        private void addSwordKiwameName () {
            // 極の名前を追加.
            string suffix = " 【極】";
            Name.text += suffix;
        }
    }
}
