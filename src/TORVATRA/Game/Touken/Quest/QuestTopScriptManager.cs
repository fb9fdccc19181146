using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using TORVATRA.Game.Touken.ViewHelper;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Master;


//------------------------------------------------------------------
//------------------------------------------------------------------
namespace TORVATRA.Game.Touken.Quest{
    /// <summary>
    /// Scene singleton for the sortie screen; other components reach it through
    /// SingletonMonoBehaviour&lt;QuestTopScriptManager&gt;.Instance.
    /// </summary>
    public class QuestTopScriptManager : SingletonMonoBehaviour<QuestTopScriptManager>{
        /// <summary>
        /// Number of rarity star objects, named "1" to "5", that SetSwordInfo switches on or off
        /// under RareContens.
        /// </summary>
        const int MAX_SWORD_RARELITY = 5;

        /// <summary>
        /// 出陣募集バナー名前
        /// </summary>
        public GameObject EventBannerContent;

        /// <summary>
        /// 戦場選択(控えめ)
        /// </summary>
        public GameObject AreaSingleContent;

        /// <summary>
        /// 戦場選択(大)
        /// </summary>
        public GameObject EventAreaContent;

        /// <summary>
        /// エラサムのスクロールを管理するコンポーネント
        /// </summary>
        public ScrollRect EraThumScroll;

        /// <summary>
        /// エラサム内のスクロールを管理する移動するオブジェクト(横位置)
        /// </summary>
        public RectTransform EraThumScrollWidht;

        /// <summary>
        /// エラサムの横幅
        /// </summary>
        public float EraThumCountUpWidth;

        /// <summary>
        /// エラサム内のスクロールを左に移動させるボタン
        /// </summary>
        public Toggle EraScrollPrevBtn;

        /// <summary>
        /// エラサム内のスクロールを右に移動させるボタン
        /// </summary>
        public Toggle EraScrollNextBtn;

        /// <summary>
        /// エラサム内スクロールを左に移動させるボタン内の矢印
        /// </summary>
        public Image EraScrollPrevArrow;

        /// <summary>
        /// エラサム内スクロールを右に移動させるボタン内の矢印
        /// </summary>
        public Image EraScrollNextArrow;

        /// <summary>
        /// エラサム一覧のスクロールの位置指定
        /// </summary>
        public float EraScrollPosition;

        /// <summary>
        /// 部隊選択
        /// </summary>
        public GameObject TroopsContensObj;
        /// <summary>
        /// Overlay behind the troop panel; it is shown when the slide-in tween completes and hidden
        /// by PushReturnBtn and by GetQuestInfo when troops are hidden.
        /// </summary>
        public GameObject TroopsBackLayerObj;

        /// <summary>
        /// Panel whose anchoredPosition.x the slide tweens move between 1140 (off screen) and 0.
        /// </summary>
        public RectTransform TroopsContensRect;

        /// <summary>
        /// Toggle used as a button: Update watches for it turning on, opens the troop panel and
        /// switches it back off.
        /// </summary>
        public Toggle PartySelectBtn;

        /// <summary>
        /// Close buttons of the troop panel, indexed by zero-based party number, locked while a
        /// sortie is being confirmed.
        /// </summary>
        public Toggle[] TroopsContensCloseBtn;

        public Toggle TroopsBackLayer;

        /// <summary>
        /// スクロール処理
        /// </summary>
        public CustomScroll ScrollScript;

        /// <summary>
        /// Party tab toggles for parties 1 to 4.
        /// </summary>
        public Toggle PartySelectTab1;
        public Toggle PartySelectTab2;
        public Toggle PartySelectTab3;
        public Toggle PartySelectTab4;


        /// <summary>
        /// Sortie cut-in object; it is hidden after init and activated by Quest to play the start
        /// animation.
        /// </summary>
        public GameObject QuestStartAnimationObj;

        /// <summary>
        /// Final sortie buttons, indexed by zero-based party number; StartQuest locks the chosen
        /// one and LimitlevelModalClose unlocks it.
        /// </summary>
        public Toggle[] QuestStartBtn;

        public TabEvent StartBtn1;
        public TabEvent StartBtn2;
        public TabEvent StartBtn3;
        public TabEvent StartBtn4;

        //インスペクタ公開してJsonデータを表示
        [SerializeField]
        private ToukenConf conf;
        [SerializeField]
        private PlayerData Playerconf;

        /// <summary>
        /// Taken from the ConfSwordSpriteManager singleton in OnEnable; SetSwordInjuryThumnail
        /// reads its damage sprites.
        /// </summary>
        public ConfSwordSpriteManager swordInfo;

        /// <summary>
        /// エラマスタのId取得用
        /// </summary>
        public GameObject[] QuestThumObjs;
        /// <summary>
        /// Field thumbnails of a multi-field event; each object's name is its event field number,
        /// parsed with int.Parse, so names must be numeric.
        /// </summary>
        public GameObject[] EventQuestThumObjs;

        /// <summary>
        /// Backing store for AppId; nothing in this class reads it.
        /// </summary>
        private string _AppId;

        [HideInInspector]
        public SceneManager SceneMgr;

        /// <summary>
        /// Per-party soldier totals. GetPartyTotalSoldier writes them and SetPartyParameter reads
        /// them by reflection through the names "Party&lt;N&gt;SolderCount", so they must stay
        /// public fields with exactly these names.
        /// </summary>
        public int Party1SolderCount;
        public int Party2SolderCount;
        public int Party3SolderCount;
        public int Party4SolderCount;
        /// <summary>
        /// Last "/sally" response. Party, sword, equipment and event lookups across the class all
        /// read from it, so it must be set by GetQuestInfo first.
        /// </summary>
        private JsonData data;

        [SerializeField]
        private GameObject VoiceManager;

        [SerializeField]
        private GameObject ScreenCanvas;

        /// <summary>
        /// Sortie selection state shared with later scenes; the Prev_ values restore the last
        /// choice and the sally results are stored here.
        /// </summary>
        public SallyData SallyData;

        public Animator Animator;

        public GameObject PartySelectScroll;

        /// <summary>
        /// Tutorial helper whose isTutorial flag makes Update, StartQuest and FirstInteractable
        /// drive the tutorial overlay.
        /// </summary>
        public CheckTutorial checkTutorial;
        private HeaderContentsManager headerContentsManager;
        public AudioClip BGM;
        public AudioClip selectionSe;
        public AudioClip swr_se_002;
        public AudioClip swr_se_025;
        public AudioClip pager;
        /// <summary>
        /// Receives the tutorial navigation prefab from BundleLoad while the battle tutorial is not
        /// complete.
        /// </summary>
        public CheckTutorial tutorial;
        /// <summary>
        /// Gate for the selection sound in TroopsContensIn and setAreaDetail; it stays false until
        /// init finishes, so the automatic selections made during setup play no sound.
        /// </summary>
        public bool SEFlag;


        /// <summary>
        /// Set when the troop panel finishes sliding in; in tutorial mode Update copies it onto the
        /// tutorial back layer.
        /// </summary>
        bool isFinishTween;
        public Text LevelLimitText;
        /// <summary>
        /// Average sword level per party, keyed by one-based party number, built by SetPartyLevel
        /// and read by StartQuest.
        /// </summary>
        Dictionary<int, float> partyLevel;
        public GameObject limitLevelModal;

        public GameObject PartySelectTabContent;

        public GameObject EraThumContent;
        public GameObject AreaListScrollContent;
        public GameObject Tutorial6_1Obj;
        public GameObject Tutorial6_1Pref;
        /// <summary>
        /// True only while _InitSceneCoroutine runs. InitEraToggle then selects the restored area
        /// instead of area 1, and setAreaToggle skips resetting the caption and toggles.
        /// </summary>
        private bool isFirstInitFlg;
        public GameObject DetailText;

        /// <summary>
        /// Era and field of the normal field selection, sent as episode_id and field_id by
        /// SendQuestInfo.
        /// </summary>
        private int SelectedEraId = 1;
        private int SelectedAreaId = 1;
		private int SelectLayerId = 1;
        /// <summary>
        /// One-based party number chosen in StartQuest and used as the key into data["party"] and
        /// partyLevel.
        /// </summary>
        private int SelectedPartyId = 1;

        [SerializeField]
        private int SelectEventId = 1;
        [SerializeField]
        private int SelectEventAreaId = 1;

        public GameObject[] QuestDifficulyObjs;
        public GameObject fieldNameText;
        public GameObject[] PartyObjs;
        public GameObject[] EraThumListObjs;
        public GameObject DropItemThumObj;
        public GameObject[] DropItemThumBgObjs;
        public GameObject[] QuestAttentionObjs;
        public GameObject[] PartyParamObjs;
        public GameObject[] PartyTab;

        /// <summary>
        /// 前回選択した部隊番号
        /// </summary>
        private int prevParty;
        /// <summary>
        /// Zero-based index of the party whose sortie buttons StartQuest locked, so
        /// LimitlevelModalClose can unlock the same ones.
        /// </summary>
        private int selectPartyNo;

        private AudioClip voice;
#pragma warning disable 0414
		/// <summary>
		/// アクティブなバナーのイベント番号
		/// </summary>
		private int eventEpisodeId = 0;

		/// <summary>
		/// アクティブなバナーのイベントフィールド番号
		/// </summary>
		private int eventFieldId = 0;

		/// <summary>
		/// アクティブなイベントアイコン
		/// </summary>
		private GameObject eventIcon;
#pragma warning restore 0414
        /// <summary>
        /// Static back-key callback slot; nothing in this class assigns or reads it.
        /// </summary>
        static AndroidBackKeyControl.BackKeyActionCallBack asb;

        //------------------------------------------------------------------
        //Applicationを返す
        //------------------------------------------------------------------
        public string AppId{
            get{
                return _AppId;
            }
            set{
                _AppId = value;
            }
        }

        //------------------------------------------------------------------
        //GameObjectが有効にされる度呼び出し
        //------------------------------------------------------------------
        void OnEnable(){
            // Fetched on every enable, so the reference follows the current ConfSwordSpriteManager
            // singleton.
            swordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance;
        }

        //------------------------------------------------------------------
        //StartをしGameObjectがアクティブになったタイミングで呼び出し
        //------------------------------------------------------------------
        void Start(){
            // Seeds prevParty with the last party used; TroopsContensIn overwrites it when the
            // panel opens.
            prevParty = this.SallyData.Prev_SelectedPartyId;
        }

        //------------------------------------------------------------------
        //OnDestroy
        //------------------------------------------------------------------
        void OnDestroy(){
            // The voice clip was played by BundleLoad and is stopped by its name when the screen
            // is destroyed; if nothing was loaded there is nothing to stop.
            if(voice != null){
                SingletonMonoBehaviour<SoundManager>.Instance.StopSound(voice.name);
            }
        }

        //------------------------------------------------------------------
        //EraのスクロールObj（子要素数4の時に出てくる）の調整用
        //------------------------------------------------------------------
        void adjustEraScroll(){
            // Counts the active era thumbnails. Only eras up to the player's episode are active,
            // set by InitFieldBg.
            int _trueChildCnt = 0;

            foreach(GameObject obj in EraThumListObjs){
                if(obj.activeSelf){
                    _trueChildCnt++;
                }
            }

            // More than four visible eras need scrolling: the next arrow is enabled and the
            // content is widened by 145 per era thumbnail (active or not), starting from
            // EraThumCountUpWidth's current value. With 7 thumbnails and a start of 0 the width
            // becomes 1015, and EraScrollPosition = -145 * (7 - 4) + 10 = -425, the left limit
            // that Update compares against.
            if(_trueChildCnt > 4){
                EraScrollNextArrow.color = new Color32(255,255,255,255);
                EraScrollNextBtn.interactable = true;
                EraThumScroll.enabled = true;

                foreach(GameObject obj in EraThumListObjs){
                    EraThumCountUpWidth += 145f;
                    EraThumScrollWidht.sizeDelta = new Vector2(EraThumCountUpWidth,0);
                }

                EraScrollPosition = (-145)*(EraThumListObjs.Length-4)+10;

            }else{
                // Four or fewer visible eras fit at a fixed width of 556, and the scroll stays as
                // configured.
                EraThumScrollWidht.sizeDelta = new Vector2(556,0);
            }
        }

        //------------------------------------------------------------------
        //各時代ごとの戦場の初期化
        //------------------------------------------------------------------
        void InitEraToggle(){
            // Area thumbnails are named by field number. During first init the one matching
            // SelectedAreaId is switched on; later calls always reset the selection to field "1".
            foreach(GameObject TAG in QuestThumObjs){
                Toggle toggle = TAG.GetComponent<Toggle>();
                if(isFirstInitFlg){
                    if(TAG.name == SelectedAreaId.ToString()){
                        toggle.isOn = true;
                    }else{
                        toggle.isOn = false;
                    }
                }else if(TAG.name == "1"){
                    toggle.isOn = true;
                }else{
                    toggle.isOn = false;
                }
            }
        }

        void setEraToggle(){
            // Greys out and disables the era toggles beyond the player's current episode, for
            // example eras 4 and up when Episode_id is 3. An Episode_id of 0 leaves every era
            // enabled.
            foreach(GameObject EraTags in EraThumListObjs){
                int jsonEraId = 1;
                // int.TryParse writes 0 on failure, so a non-numeric era name gives 0 and passes
                // the comparison unchanged.
                int.TryParse(EraTags.name,out jsonEraId);
                int eraId = EpisodeData.Episode_id;
                if(eraId != 0 && eraId < jsonEraId){
                    GameObject EraObj = EraTags.transform.FindChild("ChekBtn").gameObject;
                    // Inactive era objects are left untouched; InitFieldBg has already hidden the
                    // eras the player has not reached.
                    if(EraTags.activeSelf){
                        GameObject Era = EraObj.transform.FindChild("BgEra0"+jsonEraId.ToString()).gameObject;
                        Image EraBg = Era.GetComponentInChildren<Image>();
                        EraBg.color = new Color32(95,95,95,255);
                        Toggle toggle = EraObj.GetComponent<Toggle>();
                        toggle.enabled = false;
                    }
                }
            }
        }

        void GetCaption(int EraNo){
            // Shows the caption of the FieldMasterTable entry found for the era number.
            DetailText.GetComponent<Text>().text = FieldMasterTable.getData(EraNo).Caption; //設定ファイルから読み込む
        }

        //------------------------------------------------------------------
        //各時代ごとの戦場トグル切り替え処理
        //------------------------------------------------------------------
        public void setAreaToggle(){
            // cutFlg stays true when no era toggle is on. That is the signal that the event entry
            // is selected rather than an era.
            bool cutFlg = true;
            int searchEraId = 1;
            foreach(GameObject EraTags in EraThumListObjs){
                GameObject EraObj = EraTags.transform.FindChild("ChekBtn").gameObject;
                Toggle toggle = EraObj.GetComponent<Toggle>();
                if(toggle.isOn){
                    int.TryParse(EraTags.name,out searchEraId);
                    SelectedEraId = searchEraId;
                    // Selecting era 6 may start the stage-6 selection tutorial, see
                    // CheckTutorial6_1.
                    if(searchEraId == 6 ){//時代6選択時はチュートリアルを確認
                        CheckTutorial6_1();
                    }
                    cutFlg = false;
                }
            }

            // マスタからイベントのチェック
            if(cutFlg){
				// Event mode: the quest type of the current event picks the layout. Type 2 shows
				// the multi-field EventAreaContent and type 1 the single AreaSingleContent. Any
				// other type leaves the three containers as they were.
				int EventType = EventMasterTable.GetEventQuestType(eventEpisodeId);

				if(EventType == 2){
					AreaListScrollContent.SetActive(false);
					AreaSingleContent.SetActive(false);
					EventAreaContent.SetActive(true);
				}else if(EventType == 1){
					AreaListScrollContent.SetActive(false);
					AreaSingleContent.SetActive(true);
					EventAreaContent.SetActive(false);
				}

                // The event selection always starts from the event and field taken from the
                // "/sally" response in GetQuestInfo.
                SelectEventId = eventEpisodeId;
                SelectEventAreaId = eventFieldId;


                DetailText.GetComponent<Text>().text = EventFieldMasterTable.getData(SelectEventId).Caption; //設定ファイルから読み込む
                // setAreaEventDetail does nothing unless the event is type 2. setAreaDetail then
                // reads the content object that was just activated.
                setAreaEventDetail(eventEpisodeId);
                setAreaDetail();
                return;
            }else{
                // Normal mode: the field list is shown and the event ids are zeroed, so later code
                // treats the sortie as a normal one.
                AreaListScrollContent.SetActive(true);
                AreaSingleContent.SetActive(false);
                EventAreaContent.SetActive(false);
                SelectEventId = 0;
                SelectEventAreaId = 0;
            }

            // The player's progress (episode and field reached) and the master table's last era
            // and field decide which thumbnails exist and which are unlocked.
            int EpisodeId = EpisodeData.Episode_id;
            int maxAreaId = FieldMasterTable.getMaxAreaid().Area_id;
            int lastFeildId = FieldMasterTable.getMaxAreaid().Field_id;

            foreach(GameObject QuestThum in QuestThumObjs){
                int jsonFeildId = 1;
                int.TryParse(QuestThum.name,out jsonFeildId);

                // Hides every child except the check mark, so only the background for the selected
                // era is switched back on below.
                foreach(Transform trans in QuestThum.transform){
                    if(!trans.name.Contains("CheckMark")){
                        trans.gameObject.SetActive(false);
                    }
                }

                // Thumbnails are shown for every field in eras before the master's last era. In
                // the last era, only fields up to that era's last field id are shown.
                if(maxAreaId > SelectedEraId || lastFeildId >= jsonFeildId){

                    // The background was instantiated by GetBgContent, which is why the lookup
                    // needs Unity's "(Clone)" suffix; a missing prefab makes this lookup fail.
                    GameObject Bg = QuestThum.transform.FindChild ("BgArea" + SelectedEraId.ToString () + "_" + jsonFeildId.ToString () + "(Clone)").gameObject;
                    QuestThum.SetActive (true);
                    Bg.SetActive (true);
                    GameObject FixIcon = QuestThum.transform.FindChild ("FixIcon").gameObject;
                    int epiodeId = EpisodeData.Episode_id;
                    int fieldId = EpisodeData.Field_id;

                    Toggle toggle = QuestThum.GetComponent<Toggle> ();

					// Unlock rule, with episode 3 and field 2 reached: earlier eras and era-3
					// field 1 are cleared (full colour, fix icon, selectable). Era-3 field 2 is
					// the current frontier (selectable, no icon). Later fields are greyed and not
					// selectable.
					if (searchEraId < epiodeId || (searchEraId == epiodeId && jsonFeildId < fieldId)){
                        FixIcon.SetActive (true);
                        Image BgImage = Bg.GetComponent<Image> ();
                        BgImage.color = new Color32 (255, 255, 255, 255);
                        toggle.interactable = true;
					}else if (searchEraId == epiodeId && jsonFeildId == fieldId){
                        FixIcon.SetActive (false);
                        Image BgImage = Bg.GetComponent<Image> ();
                        BgImage.color = new Color32 (255, 255, 255, 255);
                        toggle.interactable = true;
                    }else{
                        FixIcon.SetActive (false);
                        Image BgImage = Bg.GetComponent<Image> ();
                        BgImage.color = new Color32 (95, 95, 95, 255);
                        toggle.interactable = false;
                    }

                    GameObject Kebiisi = QuestThum.transform.FindChild ("KebiisiIcon").gameObject;
                    GameObject KebiBg = QuestThum.transform.FindChild ("KebiisiBgIcon1").gameObject;

					// The strengthened-enemy icons are decided by a text search of the raw JSON of
					// data["powerful"], stored in EpisodeData.Powerful_status. This depends on the
					// server writing episode_id and field_id adjacent in exactly this form.
					if(EpisodeData.Powerful_status.Contains("\"episode_id\":" + searchEraId + ",\"field_id\":" + jsonFeildId)){
                        Kebiisi.SetActive (true);
                        KebiBg.SetActive (true);
                    }else{
                        Kebiisi.SetActive (false);
                        KebiBg.SetActive (false);
                    }
                }else{
                    QuestThum.SetActive (false);
                }
            }

            // After init, an era change resets the caption and moves the area selection back to
            // field 1.
            if(!isFirstInitFlg){
                GetCaption(SelectedEraId);
                InitEraToggle();
            }
        }

        /// <summary>
        /// A type-2 event uses the multi-field event layout; an id of 0 goes to the master lookup
        /// like any other id.
        /// </summary>
        bool isPowerEvent(int eventid = 0){
			if(EventMasterTable.GetEventQuestType(eventid) == 2){
                return true;
            }
            return false;
        }

        //------------------------------------------------------------------
        //各イベント戦場トグル切り替え処理
        //------------------------------------------------------------------
        void setAreaEventDetail(int eventId){
			// Only multi-field (type 2) events have per-field thumbnails to set up.
			if(!isPowerEvent(eventId)){
				return;
			}
            int curEventId = eventId;

            foreach(GameObject QuestThum in EventQuestThumObjs){
                int jsonFeildId = 1;
                int.TryParse(QuestThum.name,out jsonFeildId);
                int _episodeId = EpisodeData.Episode_id;

                foreach(Transform trans in QuestThum.transform){
                    if(!trans.name.Contains("CheckMark")){
                        trans.gameObject.SetActive(false);
                    }
                }

				int type = EventMasterTable.GetEventQuestType(curEventId);
                // The background prefab was instantiated by GetEventContent under the name
                // EventBgAreaType<type>_<field>, plus Unity's "(Clone)".
                GameObject Bg = QuestThum.transform.FindChild("EventBgAreaType" + type.ToString() + "_" + jsonFeildId.ToString() + "(Clone)").gameObject;
                Bg.SetActive(true);

                GameObject FixIcon = QuestThum.transform.FindChild("FixIcon").gameObject;
                // イベントとフィールドが一致しているか
                int _tmpEventid = eventEpisodeId;
                int _tmpFieldid = eventFieldId;

                Toggle toggle = QuestThum.GetComponent<Toggle>();

                // Unlock rule from the server's is_finish flags under
                // data["event"][eventId]["field"]. A finished field shows the fix icon. Field "1",
                // or a field whose predecessor is finished, is open. For example, if field 1 is
                // finished and field 2 is not, field 2 is open and field 3 is greyed and locked.
                if(System.Convert.ToBoolean(data["event"][eventId.ToString()]["field"][QuestThum.name]["is_finish"].ToString())){//クライアントでイベントクリア完了してる
                    FixIcon.SetActive(true);
                    Image BgImage = Bg.GetComponent<Image>();
                    BgImage.color = new Color32(255,255,255,255);
                    toggle.interactable = true;
                }else if(QuestThum.name == "1" || (System.Convert.ToBoolean(data["event"][eventId.ToString()]["field"][((int.Parse(QuestThum.name))-1).ToString()]["is_finish"].ToString()))){
                    FixIcon.SetActive(false);
                    Image BgImage = Bg.GetComponent<Image>();
                    BgImage.color = new Color32(255,255,255,255);
                    toggle.interactable = true;
                }else{
                    FixIcon.SetActive(false);
                    Image BgImage = Bg.GetComponent<Image>();
                    BgImage.color = new Color32(95,95,95,255);
                    toggle.interactable = false;
                }
                GameObject Kebiisi = QuestThum.transform.FindChild("KebiisiIcon").gameObject;
                GameObject KebiBg = QuestThum.transform.FindChild("KebiisiBgIcon1").gameObject;

				// Event fields never show the strengthened-enemy icons.
				Kebiisi.SetActive(false);
				KebiBg.SetActive(false);
            }

            // Always starts the event selection on the first field thumbnail, whatever was chosen
            // before.
            EventQuestThumObjs[0].GetComponent<Toggle>().isOn = true;
        }

        //------------------------------------------------------------------
        //各時代ごとの戦場切り替え毎の詳細ダウン選択処理
        //------------------------------------------------------------------
        public void setAreaDetail(){
            // The three branches follow the content mode chosen by setAreaToggle: single event
            // field, multi-field event, or the normal field list. The event branches return early
            // and the normal branch runs the code after the if.
            if(AreaSingleContent.activeSelf){

                SelectEventId = eventEpisodeId;
                SelectEventAreaId = eventFieldId;

                Toggle AreaSingle = AreaSingleContent.GetComponent<Toggle>();

                // SEFlag is false during init, so automatic updates stay silent.
                if(selectionSe != null && SEFlag){
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
                }

                //各時代の詳細情報を更新
                fieldNameText.GetComponent<Text>().text = EventFieldMasterTable.getData(SelectEventId,SelectEventAreaId).Field_name;

                //制限レベルテキスト変更
                int setLimitLv = EventFieldMasterTable.getData(SelectEventId,SelectEventAreaId).Limit_level;
                // In the single-event branch only limits from 1 to 98 are shown. For example, 40
                // shows the average-level limit 40, while 0 or 99 show "no limit".
                if(0 < setLimitLv && setLimitLv < 99){
                    LevelLimitText.text = "制限Lv:平均" + setLimitLv.ToString() + "以下";
                }else{
                    LevelLimitText.text = "制限Lv:無し  ";
                }

                // Difficulty indicators are named 1, 2, 3…; those up to the field's difficulty
                // have their "Off" overlay hidden. With difficulty 3, indicators 1 to 3 are lit
                // and 4 and up are dimmed.
                foreach(GameObject QuestObj in QuestDifficulyObjs){
                    int Difficuly = 1;
                    int.TryParse(QuestObj.name,out Difficuly);
                    string PackageName = System.IO.Directory.GetCurrentDirectory();
                    int Dif = EventFieldMasterTable.getData(eventEpisodeId,eventFieldId).Difficulty;

                    if(Difficuly <= Dif){
                        QuestObj.transform.FindChild("Off").gameObject.SetActive(false);
                    }else{
                        QuestObj.transform.FindChild("Off").gameObject.SetActive(true);
                    }
                }

                // Every drop-item slot is collapsed to scale 0 first, so slots left over from a
                // previous selection disappear.
                foreach(GameObject BgObj in this.DropItemThumBgObjs){
                    BgObj.transform.localScale = new Vector3(0,0,0);
                }

                // Converts the master's item list into FieldItemData entries. A missing or
                // non-numeric item_type or item_id becomes 0.
                List<FieldItemData> __ItemInfo = new List<FieldItemData>();
                List<JsonData> temp = EventFieldMasterTable.getData(eventEpisodeId,eventFieldId).GetSelectedFieldItem();

                if(temp != null){
                    foreach(JsonData pair in temp){
                        int Type = 0;
                        int Id = 0;
                        FieldItemData item = new FieldItemData();
                        int.TryParse(pair["item_type"].ToString(),out Type);
                        int.TryParse(pair["item_id"].ToString(),out Id);
                        item.Item_type = Type;
                        item.Item_id = Id;
                        __ItemInfo.Add(item);
                    }
                }

                //ドロップアイテムの背景に選択しているアイテムのアイコンを表示
                int cnt = 0;
                // Fills slots from the first one: slot n shows the child named Thum<item_id> and
                // is scaled back to 1. InitDropItemBg creates nine slots.
                if(__ItemInfo != null){
                    foreach(FieldItemData pair in __ItemInfo){
                        //各時代、選択しているアイテムの中で選択中のアイコン
                        GameObject BgItemIcon = DropItemThumBgObjs[cnt].transform.FindChild ("ItemBgContent(Clone)").gameObject;

                        foreach(Transform trans in BgItemIcon.transform){
                            if(trans.name == "Thum" + pair.Item_id.ToString()){
                                trans.gameObject.SetActive(true);
                            }else{
                                trans.gameObject.SetActive(false);
                            }
                        }
                        DropItemThumBgObjs[cnt].transform.localScale = new Vector3(1,1,1);
                        cnt++;
                    }
                }
				// eventIcon is set only when GetEventSingleContent found an icon prefab; its layer
				// counter shows the layer number read from the "/sally" response.
				if(eventIcon != null){
					EventLayerNumber number = eventIcon.GetComponentInChildren<EventLayerNumber>();
					if(number != null){
						number.SetNumber(Playerconf.event_layer_num);
					}
				}

                return;

            }else if(EventAreaContent.activeSelf){

                SelectEventId = eventEpisodeId;
                SelectEventAreaId = eventFieldId;

                // The field number comes from the name of whichever event thumbnail toggle is on;
                // if none is on, the defaults set just above stay.
                foreach(GameObject QuestThum in EventQuestThumObjs){
                    Toggle AreaSingle = QuestThum.GetComponent<Toggle>();

                    if(AreaSingle.isOn){

                        //テスト用Int型でID取得
                        SelectEventAreaId = int.Parse(AreaSingle.gameObject.name);

                        if(selectionSe != null && SEFlag){
                            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
                        }

                        //各時代の詳細情報を更新
                        fieldNameText.GetComponent<Text>().text = EventFieldMasterTable.getData(SelectEventId,SelectEventAreaId).Field_name;

                        //制限レベルテキスト変更
                        int setLimitLv = EventFieldMasterTable.getData(SelectEventId,SelectEventAreaId).Limit_level;
                        // Here only 99 means "no limit"; any other value, including 0, is printed
                        // as an average-level limit.
                        if(setLimitLv != 99){
                            LevelLimitText.text = "制限Lv:平均" + setLimitLv.ToString() + "以下";
                        }else{
                            LevelLimitText.text = "制限Lv:無し  ";
                        }
                    }
                }

                foreach(GameObject QuestObj in QuestDifficulyObjs){
                    int Difficuly = 1;
                    int.TryParse(QuestObj.name,out Difficuly);
                    string PackageName = System.IO.Directory.GetCurrentDirectory();
                    int Dif = EventFieldMasterTable.getData(SelectEventId,SelectEventAreaId).Difficulty;

                    if(Difficuly <= Dif){
                        QuestObj.transform.FindChild("Off").gameObject.SetActive(false);
                    }else{
                        QuestObj.transform.FindChild("Off").gameObject.SetActive(true);
                    }
                }

                foreach(GameObject BgObj in this.DropItemThumBgObjs){
                    BgObj.transform.localScale = new Vector3(0,0,0);
                }

                List<FieldItemData> __ItemInfo = new List<FieldItemData>();
                List<JsonData> temp = EventFieldMasterTable.getData(SelectEventId,SelectEventAreaId).GetSelectedFieldItem();

                if(temp != null){
                    foreach(JsonData pair in temp){
                        int Type = 0;
                        int Id = 0;
                        FieldItemData item = new FieldItemData();
                        int.TryParse(pair["item_type"].ToString(),out Type);
                        int.TryParse(pair["item_id"].ToString(),out Id);
                        item.Item_type = Type;
                        item.Item_id = Id;
                        __ItemInfo.Add(item);
                    }
                }

                //ドロップアイテムの背景に選択しているアイテムのアイコンを表示
                int cnt = 0;
                if(__ItemInfo != null){
                    foreach(FieldItemData pair in __ItemInfo){
                        //各時代、選択しているアイテムの中で選択中のアイコン
                        GameObject BgItemIcon = DropItemThumBgObjs[cnt].transform.FindChild ("ItemBgContent(Clone)").gameObject;

                        foreach(Transform trans in BgItemIcon.transform){
                            if(trans.name == "Thum" + pair.Item_id.ToString()){
                                trans.gameObject.SetActive(true);
                            }else{
                                trans.gameObject.SetActive(false);
                            }
                        }
                        DropItemThumBgObjs[cnt].transform.localScale = new Vector3(1,1,1);
                        cnt++;
                    }
                }




                if(eventIcon != null){
                    EventLayerNumber number = eventIcon.GetComponentInChildren<EventLayerNumber>();
                    if(number != null){
                        number.SetNumber(Playerconf.event_layer_num);
                    }
                }


                return;
            }else{
                SelectEventId = 0;
                SelectEventAreaId = 0;
            }

            // Reads the selected field from the name of the active toggle in the field list, so
            // those children must be named by field number.
            for(int qIdx = 0; qIdx < AreaListScrollContent.transform.childCount; qIdx++){
                Toggle AreaSingle = AreaListScrollContent.transform.GetChild(qIdx).GetComponent<Toggle>();

                if(AreaSingle.isOn){
                    SelectedAreaId = int.Parse(AreaSingle.gameObject.name);

                    if(selectionSe != null && SEFlag){
                        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
                    }

                    //各時代の詳細情報を更新
                    fieldNameText.GetComponent<Text>().text = FieldMasterTable.getData(SelectedEraId,SelectedAreaId).Field_name;

                    //制限レベルテキスト変更
                    int setLimitLv = FieldMasterTable.getData(SelectedEraId,SelectedAreaId).Limit_level;
                    // Same rule as the event branch: 99 means no limit and any other value is
                    // shown as the limit.
                    if(setLimitLv != 99){
                        LevelLimitText.text = "制限Lv:平均" + setLimitLv.ToString() + "以下";
                    }else{
                        LevelLimitText.text = "制限Lv:無し  ";
                    }
                }
            }

            foreach(GameObject QuestObj in QuestDifficulyObjs){
                int Difficuly = 1;
                int.TryParse(QuestObj.name,out Difficuly);
                string PackageName = System.IO.Directory.GetCurrentDirectory();
                int Dif = FieldMasterTable.getData(SelectedEraId,SelectedAreaId).Difficulty;

                if(Difficuly <= Dif){
                    QuestObj.transform.FindChild("Off").gameObject.SetActive(false);
                }else{
                    QuestObj.transform.FindChild("Off").gameObject.SetActive(true);
                }
            }

            foreach(GameObject BgObj in this.DropItemThumBgObjs){
                BgObj.transform.localScale = new Vector3(0,0,0);
            }

            // Returns null when the master entry has no item list; no slots are then shown.
            List<FieldItemData> selectedItemInfo = GetSelectedFieldItem(SelectedEraId,SelectedAreaId);

            int Idx = 0;
            if(selectedItemInfo != null){
                foreach(FieldItemData pair in selectedItemInfo){
                    //各時代、選択しているアイテムの中で選択中のアイコン
                    GameObject BgItemIcon = DropItemThumBgObjs[Idx].transform.FindChild ("ItemBgContent(Clone)").gameObject;

                    foreach(Transform trans in BgItemIcon.transform){
                        if(trans.name == "Thum" + pair.Item_id.ToString()){
                            trans.gameObject.SetActive(true);
                        }else{
                            trans.gameObject.SetActive(false);
                        }
                    }
                    DropItemThumBgObjs[Idx].transform.localScale = new Vector3(1,1,1);
                    Idx++;
                }
            }
        }


        //------------------------------------------------------------------
        //ドロップアイテムの名前
        //------------------------------------------------------------------
        string GetFieldItemName(int ItemId){
            // Maps drop-item ids 1 to 5 to sprite paths; any other id returns an empty string.
            int Id = ItemId;

            switch (Id){
            case 1 :    return "CommonIconSprite02/ItemThumRequest.png";
            case 2 :    return "CommonIconSprite01/CharcoalIcon.png";
            case 3 :    return "CommonIconSprite01/MaterialIcon.png";
            case 4 :    return "CommonIconSprite01/CoolingWaterIcon.png";
            case 5 :    return "CommonIconSprite01/GrindstoneIcon.png";
            }

            return string.Empty;
        }


        //------------------------------------------------------------------
        //各時代の戦場のドロップアイテムリスト取得
        //------------------------------------------------------------------
        List<FieldItemData> GetSelectedFieldItem(int EraNo, int AreaNo){
            // Builds FieldItemData from the master entry's item list for the given era and field.
            // A null list gives null, not an empty list.
            List<FieldItemData> __ItemInfo = new List<FieldItemData>();
            List<JsonData> temp = FieldMasterTable.getData(EraNo,AreaNo).GetSelectedFieldItem();

            if(temp != null){
                foreach(JsonData pair in temp){
                    int Type = 0;
                    int Id = 0;
                    FieldItemData item = new FieldItemData();
                    int.TryParse(pair["item_type"].ToString(),out Type);
                    int.TryParse(pair["item_id"].ToString(),out Id);
                    item.Item_type = Type;
                    item.Item_id = Id;
                    __ItemInfo.Add(item);
                }
                return __ItemInfo;
            }

            return null;
        }


        //------------------------------------------------------------------
        //外部画像読み込み
        //------------------------------------------------------------------
        byte[] ReadPngFile(string path){
            // Reads the whole file into memory; the reader is closed once the bytes are read.
            FileStream fileStream = new FileStream (path, FileMode.Open, FileAccess.Read);
            BinaryReader bin = new BinaryReader (fileStream);
            byte[] values = bin.ReadBytes ((int)bin.BaseStream.Length);

            bin.Close ();

            return values;
        }

        Texture ReadTexture(string path, int width, int height){
            byte[] readBinary = ReadPngFile (path);

            // Texture2D.LoadImage replaces the given width and height with the image's own size,
            // so the arguments only size the placeholder.
            Texture2D texture = new Texture2D(width, height);
            texture.LoadImage(readBinary);

            return texture;
        }


        //------------------------------------------------------------------
        //出陣するスクリプト部分
        //------------------------------------------------------------------

        /// <summary>
        /// 出陣する部隊の詳細画面を出す
        /// </summary>
        public void TroopsContensIn(){

            // Plays the selection sound only once init has finished.
            if(SEFlag){
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
            }

            TroopsContensObj.SetActive(true);

            // Shows the party panel and activates its scroller before the slide starts.
            ScrollScript.Active = true;
            //部隊を表示するアニメーションを再生
            iTween.ValueTo(gameObject,iTween.Hash(
                "from",1140,
                "to",0,
                "Delay",0.1f,
                "time",0.2f,
                "easetype", iTween.EaseType.linear,
                "oncomplete","CompTroopsContensIn",
                "oncompleteparams", "Complete",
                "onupdate","iTweenBackTroopsContensIn"
            ));
            // Stores the current party page as a one-based number; FirstInteractable converts it
            // back to a zero-based tab index.
            prevParty = ScrollScript.NodeCount + 1;
        }

        /// <summary>
        /// 部隊選択を表示するアニメーション
        /// </summary>
        /// <param name="value">Value.</param>
        public void iTweenBackTroopsContensIn(float value){
            // Called every tween step with the interpolated x position.
            TroopsContensRect.anchoredPosition = new Vector2(value,0);
        }

        /// <summary>
        /// 出陣部隊選択のアニメーションが再生終了時
        /// </summary>
        public void CompTroopsContensIn(){
            // Re-enables the button that Update disabled when it opened the panel, and raises the
            // back overlay.
            PartySelectBtn.interactable = true;
            TroopsBackLayerObj.SetActive(true);
            isFinishTween = true;
        }

        /// <summary>
        /// 出陣する部隊の詳細画面を消す
        /// </summary>
        public void TroopsContensOut(){
            //出陣部隊選択を戻すアニメーション
            iTween.ValueTo(gameObject,iTween.Hash(
                "from",0,
                "to",1140,
                "time",0.2f,
                "easetype", iTween.EaseType.linear,
                "oncomplete","TroopsContensOutFix",
            "onupdate","iTweenBackTroopsContensOut"
            ));
        }

        /// <summary>
        /// 出陣部隊選択を戻すアニメーション
        /// </summary>
        /// <param name="value">Value.</param>
        public void iTweenBackTroopsContensOut(float value){
            TroopsContensRect.anchoredPosition = new Vector2(value,0);
        }

        /// <summary>
        /// 出陣部隊選択を戻すアニメーションが戻り終わった時
        /// </summary>
        public void TroopsContensOutFix(){
            // Hides the panel and stops its scroller once the slide-out finishes.
            TroopsContensObj.SetActive(false);
            ScrollScript.Active = false;
        }

        /// <summary>
        /// 出陣時の音声を流す
        /// </summary>
        public void PlayQuestStartSE(){
            // Sound assigned from SE number 25 in BundleLoad.
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(swr_se_025);
        }
        /// <summary>
        /// クリック音
        /// </summary>
        public void PlaySE(){
            // Sound assigned from SE number 3 in BundleLoad.
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
        }

        /// <summary>
        /// キャンセル音
        /// </summary>
        public void PlayCancelSE(){
            // Sound assigned from SE number 2 in BundleLoad.
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(swr_se_002);
        }

        //------------------------------------------------------------------

        //------------------------------------------------------------------
        //------------------------------------------------------------------
        void Update(){
            //時代の一覧が次か前かの判定表示
            Vector2 pos = EraThumScrollWidht.anchoredPosition;

            // Arrow state follows the era strip's x position. At 0 or more the strip is at its
            // left end, so "previous" is dimmed. Below EraScrollPosition (for example -425 with
            // seven eras) it is at its right end, so "next" is dimmed. In between both are
            // enabled. Nothing re-enables a dimmed arrow while the strip is at an end.
            if(pos.x >= 0){
                EraScrollPrevArrow.color = new Color32(95,95,95,255);
                EraScrollPrevBtn.interactable = false;
            }else if(EraThumScrollWidht.anchoredPosition.x < EraScrollPosition ){
                EraScrollNextArrow.color = new Color32(95,95,95,255);
                EraScrollNextBtn.interactable = false;
            }else{
                EraScrollPrevArrow.color = new Color32(255,255,255,255);
                EraScrollNextArrow.color = new Color32(255,255,255,255);
                EraScrollPrevBtn.interactable = true;
                EraScrollNextBtn.interactable = true;
            }

            // PartySelectBtn is used as a button: when it turns on, the troop panel opens and the
            // toggle is reset.
            if(PartySelectBtn.isOn){
                PartySelectBtn.interactable = false;
                TroopsContensIn();
                PartySelectBtn.isOn = false;
            }
            // During the tutorial, the tutorial's back layer appears once the troop panel has
            // finished sliding in.
            if(checkTutorial.isTutorial){
                checkTutorial.instance.GetComponent<QuestTopLayer>().StartSelectBackLayer.SetActive(isFinishTween);
            }
        }

        //------------------------------------------------------------------
        //出陣する部隊選択を戻す
        //------------------------------------------------------------------
        public void PushReturnBtn(){
            //部隊選択を戻す
            TroopsContensOut();
            // Hides the overlay right away; the panel itself is hidden by TroopsContensOutFix
            // after the slide.
            TroopsBackLayerObj.SetActive(false);

            // Clears any back-key handlers that were added for the troop panel.
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }

        public void InitScene(){
            // Prepares the sortie animation before the asynchronous scene setup starts.
            QuestStartAnimationObj.GetComponent<AllSoldierScriptManager>().ChangeSoldierFunction();
            StartCoroutine(_InitSceneCoroutine());
        }

        void CheckTutorial6_1(){
            // Only when the stage-6 select tutorial is not complete: the navigation prefab is
            // spawned and the stage flag value is added to the player's current tutorial value
            // before it is sent to the server.
            if(!Tutorial.Tutorial.isCompelte((uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_STAGE_6_SELECT)) {
                Tutorial6_1Obj = Instantiate(Tutorial6_1Pref) as GameObject;
                int tutorial_bit = System.Convert.ToInt32(Tutorial.Tutorial.TUTORIAL_STAGE_6_SELECT);
                tutorial_bit += Playerconf.tutorial;
                StartCoroutine(UpdateTutorialFlag(tutorial_bit));
            }
        }

        /// <summary>
        /// Sends the new tutorial value, then replaces Playerconf.tutorial with the value the
        /// server returns.
        /// </summary>
        private IEnumerator UpdateTutorialFlag(int tutorial_bit){
            Dictionary<string, string> dic  = new Dictionary<string, string>();
            dic.Add("tutorial", tutorial_bit.ToString());

            ToukenAppServerRequest toukenAppServerRequest  = new ToukenAppServerRequest(this);
            yield return StartCoroutine(toukenAppServerRequest.api("/tutorial/update", dic, false));

            JsonData UpdateResponse = toukenAppServerRequest.getReceiveJsonData();
            string res = UpdateResponse["tutorial"].ToString();
            Playerconf.tutorial = int.Parse(res);
        }

        //Coroutine
        private IEnumerator _InitSceneCoroutine(){

            //---------------------------------------------------------------------
            Playerconf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
            // Loads the shared player and sortie data from their managers before anything else
            // reads them.
            this.SallyData = SingletonMonoBehaviour<ConfSallyManager>.Instance.SallyData;

            SceneMgr = SingletonMonoBehaviour<SceneManager>.Instance.Mgr;
            // The scroller's node index is zero-based, so four parties give a maximum of 3.
            ScrollScript.NodeMaxCount = Playerconf.max_party - 1;
            // Marks first init so the toggle methods restore the previous era and area instead of
            // resetting to field 1.
            isFirstInitFlg = true;
            SelectedEraId = this.SallyData.Prev_SelectedEraId;
            SelectedAreaId = this.SallyData.Prev_SelectedAreaId;
            GetCaption(SelectedEraId);
            // Restores the previously used party page; for example Prev_SelectedPartyId 2 gives
            // node and tab index 1.
            ScrollScript.NodeCount = this.SallyData.Prev_SelectedPartyId - 1;
            PartySelectTabContent.transform.GetChild(ScrollScript.NodeCount).GetComponent<Toggle>().isOn = true; 
            // Waits for the "/sally" data, backgrounds, party info and bundles before touching era
            // toggles.
            yield return StartCoroutine(GetQuestInfo(true, true));

            foreach(GameObject EraTags in EraThumListObjs){
                GameObject EraObj = EraTags.transform.FindChild("ChekBtn").gameObject;
                Toggle toggle = EraObj.GetComponent<Toggle>();
                // Switches on only the toggle of the previously selected era; setAreaDetail
                // refreshes the detail panel for each era object in turn.
                toggle.isOn = (int.Parse(EraTags.name) == this.SallyData.Prev_SelectedEraId);
                setAreaDetail();
            }

            // Enables party tabs up to the player's party limit.
            for(int i = 0;i < Playerconf.max_party;i++){
                PartyTab[i].GetComponent<Toggle>().interactable = true;
            }
            InitEraToggle();
            adjustEraScroll();

            QuestStartAnimationObj.SetActive(false);
            // Rebuilds the field thumbnails for the restored era and then refreshes the detail
            // view.
            setAreaToggle();
            setAreaDetail();


            TroopsBackLayer.isOn = false;
            PartySelectBtn.isOn = false;
            checkTutorial.Initialize();
            // From here on selections play sounds, and isFirstInitFlg is cleared so later era
            // changes reset to field 1.
            SEFlag = true;
            isFirstInitFlg = false;

            for(int i = 0; i < EraThumContent.transform.childCount; i++){
                EraThumContent.transform.GetChild(i).gameObject.SetActive(true);
                // Era buttons past the player's episode get their grey sprite and become
                // non-interactive. With Episode_id 3, indices 3 and up (eras 4 and up) are locked.
                if(i > EpisodeData.Episode_id - 1){
                    EraThumContent.GetComponent<EraButton>().EraButtons[i].transform.GetChild(0).GetComponent<Image>().sprite = EraThumContent.GetComponent<EraButton>().EraButtons[i].transform.GetChild(0).GetComponent<GraySprite>().grayThumSprite;
                    EraThumContent.GetComponent<EraButton>().EraButtons[i].GetComponent<Toggle>().interactable = false;
                }
            }
        }

        /// <summary>
        /// シーンのフェードインさせる
        /// </summary>
        public void FadeInScene(){
            // Fades the scene in with the "FadeFlag" parameter.
            SceneMgr.FadeIn(null,"FadeFlag");
        }

        public IEnumerator GetQuestInfo(bool first = false, bool is_hide_troops = false) {
            // Stays at -1 unless the response carries a status; only status 0 builds the screen.
            int status = -1;

            using(ToukenAppServerRequest req = new ToukenAppServerRequest(this)){
                // Starts the progress indicator while the request runs.
                StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(true));
                yield return StartCoroutine(req.api("/sally", null, true));
                data = req.getReceiveJsonData();
                if(data != null){
                    // The server's current time is kept for sprite-side time checks.
                    SwordInfoSprite.mNowTime = data["now"].ToString ();
                    status = (int)data["status"];
                    if(status == 0){

                        int Episode_id = 1;
                        int Field_id = 1;

                        JsonData evtData = data["event"];
                        // Takes the first event in the response when the event object has a key
                        // "1" or any entry. Its first field gives the event field and the layer
                        // count, and the ids are also stored as the newest event in SallyData.
                        bool isEpisodeId = evtData.Contains("1");

                        if(isEpisodeId || 0 < evtData.Count){
                            int.TryParse(evtData[0]["event_id"].ToString(),out eventEpisodeId);
                            int.TryParse(evtData[0]["field"][0]["field_id"].ToString(),out eventFieldId);
                            int.TryParse(evtData[0]["field"][0]["layer_num"].ToString(),out Playerconf.event_layer_num);
                            int.TryParse(evtData[0]["event_id"].ToString(), out this.SallyData.NewestEventId);
                            int.TryParse(evtData[0]["field"][0]["field_id"].ToString(), out this.SallyData.NewestEventFieldId);

                        }else{
                            // No event: zero ids make GetEventSingleContent hide the banner and
                            // single event area.
                            eventEpisodeId = 0;
                            eventFieldId = 0;
                        }

                        // Stores the player's progress in EpisodeData statics, which setEraToggle
                        // and setAreaToggle read.
                        int.TryParse(data["episode"]["episode_id"].ToString(), out Episode_id);
                        int.TryParse(data["episode"]["field_id"].ToString(), out Field_id);
                        EpisodeData.Episode_id = Episode_id;
                        EpisodeData.Field_id = Field_id;

                        // パワーアップ
                        string powerful = data["powerful"].ToJson();

                        EpisodeData.Powerful_status = powerful;

                        // Builds the field and era backgrounds and party thumbnails before the
                        // event content, because GetBgContent runs setAreaToggle, which needs the
                        // event ids set above.
                        yield return StartCoroutine(GetBgContent(Episode_id,Field_id,false,is_hide_troops));
                        // Type-2 events load per-field backgrounds; every other case, including no
                        // event, goes to the single-banner loader.
                        if(isPowerEvent(eventEpisodeId)){
                            yield return StartCoroutine(GetEventContent(eventEpisodeId,eventFieldId));
                        }else{
                            yield return StartCoroutine(GetEventSingleContent(eventEpisodeId,eventFieldId));
                        }

                        // Enables each party tab according to the party data.
                        PartyHelper.setQuestPartySelectTab(data,PartySelectScroll,delegate(GameObject gobj, bool ret){
                            gobj.GetComponent<TabEvent>().interactable = ret;
                        });

                        // Level averages, soldier totals and parameter gauges all read data, so
                        // they must follow the response assignment.
                        SetPartyLevel();
                        GetPartyTotalSoldier(data["equip"]);
                        setPartyParam(data["equip"]);
                        if(is_hide_troops){
                            TroopsContensOut();
                            TroopsBackLayerObj.SetActive(false);
                        }
                    }
                }
                // Records the player's newest episode and field whenever a response arrived, even
                // if its status was not 0.
                if(data != null){
                    int.TryParse(data["episode"]["episode_id"].ToString(), out this.SallyData.NewestEpisodeId);
                    int.TryParse(data["episode"]["field_id"].ToString(), out this.SallyData.NewestFieldId);
                }
            }

            // Sounds, voice and header assets load after the response, because the sword icon
            // bundle list is built from data.
            yield return StartCoroutine(BundleLoad(first));

            // The troop panel starts hidden; loading ends, the BGM starts and the scene fades in.
            TroopsContensObj.SetActive(false);
            SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = false;
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(BGM);
            SceneMgr.FadeIn(null,"FadeFlag");
        }

        private IEnumerator BundleLoad(bool first = false){
            List<string> BundleList = new List<string>();
            int swordId = SwordMasterTable.getData(Playerconf.secretary).Base_id;
            string voicePath = VoicePathUtil.GetVoicePath ("QuestTop", Playerconf.secretary, 30);
            string bgmPath = AssetPathUtil.GetBGMPath(4);

            string sePath1 = AssetPathUtil.GetSEPath(3 , true);
            string sePath2 = AssetPathUtil.GetSEPath(25 , true);
            string sePath3 = AssetPathUtil.GetSEPath(2 , true);
            string sePath4 = AssetPathUtil.GetSEPath(4 , true);
            string QuestTopSelectTutorialPath = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviQuestTopCanvas");

            BundleList = SingletonMonoBehaviour<SwordIconDownloadManager>.Instance.GetSwordIconBundleListParty(data);

            // The tutorial navigation prefab is loaded only while the battle tutorial is
            // incomplete; the same test later assigns it.
            if (!Tutorial.Tutorial.isCompelte((uint) Playerconf.tutorial, Tutorial.Tutorial.TUTORIAL_BATTLE)) {
                BundleList.Add(QuestTopSelectTutorialPath);
            }

            // Header bundles are loaded only on the first load, since the header is initialised
            // once.
            if(first){
                headerContentsManager = gameObject.GetComponent<HeaderContentsManager>();
                List<string> HeaderPathList = headerContentsManager.HeaderBundlePath();
                foreach (string Path in HeaderPathList) {
                    BundleList.Add(Path);
                }
            }

            BundleList.Add(voicePath);
            BundleList.Add(bgmPath );
            BundleList.Add(sePath1);
            BundleList.Add(sePath2);
            BundleList.Add(sePath3);
            BundleList.Add(sePath4);


            Dictionary <string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
            // Each clip is taken from the loaded dictionary by its path: SE 3 is the selection
            // sound, 25 the sortie sound, 2 the cancel sound and 4 the page sound.
            BGM =  Assets[bgmPath] as AudioClip;
            selectionSe = Assets[sePath1] as AudioClip;
            swr_se_002 = Assets[sePath3] as AudioClip;
            swr_se_025 = Assets[sePath2] as AudioClip;
            pager = Assets[sePath4] as AudioClip;

            if(first){
                headerContentsManager.Initialize(Assets);
                headerContentsManager.headerButton.SE = Assets[sePath1] as AudioClip;
                headerContentsManager.globalMenu.SE = Assets[sePath1] as AudioClip;
            }

            voice = Assets[voicePath] as AudioClip;


            // Stops any running voice and sound before playing the secretary line on the "VOICE"
            // channel.
            SingletonMonoBehaviour<SoundManager>.Instance.StopVoice();
            SingletonMonoBehaviour<SoundManager>.Instance.StopSound(null);
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(voice,"VOICE");

            if (!Tutorial.Tutorial.isCompelte((uint) Playerconf.tutorial, Tutorial.Tutorial.TUTORIAL_BATTLE)) {
                tutorial.foxNavi = Assets[QuestTopSelectTutorialPath] as GameObject;
            }
        }

        void SetPartyLevel(){
            // Rebuilt from scratch on every call. Parties with status 0 get no entry, so a lookup
            // for such a party in StartQuest finds no key.
            partyLevel = new Dictionary<int, float>();
            for(int partyNo = 0 ; partyNo < data["party"].Count ; partyNo++){

                if(int.Parse(data["party"][partyNo]["status"].ToString()) == 0){
                    continue;
                }
                int totalLevel = 0;
                int memnum = 0;
                // Averages the levels of occupied slots 1 to 6. Levels 10, 20 and 30 in three
                // slots give 60 / 3 = 20.0. An empty party keeps 0.
                for(int swordNo = 1 ; swordNo <= 6 ; swordNo++){
                    if(data["party"][partyNo]["slot"][swordNo.ToString()]["serial_id"] != null){
                        string serial_id = data["party"][partyNo]["slot"][swordNo.ToString()]["serial_id"].ToString();
                        totalLevel += int.Parse(data["sword"][serial_id]["level"].ToString());
                        memnum++;
                    }
                }
                float averageLevel = 0;
                if(totalLevel > 0 && memnum > 0)
                {
                    averageLevel = (float)totalLevel / memnum;
                }

                // Indexed by position in data["party"], but stored under a one-based key to match
                // the party numbers used elsewhere.
                partyLevel.Add(partyNo + 1 , averageLevel);
            }
        }

        public void StartQuest(int PartyId){
            // Converts the one-based party id to the index used by the sortie button arrays.
            selectPartyNo = PartyId - 1;

            // Hides the tutorial overlay once the sortie begins.
            if(checkTutorial.isTutorial){
                checkTutorial.instance.SetActive(false);
            }

            //最終確認ボタンの固定
            QuestStartBtn[selectPartyNo].interactable = false;
            QuestStartBtn[selectPartyNo].GetComponent<TabEvent>().interactable = false;
            TroopsContensCloseBtn[selectPartyNo].interactable = false;

            int LimitLevel = 0;

            // The limit comes from the event field master in either event mode, otherwise from the
            // normal field master.
            if(AreaSingleContent.activeSelf){
                LimitLevel = EventFieldMasterTable.getData(SelectEventId,SelectEventAreaId).Limit_level;
            }else if(EventAreaContent.activeSelf){
                LimitLevel = EventFieldMasterTable.getData(SelectEventId,SelectEventAreaId).Limit_level;
            }else{
                LimitLevel = FieldMasterTable.getData(SelectedEraId,SelectedAreaId).Limit_level;
            }

            SelectedPartyId = PartyId;

            // A positive limit that the party's average exceeds opens the warning modal. For
            // example, limit 20 and average 23.5 give 3.5 > 0, so the modal opens; an average of
            // 20.0 or a limit of 0 goes straight to the sortie.
            if(0 < LimitLevel && partyLevel[SelectedPartyId] - LimitLevel  > 0){
                LimitlevelModalOpen();
            }else{
                CallQuest();
            }
        }

        public void CallQuest(){

            // Replaces the back-key handler with an empty one so the back key does nothing while
            // the sortie runs.
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(delegate(){
                /* dummy nothing !!! */
            });

            StartCoroutine(Quest());
        }

        //出陣処理部分。カットインが入るためここに書く
        public IEnumerator Quest(){
            // Clears the previous members so the sortie coroutines can add this party's swords
            // without duplicate keys.
            this.SallyData.FirstShortCut = false;
            limitLevelModal.SetActive(false);
            Playerconf.MemberInfo.Clear();

            // Waits until the current sound effect finishes before starting the cut-in.
            while(SingletonMonoBehaviour<SoundManager>.Instance.isPlayingSE){
                yield return null;
            }
            QuestStartAnimationObj.SetActive(true);
            QuestStartAnimationObj.GetComponent<AllSoldierScriptManager>().AnimStart();


            // Either event content being active means an event sortie; otherwise the normal sortie
            // request is sent.
            if(AreaSingleContent.activeSelf || EventAreaContent.activeSelf){
                StartCoroutine(SendEventSally());
            }else{
                StartCoroutine(SendQuestInfo());
            }
        }

        /// <summary>
        /// 出陣演出が終わってから遷移する
        /// </summary>
        public void CallSendQuestInfo(){
            // Starts the normal sortie request directly, without the cut-in or member reset that
            // Quest performs.
            StartCoroutine(SendQuestInfo());
        }

        /// <summary>
        /// 推奨レベルを満たしてない時、出陣するボタンを押した時に出る
        /// </summary>
        public void LimitlevelModalOpen(){
            // Shows the level warning and points the back key at closing it, with the click sound
            // registered as well.
            limitLevelModal.SetActive(true);

            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();

            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(
                LimitlevelModalClose
            );

            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(PlaySE);

        }

        public void LimitlevelModalClose(){
            // Hides the warning and unlocks the buttons that StartQuest locked for the same party.
            limitLevelModal.SetActive(false);

            //最終確認ボタンの固定を解除
            QuestStartBtn[selectPartyNo].interactable = true;
            QuestStartBtn[selectPartyNo].GetComponent<TabEvent>().interactable = true;
            TroopsContensCloseBtn[selectPartyNo].interactable = true;

            // Restores the troop panel's back-key behaviour: return and cancel sound.
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();

            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(PushReturnBtn);

            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(PlayCancelSE);
        }

        public IEnumerator SendQuestInfo(){
            // Waits three seconds for the cut-in animation before sending the request.
            yield return new WaitForSeconds(3f);

            int status = -1;

            using(ToukenAppServerRequest req = new ToukenAppServerRequest(this)){
                Dictionary <string, string> param = new Dictionary<string, string>();
                // The request carries the one-based party number and the chosen era and field.
                param.Add("party_no",   SelectedPartyId.ToString());
                param.Add("field_id",   SelectedAreaId.ToString());
                param.Add("episode_id", SelectedEraId.ToString());

                // Copies the party's slot data and each occupied sword's JSON, keyed by serial id,
                // into PlayerData for the map scene.
                Playerconf.PartyInfo = this.data["party"][SelectedPartyId.ToString()]["slot"];

                for(int i = 1;i <= 6;i++){
                    if(Playerconf.PartyInfo[i.ToString()]["serial_id"] != null){
                        string serial_id = Playerconf.PartyInfo[i.ToString()]["serial_id"].ToString();
                        Playerconf.MemberInfo.Add(serial_id,this.data["sword"][serial_id]);
                    }
                }

                int cnt = 0;
                StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(true));
                // Posts the sortie; a failed request or non-zero status leaves the screen where it
                // is.
                yield return StartCoroutine(req.api("/sally/sally", param, false));

                JsonData data = req.getReceiveJsonData();
                Exception ex = req.getExceptionData();

                if(ex == null && data != null){
                    status = (int)data["status"];

                    if(status == 0){

                        // Maps the whole response into a Sally object and overrides its episode
                        // and field with the local selection.
                        Sally sally = JsonMapper.ToObject<Sally>( data.ToJson() );
                        this.SallyData.sally = sally;

                        this.SallyData.sally.episode_id = SelectedEraId;
                        this.SallyData.sally.field_id = SelectedAreaId;

                        Playerconf.episode_id   = SelectedEraId;
                        Playerconf.field_id     = SelectedAreaId;
                        Playerconf.layer_num    = sally.layer_num;
                        Playerconf.event_id     = SelectEventId;
                        Playerconf.event_field_id = SelectEventAreaId;
                        // A normal sortie clears any event sortie data left from before.
                        Playerconf.event_sally_data = null;

                        Playerconf.sally_data = data["info"];

                        // Saves this selection so the next visit restores the same era, field and
                        // party.
                        this.SallyData.Prev_SelectedAreaId     = SelectedAreaId;
                        this.SallyData.Prev_SelectedEraId      = SelectedEraId;
                        this.SallyData.Prev_SelectedPartyId    = SelectedPartyId;

                        SceneChange();
                    }
                }
            }

        }

        public IEnumerator SendEventSally(){
            // Same three-second wait for the cut-in as the normal sortie.
            yield return new WaitForSeconds(3f);

            int status = -1;

            using(ToukenAppServerRequest req = new ToukenAppServerRequest(this)){
                Dictionary <string, string> param = new Dictionary<string, string>();
                param.Add("event_id", SelectEventId.ToString());
				param.Add("event_field_id",   SelectEventAreaId.ToString());
                param.Add("party_no",   SelectedPartyId.ToString());
                // The event sortie is sent with item_id fixed to "0".
                param.Add("item_id", "0");

                Playerconf.PartyInfo = this.data["party"][SelectedPartyId.ToString()]["slot"];

                for(int i = 1;i <= 6;i++){
                    if(Playerconf.PartyInfo[i.ToString()]["serial_id"] != null){
                        string serial_id = Playerconf.PartyInfo[i.ToString()]["serial_id"].ToString();
                        Playerconf.MemberInfo.Add(serial_id,this.data["sword"][serial_id]);
                    }
                }

                int cnt = 0;
                StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(true));
                yield return StartCoroutine(req.api("/sally/eventsally", param, false));

                JsonData data = req.getReceiveJsonData();
                Exception ex = req.getExceptionData();

                if(ex == null && data != null){
                    status = (int)data["status"];

                    if(status == 0){
                        Sally sally = JsonMapper.ToObject<Sally>( data.ToJson() );
                        // The event result goes to event_sally, with its episode and field set to
                        // the event and event field ids.
                        this.SallyData.event_sally = sally;
                        this.SallyData.event_sally.episode_id = SelectEventId;
                        this.SallyData.event_sally.field_id   = SelectEventAreaId;

                        Playerconf.event_id     = SelectEventId;
                        Playerconf.event_field_id = SelectEventAreaId;

                        // Saves the event selection and party for the next visit, then stores the
                        // event info and changes scene.
                        this.SallyData.Prev_SelectedEventId      = SelectEventId;
                        this.SallyData.Prev_SelectedEventAreaId  = SelectEventAreaId;
                        this.SallyData.Prev_SelectedPartyId      = SelectedPartyId;
                        Playerconf.event_sally_data = data["info"];
                        SceneChange();
                    }
                }
            }

        }

        //---------------------------------------------------------------------
        //Thumnail初期化
        //---------------------------------------------------------------------
        //刀剣情報全部の配置
        private bool SetSwordInfo(int PartyNo, int SwordNo, GameObject Thumnail){
            // Returns true only when the slot holds a sword (sword_id non-zero); SetPartyInfo
            // hides entries that return false.
            bool isActive = false;
            int SwordId = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "sword_id", data);
            int SwordHp = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "hp", data);
            int SwordHpMax = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "hp_max", data);
            int SwordLevel = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "level", data);
            int SwordRarity = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "rarity", data);
            GameObject gaugeContent = Thumnail.transform.FindChild("MeterContens").gameObject;
            GameObject gaugeHp = gaugeContent.transform.FindChild("Hp").gameObject;
            GameObject backHp = gaugeHp.transform.FindChild("MeterBg").gameObject;
            GameObject meterHp = backHp.transform.FindChild("Meter").gameObject;
            Image meterHpImg = meterHp.GetComponent<Image>();
            // HP gauge fill is hp / hp_max, for example 15 / 30 = 0.5. The sprite switches to a
            // damage-state gauge when DamageCheck returns 0 or more.
            float hpGaugeRatio= (float)SwordHp/(float)SwordHpMax;
            meterHpImg.fillAmount = hpGaugeRatio;
            Text hpNum = gaugeHp.transform.FindChild("Num").gameObject.GetComponent<Text>();
            hpNum.text = SwordHp + "/" + SwordHpMax;
            meterHpImg.sprite = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite.mHpGauge[0];
            int damageState = ViewHelper.SwordData.DamageCheck(SwordHp, SwordHpMax);
            if (damageState > -1){
                meterHpImg.sprite = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite.GetDamageStateHpGaugeImage(damageState);
            }

				GameObject gaugeExp = gaugeContent.transform.FindChild("Exp").gameObject;
				GameObject backExp = gaugeExp.transform.FindChild("MeterBg").gameObject;
				GameObject meterExp = backExp.transform.FindChild("Meter").gameObject;
				Image meterExpImg = meterExp.GetComponent<Image>();
				// The experience gauge is only filled for levels 1 to 98. With table totals of
				// 1000 at the current level and 1200 at the next, and exp 1100, the fill is (1100
				// - 1000) / (1200 - 1000) = 0.5.
				if(SwordLevel + 1 < 100 && SwordLevel != 0){
					int grouType = SwordMasterTable.getData(SwordId).Grow_type;
					int nowExp = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "exp", data) - SwordLevelMasterTable.getData(SwordLevel,grouType).Sword_exp;
					int nextExp = SwordLevelMasterTable.getData(SwordLevel + 1,grouType).Sword_exp - SwordLevelMasterTable.getData(SwordLevel,grouType).Sword_exp;
					float expGaugeRatio = (float)nowExp / (float)nextExp;
					meterExpImg.fillAmount = expGaugeRatio;
				}


				GameObject levelContent = Thumnail.transform.FindChild("LvContens").gameObject;

				Text Lvnum = levelContent.transform.FindChild("Num").gameObject.GetComponent<Text>();
				Lvnum.text = SwordLevel.ToString();


            GameObject rareContent = Thumnail.transform.FindChild("RareContens").gameObject;
            // Lights the star objects "1" to "5" up to the sword's rarity; rarity 3 shows stars 1
            // to 3.
            for(int i = 1; i <= MAX_SWORD_RARELITY; i++){
                GameObject rarity = rareContent.transform.FindChild(i.ToString()).gameObject;
                if(i <= SwordRarity){
                    rarity.SetActive(true);
                }else{
                    rarity.SetActive(false);
                }
            }

            // Name and type labels are filled only for an occupied slot.
            if(SwordId != 0){
                GameObject nameText = Thumnail.transform.FindChild("NameText").gameObject;
                nameText.GetComponent<Text>().text = SwordMasterTable.getData(SwordId).Name;
                GameObject AttrText = Thumnail.transform.FindChild("AttrText").gameObject;
                AttrText.GetComponent<Text>().text = SwordType.changeTypeIdToTypeName(SwordMasterTable.getData(SwordId).Type);
                isActive = true;
            }
            return isActive;
        }

        /// <summary>
        /// パーティー情報を初期化
        /// </summary>
        public void SetPartyInfo(Dictionary<string, UnityEngine.Object> Assets) {
            int pNo = 1;
            int sNo = 1;

            // Object names end in "<party>_<slot>": the third-last character is the party number
            // and the last one the slot. For a name ending in "2_5", party 2 and slot 5 are used.
            foreach(GameObject InfoContents in PartyObjs){

                int.TryParse(InfoContents.name.Substring(InfoContents.name.Length - 3,1),out pNo);
                int.TryParse(InfoContents.name.Substring(InfoContents.name.Length - 1),out sNo);

                GameObject ThumStatus = InfoContents.transform.FindChild("ThumStatus").gameObject;
                bool isActive = SetSwordInfo(pNo,sNo,ThumStatus);


                GameObject ThumPos = InfoContents.transform.FindChild("ThumPos").gameObject;
                GameObject Thumnail = ThumPos.transform.FindChild("ThumContent(Clone)").gameObject;
                // The thumbnail instance comes from InitSwordThumnail; both methods must see the
                // same PartyObjs.
                if(Thumnail != null){
                    SetSwordThumnail(pNo,sNo,Thumnail);
                    SetSwordIcon(pNo,sNo,Thumnail,Assets);
                }

                // Slots without a sword are hidden.
                if(!isActive){
                    InfoContents.SetActive(false);
                }
            }

            // Objects named with "QuestStartBtn" are sortie buttons enabled by IsPartySally. Other
            // attention objects are text labels showing the party's blocking reason, or nothing
            // when the bad status is 0. The last character of the name gives the party number.
            foreach(GameObject AttentionObj in QuestAttentionObjs){
                int jsonPartyNo = 1;
                int.TryParse(AttentionObj.name.Substring (AttentionObj.name.Length - 1),out jsonPartyNo);
                if(AttentionObj.name.Contains("QuestStartBtn") == true){
                    string PackageName = System.IO.Directory.GetCurrentDirectory();

                    string BundleName_a = PackageName + "/Assets/Touken/Textures/Bottons/CommonBtnSprite01/PinkRadiusBtn.png";
                    string BundleName_b = PackageName + "/Assets/Touken/Textures/Bottons/CommonBtnSprite01/GrayRadiusThickBtn.png";

                    //出陣ボタンの状態制御
                    //部隊が出陣可能な状態かどうか
                    if(PartyHelper.IsPartySally (jsonPartyNo, data)){
                        AttentionObj.GetComponent<Toggle>().interactable = true;
                        AttentionObj.GetComponent<TabEvent>().interactable = true;
                    }else{
                        AttentionObj.GetComponent<Toggle>().interactable = false;
                        AttentionObj.GetComponent<TabEvent>().interactable = false;
                    }
                }else if(PartyHelper.getPartyBadStatus(jsonPartyNo, data) != 0){
                    AttentionObj.GetComponent<Text> ().text = setPartStatusText(PartyHelper.getPartyBadStatus(jsonPartyNo, data));
                }else{
                    AttentionObj.GetComponent<Text> ().text = string.Empty;
                }
            }
        }

        void SetSwordThumnail(int PartyNo, int SwordNo, GameObject ThumContent){

            GameObject TypeBg = ThumContent.transform.FindChild ("TypeBg").gameObject;
            string PackageName = System.IO.Directory.GetCurrentDirectory();

				// Rarity 1 to 5 selects mCharaBack[0] to [4]; rarity 0 (empty slot) leaves the
				// background unchanged.
				int rarelity = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "rarity", data);

				rarelity--;
				if(rarelity >= 0){
					ThumContent.GetComponent<Image>().sprite = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite.mCharaBack[rarelity];
				}

			// Symbol 1 or more shows the cherry-blossom background; symbol 2 also shows the
			// special icon.
			ThumContent.transform.FindChild("SakuraBg").gameObject.SetActive((PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "symbol", data) >= 1));
			ThumContent.transform.FindChild("SpecialIcon").gameObject.SetActive(PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "symbol", data) == 2);


			SetSwordThumnailRarelity(PartyNo, SwordNo, TypeBg);

			GameObject TextImage = TypeBg.transform.FindChild ("TextImage").gameObject;

			SetSwordTypeThumnail(PartyNo, SwordNo, TextImage);



			GameObject StatusIcon = ThumContent.transform.FindChild ("StatusIcon").gameObject;

			SetSwordInjuryThumnail(PartyNo, SwordNo, StatusIcon);

			bool isBattle = false;
            // Sword status 2 turns on the grey-out overlay, if the thumbnail has one.
            int swordOrigin = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "status", data);

            if(swordOrigin == 2){
                isBattle = true;
            }

            Transform GrayOutObj = ThumContent.transform.FindChild("GrayOut");
            if(GrayOutObj != null){
    			GrayOutObj.gameObject.SetActive(isBattle);
            }

            // Fatigue markers are shown only for an occupied slot. A recovery value of 20 or less
            // shows them, using the [0] sprites above 8 and the [1] sprites at 8 or less: 15 shows
            // sprite 0, 5 shows sprite 1, and 30 hides both.
            if(data["party"][PartyNo.ToString()]["slot"][SwordNo.ToString()]["serial_id"] != null){
                int FatigueVal = SwordData.GetFatigueRecover(PartyHelper.getSwordJson(PartyNo, SwordNo, data));
                GameObject FatigueBg = ThumContent.transform.FindChild("FatigueIconBg").gameObject;
                GameObject FatigueIcon = ThumContent.transform.FindChild("Fatigue").gameObject.transform.FindChild("FatigueIcon").gameObject;

                FatigueBg.SetActive(FatigueVal <= 20);
                if(FatigueVal > 8){
                    FatigueBg.GetComponent<Image>().sprite = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite.mFatigue[0];
                }
                if(FatigueVal <= 8){
                    FatigueBg.GetComponent<Image>().sprite = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite.mFatigue[1];
                }

                ThumContent.transform.FindChild("Fatigue").gameObject.SetActive(FatigueVal <= 20);

                if(FatigueVal > 8){
                    FatigueIcon.GetComponent<Image>().sprite = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite.mFatigueIcon[0];
                }
                if(FatigueVal <= 8){
                    FatigueIcon.GetComponent<Image>().sprite = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite.mFatigueIcon[1];
                }
            }

            // The cherry-blossom animation depends on raw fatigue and is set last.
            SetSakuraAnime(PartyNo, SwordNo, ThumContent);
        }

        void SetSwordIcon(int PartyNo, int SwordNo, GameObject ThumContent, Dictionary<string, UnityEngine.Object> Assets){

			GameObject CharaFace = ThumContent.transform.FindChild ("CharaFace").gameObject;
			int SwordId = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "sword_id", data);

				if(SwordId != 0){
					// The icon prefab path uses the sword id padded to six digits, for example 12
					// becomes "000012"; the bundle must have been loaded by GetBgContent.
					GameObject Icon = Instantiate(Assets["Touken/Prefabs/Characters/Icons/" + SwordId.ToString("d6")+ ".prefab"] as GameObject);
					int Injury = PartyHelper.getInjury(PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "hp", data), PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "hp_max", data));
					// Injury above 1 shows the injured face, except when CheckExamVersion is true,
					// which keeps the normal face.
					if(Injury > 1){
						CharaFace.GetComponent<Image>().sprite = Icon.GetComponent<SwordInfoAssetBundle> ().mInjury;
						if(SwordInfoSprite.CheckExamVersion()){
							CharaFace.GetComponent<Image>().sprite = Icon.GetComponent<SwordInfoAssetBundle> ().mNormal;
						}
					}else{
						CharaFace.GetComponent<Image>().sprite = Icon.GetComponent<SwordInfoAssetBundle> ().mNormal;
					}

					// The instance is only used to read its sprites and is destroyed at once.
					DestroyImmediate(Icon);
				}
        }

        //部隊ごとの兵力合計を取得
        void GetPartyTotalSoldier(JsonData EquipData){
            // Adds the Soldier value of up to three equipment pieces per sword, plus the horse's
            // "soldier" value from the equipment data, for parties 1 to 4 and slots 1 to 6.
            for(int i = 1; i <= 4; i++){
                int Solder = 0;

                for(int j = 1; j <= 6; j++){
                    int equipSolder = 0;

                    for(int k = 1; k <= 3; k++){
                        equipSolder = 0;

                        int equipId = PartyHelper.getSwordInfoInt(i, j, "equip_serial_id" + k.ToString(), data);
                        if(equipId != 0){
                            equipSolder = EquipMasterTable.getData(int.Parse(EquipData[equipId.ToString()]["equip_id"].ToString())).Soldier;
                            Solder = Solder + equipSolder;
                        }
                    }

                    int horseSerialId = PartyHelper.getSwordInfoInt(i, j, "horse_serial_id", data);
                    if(horseSerialId != 0){
                        int.TryParse(EquipData[horseSerialId.ToString()]["soldier"].ToString(),out equipSolder);
                        Solder = Solder + equipSolder;
                    }

                    // Writes the running total into Party<i>SolderCount by reflection after each
                    // slot, so once slot 6 is done the field holds the party total.
                    GetType().GetField("Party" + i.ToString() + "SolderCount").SetValue(this,Solder);
                }
            }
        }

        void SetSwordThumnailRarelity(int PartyNo, int SwordNo, GameObject TypeBg){
            // Keeps TextImage and the child named rare<rarity> visible and hides the other rarity
            // backgrounds.
            foreach(Transform TypeRareBg in TypeBg.transform){
                if(TypeRareBg.name == "TextImage" || TypeRareBg.name == "rare" + PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "rarity", data).ToString()){
                    TypeRareBg.gameObject.SetActive(true);
                }else{
                    TypeRareBg.gameObject.SetActive(false);
                }
            }
        }

        string setPartStatusText(int reason){
            string ret = string.Empty;
            // Reason 5: the party leader is heavily wounded. Reason 3: a sword is under repair.
            // Reason 1: the party is on expedition. Reason 4: a sword is in training. Any other
            // reason gives an empty string.
            switch (reason){
            case 5:
                ret = "部隊長が重傷のため出陣できません。";
                break;
            case 3:
                ret = "手入中の刀剣男士がいるため出陣できません。";
                break;
            case 1:
                ret = "部隊が遠征中のため出陣できません。";
                break;
            case 4:
                ret = "修行中の刀剣男士がいるため出陣できません。";
                break;
            }

            return ret;
        }

        void SetSwordTypeThumnail(int PartyNo, int SwordNo, GameObject TextImage){
            int SwordId = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "sword_id", data);
            // Shows only the type icon whose name equals the sword's master Type id; an empty slot
            // hides every type icon.
            foreach(Transform typeIcon in TextImage.transform){
                if(SwordId != 0){
                    if(typeIcon.name == SwordMasterTable.getData(SwordId).Type.ToString()){
                        typeIcon.gameObject.SetActive(true);
                    }else{
                        typeIcon.gameObject.SetActive(false);
                    }
                }else{
                    typeIcon.gameObject.SetActive(false);
                }
            }
        }


        /// <summary>
        /// 拠点に移動
        /// </summary>
        public void BackToHome(){
            // Plays the cancel sound and turns off the "QuestSelect" UI view.
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(swr_se_002);
            SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("QuestSelect", false);
        }





        /// <summary>
        /// 部隊のパラメータを初期化
        /// </summary>
        private void SetPartyParameter(GameObject PartyParamObj , int PartyNo, string ParamName, JsonData EquipData){
            GameObject PartyParamContent = PartyParamObj.transform.FindChild(ParamName + "Contens").gameObject;
            GameObject PartyParamNum = PartyParamContent.transform.FindChild("Num").gameObject;
            GameObject PartyParamMeterBck = PartyParamContent.transform.FindChild("MeterBg").gameObject;
            GameObject PartyParamMeter = PartyParamMeterBck.transform.FindChild("Meter").gameObject;
            int Param = 0;

            // Every parameter except Soldier starts from the PartyHelper.GetTotal<Param> method
            // found by reflection. Bonuses are then added from every equipped item and horse whose
            // master entry has a property with the same name.
            if(ParamName != "Soldier"){

                System.Reflection.MethodInfo info = typeof(PartyHelper).GetMethod("GetTotal" + ParamName);
                Param = (int)info.Invoke(null,new object[]{PartyNo, data});

                for(int SwordNo = 1; SwordNo <= 6; SwordNo++){

                    for(int EquipNo = 1; EquipNo <= 3; EquipNo++){

                        int EquipId = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "equip_serial_id" + EquipNo, data);

                        if(EquipId != 0){

                            int EquipMasterId = 0;
                            int.TryParse(EquipData[EquipId.ToString()]["equip_id"].ToString(),out EquipMasterId);

                            // Equipment master entries without a property named after the
                            // parameter add nothing; a zero value is also skipped.
                            if(EquipMasterTable.getData(EquipMasterId).GetType().GetProperty(ParamName) != null){

                                int buff = (int)EquipMasterTable.getData(EquipMasterId).GetType().GetProperty(ParamName).GetValue(EquipMasterTable.getData(EquipMasterId),null);

                                if(buff != 0){
                                    Param = Param + buff;
                                }
                            }
                        }
                    }

                    int HorseId = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "horse_serial_id", data);

                    if(HorseId != 0){
                        int EquipMasterId = 0;

                        int.TryParse(EquipData[HorseId.ToString()]["equip_id"].ToString(),out EquipMasterId);
                        if(EquipMasterTable.getData(EquipMasterId).GetType().GetProperty(ParamName) != null){
                            int buff = (int)EquipMasterTable.getData(EquipMasterId).GetType().GetProperty(ParamName).GetValue(EquipMasterTable.getData(EquipMasterId),null);
                            if(buff != 0){
                                Param = Param + buff;
                            }
                        }
                    }
                }
            }else{
                // Soldier uses the total that GetPartyTotalSoldier has already stored, so that
                // method must run before setPartyParam.
                Param = (int)GetType().GetField ("Party" + PartyNo.ToString () + "SolderCount").GetValue (this);
            }
            PartyParamNum.GetComponentInChildren<Text>().text = Param.ToString();
            // Gauges are scaled to 999, for example Atk 333 fills 0.333, except Range, which is
            // scaled to 99.
            if(ParamName != "Range"){
                PartyParamMeter.GetComponentInChildren<Image>().fillAmount = Param/999f;
            }else{
                PartyParamMeter.GetComponentInChildren<Image>().fillAmount = Param/99f;
            }
        }

        void setPartyParam(JsonData EquipData){
            // The last character of each parameter object's name is its party number; the nine
            // named parameters are filled for that party.
            foreach(GameObject PartyParamObj in PartyParamObjs){
                string ObjName = PartyParamObj.name.ToString();
                int pNo = 1;
                int.TryParse(ObjName.Substring(ObjName.Length-1),out pNo);

                SetPartyParameter(PartyParamObj,pNo,"Hp",EquipData);
                SetPartyParameter(PartyParamObj,pNo,"Atk",EquipData);
                SetPartyParameter(PartyParamObj,pNo,"Mobile",EquipData);
                SetPartyParameter(PartyParamObj,pNo,"Back",EquipData);
                SetPartyParameter(PartyParamObj,pNo,"Range",EquipData);
                SetPartyParameter(PartyParamObj,pNo,"Scout",EquipData);
                SetPartyParameter(PartyParamObj,pNo,"Loyalties",EquipData);
                SetPartyParameter(PartyParamObj,pNo,"Hide",EquipData);
                SetPartyParameter(PartyParamObj,pNo,"Soldier",EquipData);
            }
        }

        void ShowMenu(bool value){
            // Sets the Animator's OnMenu flag to true.
            GetComponent<Animator>().SetBool("OnMenu",true);
        }

        void CloseMenu(bool value){
            // Sets the Animator's OnMenu flag to false.
            GetComponent<Animator>().SetBool("OnMenu",false);
        }

        private GameObject InstantiatePrefabToCanvas(GameObject prefab)
        {
            // Instantiates the prefab and reparents it under ScreenCanvas, restoring the prefab's
            // local scale and anchored position after the move.
            GameObject obj = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
            var scale = obj.transform.localScale;
            var pos = obj.GetComponent<RectTransform>().anchoredPosition;
            obj.transform.SetParent(ScreenCanvas.transform, false);
            obj.transform.localScale = scale;
            obj.GetComponent<RectTransform>().anchoredPosition = pos;

            return obj;
        }

        //------------------------------------------------------------------
        //SceneChange Script
        //------------------------------------------------------------------
        public void SceneChange(){
            // Turns off the "QuestMap" UI view through the scene manager; both sortie coroutines
            // call this on success.
            SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("QuestMap", false);
        }


        //-------------------------------------------------------------------
        //部隊情報の初期化
        //-------------------------------------------------------------------

        void SetSwordInjuryThumnail(int PartyNo, int SwordNo, GameObject StatusIcon){
            // DamageVal starts as the injury level from hp and hp_max. A party bad status replaces
            // it: 1 (expedition) becomes icon 6, 3 (repair) icon 5, and 4 (training) icon 7.
            int DamageVal = PartyHelper.getInjury(PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "hp", data), PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "hp_max", data));
            int orgSwordStatus = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "status", data);
            int dispDamageVal = DamageVal;

            int badStatus = PartyHelper.getPartyBadStatus(PartyNo, data);
            if(badStatus == 1){
                DamageVal = 6;
            }else if(badStatus == 3){
                DamageVal = 5;
            }else if(badStatus == 4){
                DamageVal = 7;
            }
            StatusIcon.GetComponent<Image> ().enabled = true;
            // For a sword whose status is non-zero the replaced value picks mDamage[value - 1],
            // and 0 hides the icon. For status 0 the plain injury level is used instead.
            if(orgSwordStatus != 0){
                if (DamageVal == 0){
                    StatusIcon.GetComponent<Image> ().enabled = false;
                }else if (DamageVal != 0){
                    StatusIcon.GetComponent<Image> ().sprite = swordInfo.swordInfoSprite.mDamage[DamageVal - 1];
                }
            }else{
                if(dispDamageVal == 0){
                    StatusIcon.GetComponent<Image> ().enabled = false;
                }else if(DamageVal != 0){
                    StatusIcon.GetComponent<Image> ().sprite = swordInfo.swordInfoSprite.mDamage[dispDamageVal - 1];
                }
            }
        }

        public void InitFieldBg(int Episode_id,Dictionary<string, UnityEngine.Object> Assets){
            foreach(GameObject EraObj in EraThumListObjs){
                // Adds each era's background prefab under its check button, clears the toggle, and
                // shows only eras up to the player's episode.
                GameObject EraBg = Instantiate(Assets["Touken/Prefabs/FieldIcons/BgEra0" + EraObj.name + ".prefab"] as GameObject);
                EraBg.transform.SetParent(EraObj.transform.FindChild("ChekBtn").gameObject.transform,false);

                EraObj.transform.FindChild("ChekBtn").GetComponent<Toggle>().isOn = false;

                if(int.Parse(EraObj.name) <= Episode_id){
                    EraObj.SetActive(true);
                }else{
                    EraObj.SetActive(false);
                }
            }
        }

        public void InitDropItemBg(Dictionary<string, UnityEngine.Object> Assets){
            // Creates drop-item content under ThumBg1 to ThumBg9, giving the nine slots that
            // setAreaDetail fills.
            for(int ItemBgIdx = 1; ItemBgIdx <= 9; ItemBgIdx++){
                GameObject ItemThumBase = DropItemThumObj.transform.FindChild("ThumBg" + ItemBgIdx.ToString()).gameObject;
                GameObject ItemBgCon = Instantiate(Assets["Touken/Prefabs/Effects/QuestTop/ItemBgContent.prefab"] as GameObject);
                ItemBgCon.transform.SetParent(ItemThumBase.transform,false);
            }
        }

        void SetSakuraAnime(int PartyNo, int SwordNo, GameObject ThumContent){

            GameObject sakuraAnim = ThumContent.transform.FindChild("SakuraAnimContent").gameObject;

            // The cherry-blossom animation plays when the sword's fatigue is above 49, for example
            // 50 shows it and 49 hides it; empty slots leave it as it is.
            if(data["party"][PartyNo.ToString()]["slot"][SwordNo.ToString()]["serial_id"] != null){
                int serial_id = int.Parse(data["party"][PartyNo.ToString()]["slot"][SwordNo.ToString()]["serial_id"].ToString());
                int fatigue   = int.Parse(data["sword"][serial_id.ToString()]["fatigue"].ToString());

                if(sakuraAnim != null){
                    sakuraAnim.SetActive(fatigue > 49);
                }
            }
        }

        public void CallSetTabStatusByScroll(){
            // Plays the page sound and updates the tabs to match the scroller's current node.
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(pager);
            PartyHelper.SetTabStatusByScroll(ScrollScript.NodeCount, PartySelectTabContent);
        }

        public void InitSwordThumnail(Dictionary<string, UnityEngine.Object> Assets){
            // Adds a thumbnail instance under each party slot's ThumPos, which SetPartyInfo finds
            // by its "(Clone)" name.
            foreach(GameObject PartyObj in PartyObjs){
                GameObject ThumPos = PartyObj.transform.FindChild("ThumPos").gameObject;
                GameObject ThumCon = Instantiate(Assets["Touken/Prefabs/Effects/UI/Thumnail/ThumContent.prefab"] as GameObject);
                ThumCon.transform.SetParent(ThumPos.transform,false);
            }
        }

        private List<int> getAllSwordId(){
            List<int> list = new List<int>();
            // Collects each distinct sword_id in parties 1 to 4, slots 1 to 6, so each sword icon
            // bundle is requested once.
            for(int pNo = 1; pNo <= 4; pNo++){
                for(int sNo = 1; sNo <= 6; sNo++){
                    if(data["party"][pNo.ToString()]["slot"][sNo.ToString()]["sword_id"] != null && !(list.Contains(int.Parse(data["party"][pNo.ToString()]["slot"][sNo.ToString()]["sword_id"].ToString())))){
                        list.Add(int.Parse(data["party"][pNo.ToString()]["slot"][sNo.ToString()]["sword_id"].ToString()));
                    }
                }
            }
            return list;
        }

        IEnumerator GetBgContent(int Episode_id, int Field_id, bool first = false, bool is_hide_troops = false){


            // Episode ids above 7 are clamped to 7, so at most seven era icon bundles are
            // requested.
            if(7 <= Episode_id){
                Episode_id = 7;
            }

            List<string> BundleList = new List<string>();

            for(int eraIdx = 1; eraIdx <= Episode_id; eraIdx++){
                // Bundle names follow the pattern episode0<n>-fieldicons.
                BundleList.Add("episode0" + eraIdx.ToString() + "-fieldicons");
            }

            BundleList.Add("eraicons");
            BundleList.Add("questitem");
            BundleList.Add("swordthumnail-base");

            List<int> swordList = getAllSwordId();

            foreach(int swordId in swordList){
                BundleList.Add("sword-icon-" + swordId.ToString("d6"));
            }

            Dictionary <string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Load(BundleList, Assets));

            int maxArea = FieldMasterTable.getMaxAreaid().Area_id;
            int maxField = FieldMasterTable.getMaxAreaid().Field_id;

            foreach(GameObject QuestThumObj in QuestThumObjs){
                for (int eraIdx = 1; eraIdx <= Episode_id; eraIdx++){

                    // In the master's last era, fields beyond its last field id have no background
                    // prefab, so the loop stops there.
                    if(eraIdx == maxArea && int.Parse(QuestThumObj.name) > maxField){break;}

                    // Inserts the background as the first child so it draws behind the thumbnail's
                    // other children.
                    GameObject Bg = Instantiate (Assets["Touken/Prefabs/FieldIcons/BgArea" + eraIdx.ToString() + "_" + QuestThumObj.name + ".prefab"] as GameObject);
                    Bg.transform.SetParent (QuestThumObj.transform, false);
                    Bg.transform.SetSiblingIndex (0);

                    if(eraIdx >= 8){
                        continue;
                    }

                    // For unlocked fields, only the backgrounds of the selected era start visible;
                    // setAreaToggle later decides the final state.
                    if(eraIdx < Episode_id || (eraIdx == Episode_id && int.Parse(QuestThumObj.name) <= Field_id)){

                        if(eraIdx == SelectedEraId){
                            Bg.SetActive (true);
                        }else{
                            Bg.SetActive (false);
                        }

                    }
                }
            }

            // Sets up era backgrounds, drop-item slots and thumbnails, then the toggles and party
            // info that depend on them.
            InitFieldBg (Episode_id, Assets);
            InitDropItemBg (Assets);
            InitSwordThumnail (Assets);
            
            setEraToggle();
            setAreaToggle ();
            SetPartyInfo(Assets);
        }

        IEnumerator GetEventSingleContent(int Event_id, int Field_id, bool first = false){
            // Event id 0 means no event: the banner and single event area are hidden and nothing
            // is loaded.
            if(Event_id == 0){
                EventBannerContent.SetActive (false);
                AreaSingleContent.SetActive (false);
                yield break;
            }else{
                List<string> BundleList = new List<string>();
                // The event's quest type, padded by toPadLeft, names both the bundle and the
                // prefab folder.
                string strNumber = AssetPathUtil.toPadLeft(EventMasterTable.GetEventQuestType(Event_id));

                BundleList.Add("eventtype-" + strNumber);

                List<int> swordList = getAllSwordId();


                Dictionary <string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
                yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Load(BundleList, Assets));



                string prefabPath = "Touken/Prefabs/Event/Type" + strNumber + "/EventBannerType" + strNumber + ".prefab";
                bool isParts = Assets.ContainsKey(prefabPath);

                // The banner and icon are added only if the bundle contains them.
                if(isParts == true){
                    GameObject banner = Instantiate(Assets[prefabPath] as GameObject);
                    banner.transform.SetParent(EventBannerContent.transform,false);
                    EventBannerContent.SetActive(true);
                }

                prefabPath = "Touken/Prefabs/Event/Type" + strNumber + "/EventIconType" + strNumber + ".prefab";
                isParts = Assets.ContainsKey(prefabPath);
                if(isParts == true){
                    GameObject areaIcon = Instantiate(Assets[prefabPath] as GameObject);
                    areaIcon.transform.SetParent(AreaSingleContent.transform,false);
                    areaIcon.transform.SetSiblingIndex (0);
                    // Kept so setAreaDetail can update the icon's layer counter.
                    eventIcon = areaIcon;
                }
                // Left inactive; setAreaToggle activates it when the event entry is chosen and the
                // type is 1.
                AreaSingleContent.SetActive (false);

            }
        }

        IEnumerator GetEventContent(int Event_id, int Field_id, bool first = false){
            if(Event_id == 0){
                EventBannerContent.SetActive (false);
                AreaSingleContent.SetActive (false);
                yield break;
            }else{
                List<string> BundleList = new List<string>();
                string strNumber = AssetPathUtil.toPadLeft(EventMasterTable.GetEventQuestType(Event_id));

                BundleList.Add("eventtype-" + strNumber);

                List<int> swordList = getAllSwordId();

                Dictionary <string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
                yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Load(BundleList, Assets));


                string prefabPath = "Touken/Prefabs/Event/Type" + strNumber + "/EventBannerType" + strNumber + ".prefab";
                // Unlike the single-event loader, the banner prefab is assumed to exist in the
                // bundle.
                GameObject banner = Instantiate(Assets[prefabPath] as GameObject);
                banner.transform.SetParent(EventBannerContent.transform,false);
                EventBannerContent.SetActive(true);

                foreach (GameObject QuestThumObj in EventQuestThumObjs){
                    int index = EventMasterTable.GetEventQuestType(Event_id);
                    // Each event field thumbnail gets its EventBgAreaType<type>_<field> background
                    // as its first child; setAreaEventDetail looks it up by that name.
                    GameObject Bg = Instantiate (Assets["Touken/Prefabs/Event/Type" + strNumber + "/EventBgAreaType" + index.ToString() + "_" + QuestThumObj.name + ".prefab"] as GameObject);
                    Bg.transform.SetParent (QuestThumObj.transform, false);
                    Bg.transform.SetSiblingIndex (0);
                    Bg.SetActive (true);
                }
            }
        }
    //--------------------------------
    public void CheckAllow(){
            // Arrow visibility for the party scroller. A maximum index of 0 hides both arrows;
            // node 0 shows only next; the last node shows only previous; any other node shows
            // both.
            if(this.ScrollScript.NodeMaxCount == 0){
                this.ScrollScript.NextBt.gameObject.SetActive(false);
                this.ScrollScript.PrevBt.gameObject.SetActive(false);
            }else if(this.ScrollScript.NodeCount == 0){
                this.ScrollScript.NextBt.gameObject.SetActive(true);
                this.ScrollScript.PrevBt.gameObject.SetActive(false);
            }else if(this.ScrollScript.NodeCount == this.ScrollScript.NodeMaxCount){
                this.ScrollScript.NextBt.gameObject.SetActive(false);
                this.ScrollScript.PrevBt.gameObject.SetActive(true);
            }else{
                this.ScrollScript.NextBt.gameObject.SetActive(true);
                this.ScrollScript.PrevBt.gameObject.SetActive(true);
            }
    }
        public void FirstInteractable(){
            // prevParty holds the one-based page stored by TroopsContensIn; a value of 0 is
            // treated as 1, then the value is made zero-based. A stored 3 selects tab index 2.
            if(prevParty == 0)
            {
                prevParty = 1;
            }
            prevParty--;
            // Disables the tab under the current node, then enables all tabs up to the party limit
            // and turns them off before selecting the previous one.
            PartySelectTabContent.transform.GetChild(ScrollScript.NodeCount).GetComponent<TabEvent>().interactable = false;
            for(int i = 0; i < Playerconf.max_party; i++){
                PartySelectTabContent.transform.GetChild(i).GetComponent<Toggle>().isOn = false;
                PartySelectTabContent.transform.GetChild(i).GetComponent<Toggle>().interactable = true;
            }
            PartySelectTabContent.transform.GetChild(prevParty).GetComponent<Toggle>().isOn = true;
            // In the tutorial the back layer is hidden; otherwise the back key returns from the
            // troop panel with the cancel sound.
            if(checkTutorial.isTutorial)
            {
                checkTutorial.instance.GetComponent<QuestTopLayer>().StartSelectBackLayer.SetActive(false);
            }
            else
            {
                SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(PushReturnBtn);
                SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(PlayCancelSE);
            }
        }
    }
}
