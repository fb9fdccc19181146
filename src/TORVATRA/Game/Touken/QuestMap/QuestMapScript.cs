/*
 * Runs the quest map screen. On enable it loads art, voices, BGM and the road map prefab for the
 * party leader and for an item-event character from asset bundles. It then colours the squares
 * already visited and starts scenario or tutorial playback. Each step forward calls a server
 * forward endpoint, stores the reply in APIValue.QuestMap, and turns the reply into Animator
 * parameters that pick the next animation. Public methods that are not called inside this class
 * are entry points for other objects, and they report progress back by setting Animator triggers
 * or bools. Shared fields such as EffectCharaSprites, the character instances and UnloadList tie
 * the steps together, so BundleLoad must finish before ForwardAPI reads them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.PreBattle;
using TORVATRA.Game.Touken.Tutorial;
using System.Linq;
using TORVATRA.Game.Touken.Quest;
using TORVATRA.Game.Touken.Conf;
using System;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.ViewHelper;
using LitJson;
using TORVATRA.Game.Touken.Master;
using UniRx;

namespace TORVATRA.Game.Touken.QuestMap
{
    /// <summary>
    /// Gets its Animator, ViewChange, GetFoxText and CommonItemManager through GetComponent on its
    /// own GameObject, so those components must sit on the same object.
    /// </summary>
    public class QuestMapScript : TORVATRAMonoBehaviour
    {
        /// <summary>
        /// SelectItemEventBonusCharacter compares each party member's Base_id with this value to
        /// find the character shown when an item square pays a bonus.
        /// </summary>
        private const int KOBAN_BONUS_CHARA_BASE_ID = 43;

        [SerializeField]
        GameObject ScreenCanvas;

        [SerializeField]
        GameObject DicePrefab;

        public GameObject BlinkImage;
        public GameObject TapToNext;

        public GameObject Horse;

        /// <summary>
        /// ForwardAPI and UpdateTutorialFlag both create a new request here. json keeps the last
        /// forward reply, and doCreateGetItemPopup later hands that reply to the reward popup.
        /// </summary>
        ToukenAppServerRequest toukenAppServerRequest;
        JsonData json;
        Exception exception;

        /// <summary>
        /// APIValue.QuestMap holds the current square's reply. ForwardAPI and
        /// checkEventTutrialWithJsonData replace it, and FoxSallyCompHandler sets it to null, so
        /// any reader depends on which of these ran last.
        /// </summary>
        public APIValue APIValue;
        public SallyData SallyData;

        public GameObject RoadMapContent;
        public GameObject GetEventBg;

        public GameObject MapBG;
        public GameObject BattleBG;

        GameObject RoadMapPrefab;
        
        public GameObject RoadMapObj;

        /// <summary>
        /// The iTween complete callback ReverseHandler takes no argument, so ReverseHorse stores
        /// the path name here for it to read.
        /// </summary>
        string ReversePathName;

        /// <summary>
        /// The UniRx stream set up in OnEnable watches this flag. Each change from false to true
        /// hides the Home UI view once.
        /// </summary>
        public bool ReturnFlag;

    	public GameObject NewStageButton;

        public GameObject SelectFormationContent;

        [SerializeField]
        GameObject ItemText;

        [SerializeField]
        public GameObject BattleScript;

        [SerializeField]
        GameObject BattleResultScript;

        [SerializeField]
        GameObject FormationText;
       
        private ViewChange ViewChange;

        public PlayerData PlayerData;

        public GameObject PreBattlePrefab;

        public Camera ScreenCamera;

        /// <summary>
        /// ForwardAPI fills this list from the powerful status when the powerful encounter is first
        /// met. InfoFoxLoad(false) copies it into the fox navigation text.
        /// </summary>
        List<string> FoxText;

        Shader PinSpotShader;

        GameObject PreBattle;

        public GameObject Panel;

        public GameObject StartFadeInContent;

        public GameObject ADVTextPrefab;
        public GameObject Tutorial6_1Prefab;
        
        public GameObject ADVText6_3;

        public CheckTutorial checkTutorial;

        public GameObject EnemyEncountAnimationParent;

        public GameObject ItemGetAnimationParent;

        public GameObject KebiishiEncountAnimationParent;
	    
        public GameObject KebiishiCharPref;

        public GameObject EnemyEncountCharPref;

        /// <summary>
        /// EnemySearchCharPref and ItemGetPref are instances made by BundleLoad. BundleLoad
        /// destroys them and builds new ones on each run, and setBonusChara replaces ItemGetPref.
        /// </summary>
        GameObject EnemySearchCharPref;

        GameObject ItemGetPref;

        /// <summary>
        /// LeaderSwordJson is the first MemberInfo entry. ItemEventSwordJson starts as a random
        /// party member and is swapped for the bonus character when an item square pays a bonus.
        /// </summary>
        JsonData LeaderSwordJson;

        JsonData ItemEventSwordJson;

        string ItemSwordPrefabPath;

        string ItemGetNormalSpritePath;

        string ItemGetInjurySpritePath;

        int pre_event_layer_num;

        string EventMapAssetPath;

        /// <summary>
        /// Both injury flags come from SecretaryInjuryCheck in InitializeCharacters. They choose
        /// between the Injury and Normal prefabs and sprites.
        /// </summary>
        bool LeaderInjuryFlag;

        bool ItemSwordInjuryFlag;

        /// <summary>
        /// Caches battle background sprites by image_id, so each battlemap bundle is loaded at most
        /// once per instance of this script.
        /// </summary>
        private Dictionary<int, Sprite> BattleMapDic = new Dictionary<int, Sprite>();

        /// <summary>
        /// BundleLoad fills this with the keys Normal, Battle, Injury, ItemNormal and ItemInjury.
        /// ForwardAPI indexes those keys directly, so a lookup before BundleLoad has filled the
        /// dictionary throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, Sprite> EffectCharaSprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// BundleLoad sets this to its own BundleList object, after taking out the paths that must
        /// stay loaded. setBonusChara appends to it, and UnloadAssets passes it to
        /// BundleListUnload.
        /// </summary>
        private List<string> UnloadList = new List<string>();

        public AudioClip BattleBGM;

        public AudioClip BossBattleBgm;

        public AudioClip MapBGM;

        public AudioClip ScoutVoice;

        public AudioClip ItemGetVoice;

        public AudioClip BossVoice;

        public AudioClip SelectionSE;

        public CheckTutorial tutorial;

        public GameObject Tutorial6_3Obj;

        public GameObject BackLayerObj;

        public GameObject AfterBattleMoviePrefab;
        
        public GameObject InfoFoxIns;

        public GameObject ResultContent;

        public List<string> FoxTextFileName = new List<string>();

        public List<int> getItemNum = new List<int>();

        public List<int> getItemId = new List<int>();

        public List<int> getItemType = new List<int>();

        public string FoxTextFolderPath;
         
        /// <summary>
        /// isMovie decides whether AfterBattleBundleLoad also loads the after-battle movie prefab.
        /// isEventFinish picks the event clear images on event maps.
        /// </summary>
        public bool isMovie;

        public bool isEventFinish;

        public Image AddNewStage_EraThum;
        public Image AddNewStage_AreaThum;

	    /// <summary>
	    /// Copied from the forward reply's square_id. It becomes part of the after-battle movie
	    /// path and of the code compared in InstantiateMovie.
	    /// </summary>
	    public int NowSquareId;
        /// <summary>
        /// When true, ForwardAPI replaces the reply's info array with a fixed single entry, so the
        /// fox text path can be driven without server data.
        /// </summary>
        public bool DebugForward = false;
        /// <summary>
        /// A positive event_id selects the event master tables, the event forward endpoint, the
        /// event sally history and the event map bundles everywhere in this class.
        /// </summary>
        public bool IsEventMap
        {
            get
            {
                return this.PlayerData.event_id > 0;
            }
        }
        public bool CanForwardApi;

        public GameObject BlackBeltObj;

        /// <summary>
        /// examFlag makes SecretaryInjuryCheck report every character as uninjured.
        /// </summary>
        void Start()
        {
            examFlag = ToukenAppServerRequest.examFlag;
        }

        /// <summary>
        /// StartBattle starts this coroutine, which waits for the battle object's InitBattle with
        /// the chosen formation.
        /// </summary>
        IEnumerator TestBattle(int formation_id)
        {
            yield return StartCoroutine(BattleScript.GetComponent<Battle.BattleScript>().InitBattle(formation_id));
        }

        public void CallCheckPlayScene()
        {
            StartCoroutine(CheckPlayScene());
        }

        /// <summary>
        /// Plays each scene id from the latest forward reply in order and waits for each one to end
        /// before the next starts. Int32.Parse throws on an id that is not numeric. The
        /// EndScenePlay trigger fires only after the last scene.
        /// </summary>
        public IEnumerator CheckPlayScene()
        {
            foreach (var id in APIValue.QuestMap.scene)
            {
                yield return StartCoroutine(AdvManager.Instance.AdvSceneStart(Int32.Parse(id), false));
            }
            gameObject.GetComponent<Animator>().SetTrigger("EndScenePlay");
        }

        /// <summary>
        /// Moves one square. The endpoint is /tutorial/forward while the battle tutorial bit is not
        /// set, /sally/eventforward on event maps, and /sally/forward otherwise. On success it
        /// stores the reply, loads the square's BGM and sets the Animator parameters for the
        /// square's category. It fires TapToNext last, after any awaited bonus-character load.
        /// </summary>
        public IEnumerator ForwardAPI()
        {
            int status = -1;
            toukenAppServerRequest = new ToukenAppServerRequest(this);
            String apiPath = "/sally/forward";

            if (Tutorial.Tutorial.isCompelte((uint)PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_BATTLE))
            {
                if (IsEventMap)
                {
                    apiPath = "/sally/eventforward";
                }
            }
            else
            {
                apiPath = "/tutorial/forward";
            }

            yield return StartCoroutine(toukenAppServerRequest.api(apiPath, null, true));

            json = (JsonData)toukenAppServerRequest.getReceiveJsonData();
            exception = toukenAppServerRequest.getExceptionData();
            
            // A request exception, a missing reply or a non-zero status leaves every field and
            // Animator parameter untouched, and no TapToNext trigger fires.
            if (exception == null && json != null)
            {
                status = (int)json["status"];
                if (status == 0)
                {
                    // Re-serialises the whole reply and maps it onto the QuestMap type, so only
                    // fields that QuestMap declares are kept.
                    QuestMap Class = JsonMapper.ToObject<QuestMap>(json.ToJson());
                    this.APIValue.QuestMap = Class;
                    this.NowSquareId = this.APIValue.QuestMap.square_id;

                    // Waits for the square's BGM, so BattleBGM is set before InstantiatePreBattle
                    // can play it.
                    yield return StartCoroutine(setSquareBgm());

                    if (DebugForward)
                    {
                        QuestMap.Info Info = new QuestMap.Info();
                        Info.file_name = new string[]{"ep_6_4_2"};
                        Info.type = "1";
                        QuestMap.Info[] InfoArray = {Info};

                        this.APIValue.QuestMap.info = InfoArray;
                    }

                    // Category comes from the master table row for the reached square. The event
                    // table is keyed by event id, event field and event layer, and the normal
                    // table by episode, field and layer.
                    int Category = 0;
                    if (IsEventMap)
                    {
                        Category = EventSquareMasterTable.getData(PlayerData.event_id, PlayerData.event_field_id, PlayerData.event_layer_num, this.APIValue.QuestMap.square_id).Category;
                    }
                    else
                    {
                        Category = FieldSquareMasterTable.getData(PlayerData.episode_id, PlayerData.field_id, PlayerData.layer_num, this.APIValue.QuestMap.square_id).Category;
                    }
                    // Resets IconEffect to 0, so only an item square (category 1) sets a non-zero
                    // value here. CompleteHandler later sets it to the category for any square.
                    GetComponent<Animator>().SetInteger("IconEffect", 0);

                    // Squares other than item squares get a battle background from the scout
                    // image_id. SetBattleMap may load it in the background, so the sprite can
                    // arrive after this coroutine goes on.
                    if (Category != 1)
                    {
                        SetBattleMap(int.Parse(this.APIValue.QuestMap.scout.image_id));
                    }
                    //シナリオチェック//
                    if (this.APIValue.QuestMap.scene.Length != 0)
                    {
                        this.GetComponent<Animator>().SetTrigger("StartScenePlay");
                    }
                    //シナリオチェック//
                    //アイテム取得処理//
                    int bonus = 0;
                    switch (Category)
                    {
                        case 1:
                            GetComponent<Animator>().SetInteger("IconEffect", Category);

                            // An item_effect of 2 in the raw reply sets IsPowerEvent. Any other
                            // value clears it.
                            if (Category == 1 && int.Parse(json["item_effect"].ToString()) == 2)
                            {
                                GetComponent<Animator>().SetBool("IsPowerEvent", true);
                            }
                            else
                            {
                                GetComponent<Animator>().SetBool("IsPowerEvent", false);
                            }

                            // An empty reward array shows the fixed "nothing found" text and hides
                            // the item character.
                            if (this.APIValue.QuestMap.reward.Length == 0)
                            {
                                ItemText.GetComponent<Text>().text = "何もなかった";
                                ItemGetPref.SetActive(false);
                            }
                            else
                            {
                                ItemGetPref.SetActive(true);
                                // IconItem is set only when the first reward's item_id is 1. Only
                                // reward[0] is read, even if the reply holds more rewards.
                                if (int.Parse(this.APIValue.QuestMap.reward[0].item_id) == 1)
                                {
                                    GetComponent<Animator>().SetBool("IconItem", true);
                                }
                                else
                                {
                                    GetComponent<Animator>().SetBool("IconItem", false);
                                }

                                bonus = this.APIValue.QuestMap.reward[0].bonus;

                                // The count comes from the reply, but the item type and id come
                                // from the square's master row, and these pick the displayed name
                                // and unit.
                                int num = 0, item_type = 0, item_id = 0;
                                if (IsEventMap)
                                {
                                    num = int.Parse(this.APIValue.QuestMap.reward[0].item_num);
                                    item_type = EventSquareMasterTable.getData(PlayerData.event_id, PlayerData.event_field_id, PlayerData.event_layer_num, this.APIValue.QuestMap.square_id).Item_type;
                                    item_id = EventSquareMasterTable.getData(PlayerData.event_id, PlayerData.event_field_id, PlayerData.event_layer_num, this.APIValue.QuestMap.square_id).Item_id;
                                }
                                else
                                {
                                    num = int.Parse(this.APIValue.QuestMap.reward[0].item_num);
                                    item_type = FieldSquareMasterTable.getData(PlayerData.episode_id, PlayerData.field_id, PlayerData.layer_num, this.APIValue.QuestMap.square_id).Item_type;
                                    item_id = FieldSquareMasterTable.getData(PlayerData.episode_id, PlayerData.field_id, PlayerData.layer_num, this.APIValue.QuestMap.square_id).Item_id;
                                }

                                String item_name = String.Empty;

                                item_name = getItemName(item_type, item_id);

                                string unit = ItemUtil.getUnit(item_type, item_id);
                                // Builds name×count, adds a green bonus part when bonus is
                                // positive, and ends with the "obtained" phrase. For example, with
                                // name N, count 3, bonus 2 and unit U the text is N×3, then the
                                // coloured " + ボーナスN2U", then を入手しました！.
                                string ItemGetText = item_name + "×" + num ;
                                if( bonus > 0 ){
                                    ItemGetText += "<color=#66FF66FF> + ボーナス" + item_name + bonus.ToString() + unit + "</color>";
                                }
                                ItemGetText += "を入手しました！";

                                ItemText.GetComponent<Text>().text = ItemGetText;
                            }
                            break;
                        case 2:
                            // IconKebiishi follows powerful.is_appear from the reply.
                            if (this.APIValue.QuestMap.powerful.is_appear)
                            {
                                GetComponent<Animator>().SetBool("IconKebiishi", true);
                            }
                            else
                            {
                                GetComponent<Animator>().SetBool("IconKebiishi", false);
                            }
                            break;
                        // On normal maps this case acts only when the player is on the newest
                        // episode and field and the reply marks the last square. Is64Boss is set
                        // only for episode 6, field 4. Event maps do nothing here.
                        case 3://強敵//
                            if( IsEventMap )
                            {
                            }
                            else if (SallyData.NewestEpisodeId == PlayerData.episode_id && SallyData.NewestFieldId == PlayerData.field_id && this.APIValue.QuestMap.is_finish)
                            {
                                Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();
                                if (SallyData.NewestEpisodeId == 6 && SallyData.NewestFieldId == 4)
                                {
                                    GetComponent<Animator>().SetBool("Is64Boss", true);
                                }
                            }
                            break;
                    }
                    //アイテム取得処理//
                    //最終ポイント//
                    if (this.APIValue.QuestMap.is_finish)
                    {
                        GetComponent<Animator>().SetBool("Return", true);
                    }
                    //最終ポイント//
                    //妖狐文章条件チェック//
                    GetFoxText GetFoxTextIns = gameObject.GetComponent<GetFoxText>();
                    if (GetFoxTextIns.InfoCheck(this.APIValue.QuestMap.info))
                    {
                        FoxTextFolderPath = GetFoxTextIns.ReturnFolderPath(this.APIValue.QuestMap.info);
                        FoxTextFileName.Clear();
                        FoxTextFileName = GetFoxTextIns.ReturnFileName(this.APIValue.QuestMap.info);
                        GetComponent<Animator>().SetBool("InfoFox", true);

                    }
                    //妖狐文章条件チェック//
                    //検非違使チュートリアル//
                    if (this.APIValue.QuestMap.powerful.is_first)
                    {
                        GetComponent<Animator>().SetBool("KebiishiTutorial", true);
                        switch (this.APIValue.QuestMap.powerful.status)
                        {
                            case 1:
                                FoxText = new List<string>();
                                FoxText.Add("気をつけてください！\n同じ時代に留まり続けたことで\n検非違使がこちらに\n目をつけたようです！");
                                FoxText.Add("検非違使は時間遡行軍とは違う、\n強大な力を持った存在です！\n決して油断されぬよう！");
                                break;
                            case 2:
                                FoxText = new List<string>();
                                FoxText.Add("検非遺使の匂いがします。\n注意してください！");
                                FoxText.Add("どうやら、検非違使は\n敵将を何度も倒した時代に居続ける\nと遭遇するようです！");
                                break;
                            case 3:
                                FoxText = new List<string>();
                                FoxText.Add("どうやらこの時代にも\n長く留まりすぎたようです。\n検非違使が追ってきています！");
                                break;
                        }
                    }
                    else
                    {
                        GetComponent<Animator>().SetBool("KebiishiTutorial", false);
                    }
                    //検非違使チュートリアル//


                    if (LeaderInjuryFlag)
                    {
                        EnemyEncountCharPref.GetComponent<Image>().sprite = EffectCharaSprites["Injury"];
                        EnemySearchCharPref.GetComponent<Image>().sprite = EffectCharaSprites["Injury"];
                    }
                    else
                    {
                        EnemyEncountCharPref.GetComponent<Image>().sprite = EffectCharaSprites["Normal"];
                        EnemySearchCharPref.GetComponent<Image>().sprite = EffectCharaSprites["Battle"];
                    }

                    // Without a bonus the item character keeps its current sprites. With a bonus,
                    // a party member whose Base_id matches the constant above replaces the item
                    // character, and its assets are loaded before the TapToNext trigger. If no
                    // such member exists, the normal sprites are used.
                    if (bonus == 0)
                    {
                        if (ItemSwordInjuryFlag)
                        {
                            ItemGetPref.GetComponent<Image>().sprite = EffectCharaSprites["ItemInjury"];
                        }
                        else
                        {
                            ItemGetPref.GetComponent<Image>().sprite = EffectCharaSprites["ItemNormal"];
                        }
                    }
                    else
                    {
                        JsonData bonusCharaData = SelectItemEventBonusCharacter();
                        if (bonusCharaData != null)
                        {
                            ItemEventSwordJson = bonusCharaData;
                            yield return StartCoroutine(setBonusChara());
                        }
                        else 
                        {
                            if (ItemSwordInjuryFlag)
                            {
                                ItemGetPref.GetComponent<Image>().sprite = EffectCharaSprites["ItemInjury"];
                            }
                            else
                            {
                                ItemGetPref.GetComponent<Image>().sprite = EffectCharaSprites["ItemNormal"];
                            }
                        }
                        
                    }
                    
                    GetComponent<Animator>().SetTrigger("TapToNext");
                }
            }
        }

        public void CreateGetItemPopup()
        {
            StartCoroutine(doCreateGetItemPopup());
        }

        /// <summary>
        /// Loads the popup bundle and places the window under CameraSpaceCanvas/Panel at sibling
        /// index 7. It waits for the common item sprites, then calls the popup's setup methods in
        /// order. The reward data passed last is the stored json from the latest ForwardAPI reply.
        /// </summary>
        IEnumerator doCreateGetItemPopup()
        {
            List<string> BundleList = new List<string>();
            string bandlePackName = "getitempopup";
            BundleList.Add(bandlePackName);

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();

            yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Load(BundleList, Assets));

            string assetPath = "Touken/Prefabs/Common/GetItemPopupWindow.prefab";
            GameObject windowObj = Instantiate(Assets[assetPath] as GameObject);
            // Setting transform.parent keeps the world transform, which can change the local
            // scale, so the scale is set back to 1 right after.
            windowObj.transform.parent = this.transform.FindChild("CameraSpaceCanvas/Panel");
            windowObj.transform.SetSiblingIndex(7);
            windowObj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            windowObj.GetComponent<GetItemPopup>().ParentAnimator = gameObject.GetComponent<Animator>();
            GetItemPopup missionRewardPanelManager = windowObj.GetComponent<GetItemPopup>();

            yield return StartCoroutine(ConfManager.Instance.gameObject.GetComponent<CommonItemManager>().initCommonSpriteWithoutAssets());

            missionRewardPanelManager.initItemIcon();
            missionRewardPanelManager.setPalyerData(PlayerData);
            missionRewardPanelManager.setAnimator();
            missionRewardPanelManager.setCommonItemSprite();
            missionRewardPanelManager.rewardPanelActive(true);
            missionRewardPanelManager.getRewardData(json);
            yield return null;
        }

        /// <summary>
        /// Returns a display name by item_type. Type 1 uses consumables, 2 swords, 3 equipment, 4 a
        /// fixed name, and 5 fixed names for item_id 1 to 5. Any other type, or a type 5 id outside
        /// 1 to 5, returns String.Empty.
        /// </summary>
        private String getItemName(int item_type, int item_id)
        {
            String ret = String.Empty;

            if (item_type == 1)
            {
                ret = ConsumableMasterTable.getData(item_id).Consumable_name;
            }
            else if (item_type == 2)
            {
                ret = SwordMasterTable.getData(item_id).Name;
            }
            else if (item_type == 3)
            {
                ret = EquipMasterTable.getData(item_id).Name;
            }
            else if (item_type == 4)
            {
                // 小判はここにもハードコードがある//
                ret = "小判";
            }
            else if (item_type == 5)
            {
                switch (item_id)
                {
                    case 1:
                        ret = "依頼札";
                        break;
                    case 2:
                        ret = "木炭";
                        break;
                    case 3:
                        ret = "玉鋼";
                        break;
                    case 4:
                        ret = "冷却材";
                        break;
                    case 5:
                        ret = "砥石";
                        break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs on every enable. It re-reads the shared PlayerData and SallyData, recomputes the
        /// characters and starts InitializeQuestMap, which itself runs BundleLoad first. A new
        /// EveryUpdate subscription is made on each enable.
        /// </summary>
        void OnEnable()
        {
            PlayerData = ConfManager.Instance.PlayerData;
            SallyData = ConfSallyManager.Instance.SallyData;
            ViewChange = this.GetComponent<ViewChange>();

            InitializeCharacters();
            StartCoroutine(InitializeQuestMap());

            GetComponent<Animator>().SetBool("Return", false);

            ReturnFlag = false;
            // DistinctUntilChanged plus Where(true) fires once per change to true, not every frame
            // while true. For flag values false, true, true, false, true it fires twice.
            Observable.EveryUpdate()
            .Select(_ => this.ReturnFlag)
            .DistinctUntilChanged()
            .Where(x => x == true)
            .Subscribe(_ =>
            {
                SceneManager.Instance.EnableUIView("Home",false);
            });
        }

        //画像取得のために必要なプレイヤーのキャラクター情報を取得//
        public void InitializeCharacters()
        {
            LeaderSwordJson = (PlayerData.MemberInfo.First()).Value;
            ItemEventSwordJson = SelectItemEventCharacter();

            LeaderInjuryFlag = SecretaryInjuryCheck(int.Parse(LeaderSwordJson["hp"].ToString()), int.Parse(LeaderSwordJson["hp_max"].ToString()));
            ItemSwordInjuryFlag = SecretaryInjuryCheck(int.Parse(ItemEventSwordJson["hp"].ToString()), int.Parse(ItemEventSwordJson["hp_max"].ToString()));
        }

        /// <summary>
        /// Recomputes the characters and reloads their bundles without rebuilding the road map.
        /// </summary>
        public void InitializeForSmb()
        {
            InitializeCharacters();
            StartCoroutine(BundleLoad());
        }

        /// <summary>
        /// Loads every asset the map needs for the current characters. That covers leader and
        /// item-character prefabs and sprites, voices, map and boss BGM, the PreBattle prefab, a
        /// select sound and the prefabs for the first tutorial stage not yet complete. It then
        /// builds the encounter, search, item and Kebiishi instances. The BundleLoad trigger fires
        /// at the very end.
        /// </summary>
        IEnumerator BundleLoad()
        {
            List<string> BundleList = new List<string>();
            Boolean SameChara = false;

            // Clears the sprites and destroys earlier instances first, so a repeat call replaces
            // the character objects instead of stacking them.
            EffectCharaSprites.Clear();
            Destroy(EnemySearchCharPref);
            Destroy(EnemyEncountCharPref);
            Destroy(ItemGetPref);

            // When the item character is the leader, nothing extra is loaded and the leader's
            // assets are reused for the item instance and sprites.
            if (LeaderSwordJson["serial_id"].ToString() == ItemEventSwordJson["serial_id"].ToString())
            {
                SameChara = true;
            }
            else
            {
                ItemGetNormalSpritePath = AssetPathUtil.GetSwordSpritePath(int.Parse(ItemEventSwordJson["sword_id"].ToString())) + "Talk/" + AssetPathUtil.toPadLeft(int.Parse(ItemEventSwordJson["sword_id"].ToString())) + "_Normal.png";
                ItemGetInjurySpritePath = AssetPathUtil.GetSwordSpritePath(int.Parse(ItemEventSwordJson["sword_id"].ToString())) + "Talk/" + AssetPathUtil.toPadLeft(int.Parse(ItemEventSwordJson["sword_id"].ToString())) + "_Injury.png";

                if (ItemSwordInjuryFlag)
                {
                    ItemSwordPrefabPath = AssetPathUtil.GetSwordPrefabPath(int.Parse(ItemEventSwordJson["sword_id"].ToString())) + "Common/Injury.prefab";
                }
                else
                {
                    ItemSwordPrefabPath = AssetPathUtil.GetSwordPrefabPath(int.Parse(ItemEventSwordJson["sword_id"].ToString())) + "Common/Normal.prefab";
                }

                BundleList.Add(ItemGetNormalSpritePath);
                BundleList.Add(ItemGetInjurySpritePath);
                BundleList.Add(ItemSwordPrefabPath);
            }

            String EnemyEncountPrefabPath = null;
            String EnemySearchPrefabPath = null;

            // An injured leader uses the Injury prefab for both encounter and search. That path
            // equals EnemyEncountPrefabPath, which is added further down, so only the uninjured
            // Battle prefab needs its own entry here.
            if (LeaderInjuryFlag)
            {
                EnemyEncountPrefabPath = AssetPathUtil.GetSwordPrefabPath(int.Parse(LeaderSwordJson["sword_id"].ToString())) + "Common/Injury.prefab";
                EnemySearchPrefabPath = AssetPathUtil.GetSwordPrefabPath(int.Parse(LeaderSwordJson["sword_id"].ToString())) + "Common/Injury.prefab";
            }
            else
            {
                EnemyEncountPrefabPath = AssetPathUtil.GetSwordPrefabPath(int.Parse(LeaderSwordJson["sword_id"].ToString())) + "Common/Normal.prefab";
                EnemySearchPrefabPath = AssetPathUtil.GetSwordPrefabPath(int.Parse(LeaderSwordJson["sword_id"].ToString())) + "Common/Battle.prefab";
                BundleList.Add(EnemySearchPrefabPath);
            }

            String swordSpritePath = AssetPathUtil.GetSwordSpritePath(int.Parse(LeaderSwordJson["sword_id"].ToString())) + "Talk/" + AssetPathUtil.toPadLeft(int.Parse(LeaderSwordJson["sword_id"].ToString())) + "_Normal.png";
            String BattleSpritePath = AssetPathUtil.GetSwordSpritePath(int.Parse(LeaderSwordJson["sword_id"].ToString())) + "Talk/" + AssetPathUtil.toPadLeft(int.Parse(LeaderSwordJson["sword_id"].ToString())) + "_Battle.png";
            String InjurySpritePath = AssetPathUtil.GetSwordSpritePath(int.Parse(LeaderSwordJson["sword_id"].ToString())) + "Talk/" + AssetPathUtil.toPadLeft(int.Parse(LeaderSwordJson["sword_id"].ToString())) + "_Injury.png";

            // bossBgmPath stays String.Empty outside episode 5 field 4 and episode 6 field 4. In
            // episode 6 field 4, layer 3 uses BGM 10 and the other layers use BGM 9.
            String bossBgmPath = String.Empty;
            if (PlayerData.episode_id == 5 && PlayerData.field_id == 4)
            {
                // bgm_id 9は特殊な終わり方をするので、ボス戦のみ繰返し再生する
                bossBgmPath = AssetPathUtil.GetBGMPath(9);
                BundleList.Add(bossBgmPath);
            }

            if( PlayerData.episode_id == 6 && PlayerData.field_id == 4 )
            {
                if (PlayerData.layer_num != 3)
                {
                    // bgm_id 9 k  は特殊な終わり方をするので、ボス戦のみ繰返し再生する
                    bossBgmPath = AssetPathUtil.GetBGMPath(9);
                }
                else
                {
                    bossBgmPath = AssetPathUtil.GetBGMPath(10);
                }
                BundleList.Add(bossBgmPath);
            }

            String PreBattlePath = AssetPathUtil.GetPreBattlePath() + "PreBattle.prefab";

            int leaderSwordId = int.Parse(LeaderSwordJson["sword_id"].ToString());
            String ScoutVoicePath = VoicePathUtil.GetVoicePath("QuestMap", leaderSwordId , 41);//4100の41 偵察成功
            // Uses the master table's Sword_id for the item voice, while the leader voices use the
            // raw sword_id from the JSON.
            int ItemEventSwordId = SwordMasterTable.getData(int.Parse(ItemEventSwordJson["sword_id"].ToString())).Sword_id;
            String ItemGetVoicePath = VoicePathUtil.GetVoicePath("QuestMap", ItemEventSwordId, 31);
            String BossVoicePath = VoicePathUtil.GetVoicePath("QuestMap", leaderSwordId, 32);

            String sePath1 = AssetPathUtil.GetSEPath(3,true);
            String mapBgmPath = null;
            //京都検査マップBGMが違うは仕様//
            if (!IsEventMap)
            {
                if (PlayerData.episode_id == 5 && PlayerData.field_id == 4)
                {
                    mapBgmPath = AssetPathUtil.GetBGMPath(8);
                }
                else
                {
                    mapBgmPath = AssetPathUtil.GetBGMPath(4);
                }
            }
            else
            {
                mapBgmPath = AssetPathUtil.GetBGMPath(4);
            }
            //京都検査マップBGMが違うは仕様//

            uint currentTutorial = (uint)PlayerData.tutorial;
            String questMapSelectTutorialPath = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviBattleCanvas");
            String advTutorialPath = AssetPathUtil.GetTutorialPrefabPath("AdvTextBoxContent");
            String tutorial6_1Path = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviQuest6-1");
            String adv6_3TutorialPath = AssetPathUtil.GetTutorialPrefabPath("AdvTextBoxContent6-3");

            if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_BATTLE))
            {
                BundleList.Add(questMapSelectTutorialPath);
            }
            else if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_STAGE_6_RELEASE))
            {
                BundleList.Add(advTutorialPath);
                BundleList.Add(tutorial6_1Path);
            }
            else if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_STAGE_6_FIELD_3_RELEASE))
            {
                BundleList.Add(adv6_3TutorialPath);
            }

            BundleList.Add(EnemyEncountPrefabPath);
            BundleList.Add(swordSpritePath);
            BundleList.Add(BattleSpritePath);
            BundleList.Add(InjurySpritePath);
            BundleList.Add(mapBgmPath);
            BundleList.Add(PreBattlePath);
            BundleList.Add(ScoutVoicePath);
            BundleList.Add(ItemGetVoicePath);
            BundleList.Add(BossVoicePath);
            BundleList.Add(sePath1);

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            // ProgressCheck runs alongside the load and is not awaited.
            StartCoroutine(SceneManager.Instance.ProgressCheck(false));
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));
            // Takes out the PreBattle prefab and the tutorial prefabs, and below also the boss
            // BGM. These stay loaded because UnloadAssets unloads only what remains in this list.
            BundleList.Remove(PreBattlePath);
            if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_BATTLE))
            {
                BundleList.Remove(questMapSelectTutorialPath);
            }
            else if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_STAGE_6_RELEASE))
            {
                BundleList.Remove(advTutorialPath);
                BundleList.Remove(tutorial6_1Path);
            }
            else if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_STAGE_6_FIELD_3_RELEASE))
            {
                BundleList.Remove(adv6_3TutorialPath);
            }

            // UnloadList becomes the same list object, so later removals from it also change
            // BundleList.
            UnloadList = BundleList;
            if (bossBgmPath != String.Empty)
            {
                UnloadList.Remove(bossBgmPath);
            }

            // In the injured case both paths are the same prefab, so encounter and search are two
            // instances of one asset.
            GameObject EnemyEncount =  (Instantiate(Assets[EnemyEncountPrefabPath]) as GameObject);
            GameObject EnemySearch = (Instantiate(Assets[EnemySearchPrefabPath]) as GameObject);
            GameObject ItemPref = null;

            if (SameChara)
            {
                ItemPref = (Instantiate(Assets[EnemyEncountPrefabPath]) as GameObject);
            }
            else
            {
                ItemPref = (Instantiate(Assets[ItemSwordPrefabPath]) as GameObject);
            }

            MapBGM = Assets[mapBgmPath] as AudioClip;
            SelectionSE = Assets[sePath1] as AudioClip;
            // BossBattleBgm is set only for the two fields that loaded a boss BGM. Elsewhere it
            // keeps its earlier value.
            if (PlayerData.episode_id == 5 && PlayerData.field_id == 4)
            {
                BossBattleBgm = Assets[bossBgmPath] as AudioClip;
            }

            if (PlayerData.episode_id == 6 && PlayerData.field_id == 4)
            {
                BossBattleBgm = Assets[bossBgmPath] as AudioClip;
            }

            SoundManager.Instance.PlayBGM(MapBGM);
            ScoutVoice = Assets[ScoutVoicePath] as AudioClip;
            ItemGetVoice = Assets[ItemGetVoicePath] as AudioClip;
            BossVoice = Assets[BossVoicePath] as AudioClip;

            PreBattlePrefab = Assets[PreBattlePath] as GameObject;
            // The sound is set on the loaded prefab asset, so every PreBattle instance made from
            // it later carries it.
            PreBattlePrefab.GetComponent<Touken.PreBattle.PreBattle>().SelectionSE = this.SelectionSE;

            EffectCharaSprites.Add("Normal", Assets[swordSpritePath] as Sprite);
            EffectCharaSprites.Add("Battle", Assets[BattleSpritePath] as Sprite);
            EffectCharaSprites.Add("Injury", Assets[InjurySpritePath] as Sprite);

            if (SameChara)
            {
                EffectCharaSprites.Add("ItemNormal", Assets[swordSpritePath] as Sprite);
                EffectCharaSprites.Add("ItemInjury", Assets[InjurySpritePath] as Sprite);
            }
            else
            {
                EffectCharaSprites.Add("ItemNormal", Assets[ItemGetNormalSpritePath] as Sprite);
                EffectCharaSprites.Add("ItemInjury", Assets[ItemGetInjurySpritePath] as Sprite);
            }

            if (LeaderInjuryFlag)
            {
                EnemyEncount.GetComponent<Image>().sprite = EffectCharaSprites["Injury"];
                EnemySearch.GetComponent<Image>().sprite = EffectCharaSprites["Injury"];
            }
            else
            {
                EnemyEncount.GetComponent<Image>().sprite = EffectCharaSprites["Normal"];
                EnemySearch.GetComponent<Image>().sprite = EffectCharaSprites["Battle"];
            }

            if (SameChara)
            {
                if (LeaderInjuryFlag)
                {
                    ItemPref.GetComponent<Image>().sprite = EffectCharaSprites["Injury"];
                }
                else
                {
                    ItemPref.GetComponent<Image>().sprite = EffectCharaSprites["Normal"];
                }
            }

            else
            {
                if (ItemSwordInjuryFlag)
                {
                    ItemPref.GetComponent<Image>().sprite = Assets[ItemGetInjurySpritePath] as Sprite;
                }
                else
                {
                    ItemPref.GetComponent<Image>().sprite = Assets[ItemGetNormalSpritePath] as Sprite;
                }
            }

            EnemySearchCharPref = EnemySearch;
            EnemyEncountCharPref = EnemyEncount;
            ItemGetPref = ItemPref;

            // Any earlier Kebiishi instance is destroyed before a new one is cloned from
            // EnemySearch. The clone is made before EnemySearch is deactivated, so it starts
            // active and carries the search sprite.
            if (KebiishiCharPref != null)
            {
                Destroy (KebiishiCharPref.gameObject);
                KebiishiCharPref = null;
            }

            KebiishiCharPref = (GameObject)Instantiate(EnemySearch);

            // SetParent with worldPositionStays false keeps the prefab's local layout under the
            // new parents. The search instance stays hidden, and InstantiatePreBattle clones it
            // and activates the clone.
            EnemyEncount.transform.SetParent(EnemyEncountAnimationParent.transform, false);
            EnemySearch.transform.SetParent(EnemyEncountAnimationParent.transform, false);
            EnemySearch.SetActive(false);
            KebiishiCharPref.transform.SetParent(KebiishiEncountAnimationParent.transform, false);
            ItemPref.transform.SetParent(ItemGetAnimationParent.transform, false);

            if (!Tutorial.Tutorial.isCompelte(currentTutorial,Tutorial.Tutorial.TUTORIAL_BATTLE))
            {
                tutorial.foxNavi = Assets[questMapSelectTutorialPath] as GameObject;
                // While the battle tutorial is pending, the select sound is also kept loaded.
                UnloadList.Remove(sePath1);
            }
            else if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_STAGE_6_RELEASE))
            {
                ADVTextPrefab = Assets[advTutorialPath] as GameObject;
                Tutorial6_1Prefab = Assets[tutorial6_1Path] as GameObject;
            }
            else if (!Tutorial.Tutorial.isCompelte(currentTutorial, Tutorial.Tutorial.TUTORIAL_STAGE_6_FIELD_3_RELEASE))
            {
                ADVText6_3 = Assets[adv6_3TutorialPath] as GameObject;
            }

            gameObject.GetComponent<Animator>().SetTrigger("BundleLoad");
        }
        //刀剣情報を取得
        //アイテムゲットの演出用のプレファブ作成
        //強敵が会った際の演出用のプレファブ作成

        //妖狐案内のアセットバンドル化//
        public void CallInfoFoxLoad(bool UseInfoParam = true)
        {
            // true shows the fox text files stored by ForwardAPI or checkEventTutrialWithJsonData.
            // false shows the Kebiishi lines in FoxText.
            if( UseInfoParam ){
                StartCoroutine(InfoFoxLoad());
            }
            else{
                StartCoroutine(InfoFoxLoad(false));
            }
        }

        /// <summary>
        /// Loads the InfoFox prefab and, when UseInfoParam is set, one HTML text asset per stored
        /// file name. With folder F and name A the asset path is the text data path followed by
        /// F/swr_A.html. The texts are added to the fox navigation in the order of FoxTextFileName.
        /// </summary>
        IEnumerator InfoFoxLoad(bool UseInfoParam=true)
        {
            List<String> BundleList = new List<string>();

            String FoxPath = AssetPathUtil.GetInfoFoxPath();
            String InfoFoxPath = FoxPath + "InfoFox.prefab";
            String InfoTextPath = AssetPathUtil.GetTextDataPath();
            
            BundleList.Add(InfoFoxPath);
            List<string> HtmlPath = new List<string>();

            if( UseInfoParam ){
                for (int i = 0; i < FoxTextFileName.Count; i++)
                {
                    HtmlPath.Add(InfoTextPath + FoxTextFolderPath + "/swr_" + FoxTextFileName[i] + ".html");
                    BundleList.Add(HtmlPath[i]);
                }
            }

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            StartCoroutine(SceneManager.Instance.ProgressCheck(false));
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));

            GameObject InfoFox = Assets[InfoFoxPath] as GameObject;
            InfoFoxIns = Instantiate(InfoFox);
            //親のGameObjectを保持させる//
            InfoFoxIns.GetComponent<InfoFox>().QuestMapObj = gameObject;
            // The navigation text list is cleared before filling. Powerful status 1 or 2 also sets
            // a KeyWord string on the text component, and other statuses leave it unset.
            InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FoxText.Clear();

            switch (this.APIValue.QuestMap.powerful.status)
            {
                case 1:
                    InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().InText.GetComponent<TypeScript>().KeyWord = "検非違使";
                    break;
                case 2:
                    InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().InText.GetComponent<TypeScript>().KeyWord = "敵将を何度も倒した時代に居続ける";
                    break;
            }

            List<string> Htmls = new List<string>();

            if( UseInfoParam ){
                for (int i = 0; i < FoxTextFileName.Count; i++)
                {
                    // Each fox text entry is the loaded asset's ToString result, taken at the same
                    // index as its path.
                    Htmls.Add(Assets[HtmlPath[i]].ToString());
                    InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FoxText.Add(Htmls[i]);
                }
            }
            //検非違使の場合はこの先//
            else
            {
                for (int i = 0; i < FoxText.Count; i++)
                {
                    InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FoxText.Add(FoxText[i]);
                }

                // The Kebiishi path also sets UseInfoFlag to false on the navigation animator.
                InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().TutorialNaviAnim.GetComponent<Animator>().SetBool("UseInfoFlag", false);

            }
        }
        //妖狐案内のアセットバンドル化//

        public void CallAfterBattleBandleLoad()
        {
            StartCoroutine(AfterBattleBundleLoad());
        }
        
        /// <summary>
        /// Waits for the common item sprites, then loads the result animation, the clear and
        /// clear-over images and, if isMovie is set, the movie prefab. It then builds the result
        /// object under Panel. The movie path joins episode, field, layer and square with
        /// underscores, so 6, 4, 2 and 14 give swr_movie_6_4_2_14.prefab.
        /// </summary>
        IEnumerator AfterBattleBundleLoad()
        {
            yield return StartCoroutine(GetComponent<CommonItemManager>().initCommonSpriteWithoutAssets());

            List<String> BundleList = new List<string>();
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();

            string ImagePath = AssetPathUtil.GetResultImagePath();
            string ResultPath = "Touken/Prefabs/Effects/Battle/AfterBattle/SystemAddResultAnimationContent.prefab";
            string ClearTextPath = string.Empty;
            string ClearOverTextPath = string.Empty;
            string AfterBattleMoviePath = "Touken/Prefabs/Effects/Battle/AfterBattle/swr_movie_";
            AfterBattleMoviePath = AfterBattleMoviePath + PlayerData.episode_id + "_" + PlayerData.field_id + "_" + PlayerData.layer_num + "_" + NowSquareId + ".prefab";

            // A finished event uses the event clear images. Otherwise layer 3 uses the stage clear
            // images and every other layer uses the battle clear images.
            if (IsEventMap && this.isEventFinish)
            {
                ClearTextPath = ImagePath + "Event_Clear.png";
                ClearOverTextPath = ImagePath + "Event_Clear_Over.png";
            }
            else
            {
                if (PlayerData.layer_num != 3)
                {
                    ClearTextPath = ImagePath + "Battle_Clear.png";
                    ClearOverTextPath = ImagePath + "Battle_Clear_Over.png";
                }
                else
                {
                    ClearTextPath = ImagePath + "Stage_Clear.png";
                    ClearOverTextPath = ImagePath + "Stage_Clear_Over.png";
                }
            }
            if (isMovie)
            {
                BundleList.Add(AfterBattleMoviePath);
            }
            BundleList.Add(ResultPath);
            BundleList.Add(ClearTextPath);
            BundleList.Add(ClearOverTextPath);
            
            StartCoroutine(SceneManager.Instance.ProgressCheck(false));
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));

            GameObject ResultContent = Assets[ResultPath] as GameObject;
            if (isMovie)
            {
                AfterBattleMoviePrefab = Assets[AfterBattleMoviePath] as GameObject;
            }
            Sprite ClearTextImage = Assets[ClearTextPath] as Sprite;
            Sprite OverTextImage = Assets[ClearOverTextPath] as Sprite;
            // The result object stays inactive while its sprites, parent link and event flag are
            // set, and is activated only at the end.
            GameObject ResultInstance = InstantiatePrefabToCanvas(ResultContent);
            ResultInstance.SetActive(false);

            KyotoFinalResult Result = ResultInstance.GetComponent<KyotoFinalResult>();

            Result.TextObject.sprite = ClearTextImage;
            Result.OverTextObject.sprite = OverTextImage;
            ResultInstance.GetComponent<KyotoFinalResult>().QuestMapObj = this.gameObject;

            if (!IsEventMap)
            {
                ResultInstance.GetComponent<KyotoFinalResult>().IsEvent_Power = false;
            }
            else
            {
                ResultInstance.GetComponent<KyotoFinalResult>().IsEvent_Power = true;
            }

            ResultInstance.SetActive(true);
        }
        //以下ムービーに関するメソッド//

        private GameObject MovieIns;
        //ムービー表示用のオブジェクトを作成
        public void InstantiateMovie()
        {
            String NumberData = PlayerData.episode_id.ToString() + PlayerData.field_id.ToString() + PlayerData.layer_num.ToString() + NowSquareId.ToString();

            if( this.EscapeFileName.Contains(NumberData) )
            {
                MovieIns = InstantiatePrefabToObject(AfterBattleMoviePrefab, Horse);
            }
            else
            {
                MovieIns = InstantiatePrefabToCanvas(AfterBattleMoviePrefab);
            }

            MovieIns.GetComponent<AfterBattleMovieScript>().QuestMapObj = gameObject;
        }

        public void FinishFoxAction()
        {
            gameObject.GetComponent<Animator>().SetTrigger("FinishFox");
        }

        //CleanUpのpostイベント用にクローンの部分を削除
        public void RemoveCloneFromName(GameObject obj)
        {
            obj.transform.name = obj.transform.name.Replace("(Clone)", String.Empty);
        }

        /// <summary>
        /// Counts filled party slots 1 to 6 by serial_id and draws a random index below that count.
        /// It returns the MemberInfo entry at that position in key order, so 4 filled slots give
        /// one of the first four entries. With no filled slot Next(0) returns 0, and an empty
        /// MemberInfo throws.
        /// </summary>
        private JsonData SelectItemEventCharacter()
        {
            System.Random rand = new System.Random();
            int serialIdCount = 0;
            for (int pos = 1; pos <= 6; pos++)
            {
                if (this.PlayerData.PartyInfo[pos.ToString()]["serial_id"] != null)
                {
                    serialIdCount += 1;
                }
            }
            int data = rand.Next(serialIdCount);

            List<string> Keys = new List<string>();
            foreach (string key in this.PlayerData.MemberInfo.Keys)
            {
                Keys.Add(key);
            }
            return this.PlayerData.MemberInfo[Keys[data]];
        }

        //ダメージ状態かのチェック//
        private bool SecretaryInjuryCheck(int hp, int hp_max)
        {
            bool InjuryFlag = false;

            if (this.examFlag)
            {
                InjuryFlag = false;
            }
            else 
            {
                int CheckValue = SwordData.DamageCheck(hp, hp_max);
                if (CheckValue >= 1)
                {
                    InjuryFlag = true;
                }
                else if (CheckValue <= 0)
                {
                    InjuryFlag = false;
                }
            }
            return InjuryFlag;
        }

        /// <summary>
        /// A cached id sets the background at once. An uncached id starts a load that caches the
        /// sprite and sets it when done.
        /// </summary>
        private void SetBattleMap(int image_id)
        {
            if (BattleMapDic.ContainsKey(image_id))
            {
                BattleBG.GetComponent<Image>().sprite = BattleMapDic[image_id];
            }
            else
            {
                StartCoroutine(LoadBattleMap(image_id));
            }
        }

        /// <summary>
        /// The bundle is battlemap plus the id, and the asset name pads the id to six digits, so 25
        /// gives 000025.png.
        /// </summary>
        IEnumerator LoadBattleMap(int image_id)
        {
            List<string> BundleList = new List<string>();
            BundleList.Add("battlemap" + image_id);

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            yield return StartCoroutine(AssetBundleManager.Instance.Load(BundleList, Assets));

            Sprite battlemap = Assets["Touken/Textures/BackGrounds/Battles/" + string.Format("{0:D6}", image_id) + ".png"] as Sprite;

            BattleMapDic.Add(image_id, battlemap);
            BattleBG.GetComponent<Image>().sprite = BattleMapDic[image_id];
        }

        /// <summary>
        /// Episodes below 6 all read from the questmap1-1 bundle, but the asset name still uses the
        /// real episode and field. For example, 3 and 2 load Maps/3-2.png from questmap1-1.
        /// </summary>
        IEnumerator SetQuestMap(int episode_id, int field_id)
        {
            List<string> BundleList = new List<string>();

            if (episode_id < 6)
            {
                BundleList.Add("questmap1-1");
            }
            else
            {
                BundleList.Add("questmap" + episode_id + "-" + field_id);
            }

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            yield return StartCoroutine(AssetBundleManager.Instance.Load(BundleList, Assets));

            Sprite questmap = Assets["Touken/Textures/BackGrounds/Maps/" + episode_id + "-" + field_id + ".png"] as Sprite;
            MapBG.GetComponent<Image>().sprite = questmap;
        }

        //クエストマップを構成するオブジェクトの初期化
        IEnumerator InitializeQuestMap()
        {
            yield return StartCoroutine(BundleLoad());

            List<string> BundleList = new List<string>();
            SceneManager.Instance.BackKeyControl.IsEnable = false;

            // Event maps with a non-zero event field, and episode 6 field 4, use a layered map
            // whose name includes a layer number. Other normal maps use one map per field.
            bool layerFlag = false;
            if ( IsEventMap && PlayerData.event_field_id != 0 ){
                layerFlag = true;
            }
            else if (PlayerData.episode_id == 6 && PlayerData.field_id == 4)
            {
                layerFlag = true;
            }
            else
            {
                layerFlag = false;
            }

            int layerNum = getEventMapNum();

            // The names follow a fixed pattern: eventmaptype plus type-field-layer, roadmap plus
            // episode-field-layer, or roadmap plus episode-field. For example, episode 6 field 4
            // layer 2 gives roadmap6-4-2, and the prefab path below uses underscores,
            // RoadMap6_4_2.
            string BundleName = String.Empty;
            if (IsEventMap)
            {
                this.pre_event_layer_num = PlayerData.event_layer_num;
                BundleName = "eventmaptype"+EventMasterTable.GetEventQuestType(PlayerData.event_id)+"-" + PlayerData.event_field_id + "-" + layerNum;
                EventMapAssetPath = BundleName;
            }
            else if( layerFlag ){
                BundleName = "roadmap" + PlayerData.episode_id + "-" + PlayerData.field_id + "-" + PlayerData.layer_num;
            }
            else
            {
                BundleName = "roadmap" + PlayerData.episode_id + "-" + PlayerData.field_id;
            }

            BundleList.Add(BundleName);
            BundleList.Add("shaders");

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();

            AssetBundleManager.Instance.InitCount(BundleList);

            StartCoroutine(SceneManager.Instance.ProgressCheck(false));
            yield return StartCoroutine(AssetBundleManager.Instance.Load(BundleList, Assets));
            // Clears the global iTween path registry before the new map's TweenPathManager
            // initializes, so paths from an earlier map are not used.
            iTweenPath.paths.Clear();

            if (IsEventMap)
            {
                RoadMapPrefab = Assets["Touken/Prefabs/Effects/Map/EventMapType"+EventMasterTable.GetEventQuestType(PlayerData.event_id)+"_" + PlayerData.event_field_id + "_" + layerNum + ".prefab"] as GameObject;
            }
            else if( layerFlag ){
                RoadMapPrefab = Assets["Touken/Prefabs/Effects/Map/RoadMap" + PlayerData.episode_id + "_" + PlayerData.field_id + "_" + PlayerData.layer_num + ".prefab"] as GameObject;
            }
            else
            {
                RoadMapPrefab = Assets["Touken/Prefabs/Effects/Map/RoadMap" + PlayerData.episode_id + "_" + PlayerData.field_id + ".prefab"] as GameObject;
            }

            PinSpotShader = Assets["Touken/Shaders/PinSpot.shader"] as Shader;

            MapBG = RoadMapPrefab;
            RoadMapObj = InstantiatePrefabToCanvas(RoadMapPrefab);
            RoadMapObj.transform.SetParent(RoadMapContent.transform);
            // First sibling draws the map behind the other children of RoadMapContent.
            RoadMapObj.transform.SetAsFirstSibling();

            TweenPathManager mgr = RoadMapObj.GetComponent<TweenPathManager>();
            mgr.Initialize();
            // Horse moves onto the new map's path layer and starts at the first point of the first
            // path.
            Horse.transform.SetParent(RoadMapObj.GetComponent<Squares>().PathContent.transform, false);
            Horse.GetComponent<RectTransform>().anchoredPosition = mgr.hingeJoints[0].path[0].anchoredPosition;

            // ViewChange されたら Destroy するオブジェクトを登録する
            UIViewManager.ViewChangeDestroyList.Add(RoadMapObj);

            int[] hitory;

            if (IsEventMap)
            {
                hitory = SallyData.event_sally.history;
            }
            else
            {
                hitory = SallyData.sally.history;
            }

            // Each history id is matched to a square GameObject by name and coloured by its
            // category. An id with no matching child is skipped.
            foreach (int num in hitory)
            {
                foreach (Transform trans in RoadMapObj.GetComponent<Squares>().PointContent.transform)
                {
                    if (num.ToString() == trans.gameObject.name)
                    {
                        if (IsEventMap)
                        {
                            RoadMapObj.GetComponent<Squares>().SetSquareColor(EventSquareMasterTable.getData(PlayerData.event_id, PlayerData.event_field_id,PlayerData.event_layer_num, num).Category, trans);
                        }
                        else
                        {
                            RoadMapObj.GetComponent<Squares>().SetSquareColor(FieldSquareMasterTable.getData(PlayerData.episode_id, PlayerData.field_id, num).Category, trans);
                        }
                    }
                }
            }

            tutorial.Initialize();
            SceneManager.Instance.FadeIn();
            // The map's own fade-in object is shown only when the loading logo is not up.
            if (!SceneManager.Instance.LoadingLogoFlag)
            {
                StartFadeInContent.SetActive(true);
            }

            // Episode 6 fields 1 and 3 may show their tutorials. Those methods set FinishTutorial
            // when the tutorial is already done. Every other field sets it here.
            if (PlayerData.episode_id == 6 && PlayerData.field_id == 1)
            {
                CheckTutorial6_1();
            }
            else if (PlayerData.episode_id == 6 && PlayerData.field_id == 3)
            {
                CheckTutorial6_3();
            }
            else
            {
               gameObject.GetComponent<Animator>().SetBool("FinishTutorial", true);
            }

            //シナリオがない時//
            if (IsEventMap)
            {
                if (SallyData.event_sally.scene.Length == 0)
                {
                    gameObject.GetComponent<Animator>().SetBool("FinishScenePlay", true);
                }
            }
            else
            {
                if (SallyData.sally.scene.Length == 0)
                {
                    gameObject.GetComponent<Animator>().SetBool("FinishScenePlay", true);
                }
            }
            //シナリオがない時//
        }

        /// <summary>
        /// On event maps returns the event layer master's Category, or 0 when no row exists. On
        /// normal maps returns layer_num. The value picks the event map bundle and prefab name.
        /// </summary>
        private int getEventMapNum(){
            int ret = 0;

            if( IsEventMap == true ){

                EventLayerMaster eventLayer = EventLayerMasterTable.getData(PlayerData.event_id, PlayerData.event_field_id, PlayerData.event_layer_num);
                if( eventLayer != null ){
                    ret = eventLayer.Category;
                }
            }
            else{
                ret = PlayerData.layer_num;
            }

            return ret;
        }

        public void CallPlayScenes()
        {
            StartCoroutine(PlayScenes());
        }

        /// <summary>
        /// Plays the sally's opening scenes in order. On normal maps it first gives AdvManager a
        /// Base_id to sword_id map of the current party, and sets it back to empty after the
        /// scenes. Two party members with the same Base_id make Dictionary.Add throw.
        /// FinishScenePlay is set at the end on both paths.
        /// </summary>
        public IEnumerator PlayScenes()
        {
            if (IsEventMap)
            {
                //イベント//
                foreach (var id in SallyData.event_sally.scene)
                {
                    yield return StartCoroutine(AdvManager.Instance.AdvSceneStart(Int32.Parse(id), false));
                }
            }
            else
            {
                //通常//
                int base_id;
                Dictionary<int, int> partyDataDic = new Dictionary<int, int>();
                for (int i = 1; i <= 6; i++)
                {
                    if (this.PlayerData.PartyInfo[i.ToString()]["sword_id"] != null)
                    {
                        base_id = SwordMasterTable.getData(int.Parse(this.PlayerData.PartyInfo[i.ToString()]["sword_id"].ToString())).Base_id;
                        partyDataDic.Add(base_id, int.Parse(this.PlayerData.PartyInfo[i.ToString()]["sword_id"].ToString()));
                    }
                }
                SingletonMonoBehaviour<AdvManager>.Instance.partyDataDic = partyDataDic;

                foreach (var id in SallyData.sally.scene)
                {
                    yield return StartCoroutine(AdvManager.Instance.AdvSceneStart(Int32.Parse(id), false));
                }

                SingletonMonoBehaviour<AdvManager>.Instance.partyDataDic = new Dictionary<int, int>();

            }
            gameObject.GetComponent<Animator>().SetBool("FinishScenePlay", true);
        }

        /// <summary>
        /// Shows the 6-3 text window and records the tutorial bit on the server. FinishTutorial is
        /// then set later by DestroyTutorial6_3. Adding the bit to the current value works like
        /// setting it because the bit is known to be clear, so 5 plus bit 8 gives 13.
        /// </summary>
        private void CheckTutorial6_3()
        {
            if (!Tutorial.Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_STAGE_6_FIELD_3_RELEASE))
            {
                Tutorial6_3Obj = InstantiatePrefabToCanvas(ADVText6_3);
                Tutorial6_3Obj.GetComponent<TutorialTextWindowScript>().ScriptObj = this.gameObject;
                int bitTutorial = System.Convert.ToInt32(Tutorial.Tutorial.TUTORIAL_STAGE_6_FIELD_3_RELEASE);
                bitTutorial += this.PlayerData.tutorial;
                StartCoroutine(this.UpdateTutorialFlag(bitTutorial));
            }
            else
            {
                gameObject.GetComponent<Animator>().SetBool("FinishTutorial", true);
            }
        }

        //6-3チュートリアルを削除
        public void DestroyTutorial6_3()
        {
            gameObject.GetComponent<Animator>().SetBool("FinishTutorial", true);
            Destroy(Tutorial6_3Obj);
        }

        /// <summary>
        /// Shows the 6-1 tutorial and records its bit the same way as the 6-3 case. FinishTutorial
        /// is left for the tutorial objects to set.
        /// </summary>
        private void CheckTutorial6_1()
        {
            if (!Tutorial.Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_STAGE_6_RELEASE))
            {
                InstantiateTutorial6_1();
                int bitTutorial = System.Convert.ToInt32(Tutorial.Tutorial.TUTORIAL_STAGE_6_RELEASE);
                bitTutorial += this.PlayerData.tutorial;
                StartCoroutine(this.UpdateTutorialFlag(bitTutorial));

            }
            else
            {
                gameObject.GetComponent<Animator>().SetBool("FinishTutorial", true);
            }
        }

        /// <summary>
        /// Sends the new tutorial value and stores the value the server returns, so PlayerData
        /// follows the server and not the locally added sum.
        /// </summary>
        private IEnumerator UpdateTutorialFlag(int tutorial_bit)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("tutorial", tutorial_bit.ToString());

            this.toukenAppServerRequest = new ToukenAppServerRequest(this);
            yield return StartCoroutine(this.toukenAppServerRequest.api("/tutorial/update", dic));
            JsonData UpdateResponse = (JsonData)this.toukenAppServerRequest.getReceiveJsonData();
            string res = UpdateResponse["tutorial"].ToString();
            this.PlayerData.tutorial = int.Parse(res);
        }

        /// <summary>
        /// Links the 6-1 tutorial and its text box both ways, so each can reach the other and the
        /// quest map.
        /// </summary>
        private void InstantiateTutorial6_1()
        {
            GameObject Tutorial6_1 = UnityEngine.Object.Instantiate(Tutorial6_1Prefab);
            GameObject ADVText = InstantiatePrefabToCanvas(this.ADVTextPrefab);
            Tutorial6_1.GetComponent<Touken.Tutorial.QuestMap6_1>().ADVTextBox = ADVText;
            Tutorial6_1.GetComponent<Touken.Tutorial.QuestMap6_1>().QuestMap = this.gameObject;
            ADVText.GetComponent<TutorialTextWindowScript>().ScriptObj = Tutorial6_1;
        }

        /// <summary>
        /// Turns off the parent's Toggle and hides both advantage frames under Parent. It also
        /// hides every child of Parent's grandparent whose name contains Fix.
        /// </summary>
        public void ResetFormationBackGround(GameObject Parent)
        {
            Parent.transform.parent.GetComponent<Toggle>().isOn = false;

            foreach(Transform transform in Parent.transform)
            {
                if (transform.name == "AdvantageousFrame")
                {
                    transform.gameObject.SetActive(false);
                }

                if (transform.name == "DisadvantageFrame")
                {
                    transform.gameObject.SetActive(false);
                }
            }
            foreach(Transform transform in Parent.transform.parent.transform.parent)
            {
                if (transform.name.IndexOf("Fix") != -1)
                {
                    transform.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Shows only the frame that matches advantage and does not hide the other one, so
        /// ResetFormationBackGround is needed between calls.
        /// </summary>
        public void SetFormationBackGround(GameObject Parent, bool advantage)
        {
            foreach (Transform transform in Parent.transform)
            {
                if (advantage)
                {
                    if (transform.name == "AdvantageousFrame")
                    {
                        transform.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (transform.name == "DisadvantageFrame")
                    {
                        transform.gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// A dice value of 0 skips the dice animation and goes straight to EndDice. Any other value
        /// is passed to the dice Animator.
        /// </summary>
        public void StartDice()
        {
            if (this.APIValue.QuestMap.dice != 0)
            {
                GameObject DicePref = InstantiatePrefabToCanvas(this.DicePrefab);
                DicePref.GetComponent<DiceController>().ScriptObj = this.gameObject;
                DicePref.GetComponent<Animator>().SetInteger("Dice", this.APIValue.QuestMap.dice);
                DicePref.GetComponent<Animator>().SetBool("StartDice", true);
            }
            else
            {
                EndDice();
            }

        }

        public void EndDice()
        {
            GetComponent<Animator>().SetBool("Move", true);
        }

        public void StartBattle(int formation_id)
        {
            StartCoroutine(TestBattle(formation_id));
        }

        public void ReturnQuestTop()
        {
            GetComponent<Animator>().SetBool("Return", true);
        }

        /// <summary>
        /// The zoom handler scales RoadMapContent uniformly by v, the alpha handler sets its
        /// CanvasGroup alpha, and the complete handler hides the map. ResetBackGroundMap undoes all
        /// three.
        /// </summary>
        void ZoomUpHandler(float v)
        {
            RoadMapContent.GetComponent<RectTransform>().localScale = new Vector3(v, v, v);
        }

        void AlphaHandler(float v)
        {
            RoadMapContent.gameObject.GetComponent<CanvasGroup>().alpha = (v);
        }

        void ZoomUpComplete()
        {
            RoadMapObj.SetActive(false);
        }

        public void ResetBackGroundMap()
        {
            RoadMapContent.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            RoadMapContent.gameObject.GetComponent<CanvasGroup>().alpha = (1);
            if (RoadMapObj != null) 
            {
                RoadMapObj.SetActive(true);
            }
        }

        /// <summary>
        /// Saves the new instance's local scale and anchoredPosition, then reparents it under Panel
        /// with worldPositionStays false and reapplies both. The instance keeps the prefab's layout
        /// values whatever the parent's scale. The prefab must have a RectTransform.
        /// </summary>
        GameObject InstantiatePrefabToCanvas(GameObject prefab)
        {
            GameObject prefabInstance = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
            
            Vector3 scale = prefabInstance.transform.localScale;
            Vector2 anchoredPosition = prefabInstance.GetComponent<RectTransform>().anchoredPosition;
            //親の設定と、localPositionが0になるように再設定//
            prefabInstance.transform.SetParent(this.Panel.transform, false);

            prefabInstance.transform.localScale = scale;
            prefabInstance.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;

            return prefabInstance;
        }

        /// <summary>
        /// Same steps as InstantiatePrefabToCanvas, but under the given parent.
        /// </summary>
        GameObject InstantiatePrefabToObject(GameObject prefab, GameObject parent)
        {
            GameObject prefabInstance = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;

            Vector3 scale = prefabInstance.transform.localScale;
            Vector2 anchoredPosition = prefabInstance.GetComponent<RectTransform>().anchoredPosition;
            //親の設定と、localPositionが0になるように再設定//
            prefabInstance.transform.SetParent(parent.transform, false);

            prefabInstance.transform.localScale = scale;
            prefabInstance.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;

            return prefabInstance;
        }

        /// <summary>
        /// Tweens the piece's x scale from its current value to angle over 0.5 seconds. Going from
        /// 1 to -1 mirrors the piece horizontally. ReverseHandler then moves the piece along the
        /// saved path.
        /// </summary>
        public void ReverseHorse(string PathName, float angle)
        {
            ReversePathName = PathName;
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from", Horse.GetComponent<PieceIconContentScript>().PieceEventContent.GetComponent<RectTransform>().localScale.x,
                    "to", angle,
                    "time", 0.5f,
                    "onupdate", "ReverseHorseStart",
                    "oncomplete", "ReverseHandler",
                    "oncompletetarget", gameObject
                )
            );
        }

        public void ReverseHorseStart(float value)
        {
            Horse.GetComponent<PieceIconContentScript>().PieceEventContent.GetComponent<RectTransform>().localScale = new Vector3(value, 1f, 1f);
        }

        public void ReverseHandler()
        {
            StartCoroutine(PlayTween(ReversePathName));
        }


        public void MoveHandler(string PathName)
        {
            StartCoroutine(PlayTween(PathName));
        }

        /// <summary>
        /// Sets Horse as the moved object on each call, waits for the path tween, then runs
        /// CompleteHandler for the arrival square.
        /// </summary>
        public IEnumerator PlayTween(string PathName)
        {
            TweenPathManager mgr = RoadMapObj.GetComponent<TweenPathManager>();
            mgr.MoveObj = Horse;
            yield return StartCoroutine(mgr.Tween(PathName));
            CompleteHandler();
        }

        public void NewStageButtonNext()
        {
            GetComponent<Animator>().SetBool("WaitTap", true);
        }

        /// <summary>
        /// On arrival, colours the square unless the sally history loaded at map start already has
        /// it, then sets IconEffect to the square's category.
        /// </summary>
        public void CompleteHandler()
        {
            bool comp;
            if (IsEventMap)
            {
                comp = SallyData.event_sally.history.Contains(this.APIValue.QuestMap.square_id);
            }
            else
            {
                comp = SallyData.sally.history.Contains(this.APIValue.QuestMap.square_id);
            }
            if (!comp)
            {
                foreach (Transform trans in RoadMapObj.GetComponent<Squares>().PointContent.transform)
                {
                    if (trans.gameObject.name == this.APIValue.QuestMap.square_id.ToString())
                    {
                        if (IsEventMap)
                        {
                            RoadMapObj.GetComponent<Squares>().SetSquareColor(EventSquareMasterTable.getData(
                                PlayerData.event_id,
                                PlayerData.event_field_id,
                                PlayerData.event_layer_num,
                                this.APIValue.QuestMap.square_id).Category, trans);
                        }
                        else
                        {
                            RoadMapObj.GetComponent<Squares>().SetSquareColor(FieldSquareMasterTable.getData(
                                PlayerData.episode_id,
                                PlayerData.field_id,
                                PlayerData.layer_num,
                                this.APIValue.QuestMap.square_id).Category, trans);
                        }
                    }
                }
            }

            int Category = 0;
            if (IsEventMap)
            {
                Category = EventSquareMasterTable.getData(
                    PlayerData.event_id,
                    PlayerData.event_field_id,
                    PlayerData.event_layer_num,
                    this.APIValue.QuestMap.square_id).Category;
            }
            else
            {
                Category = FieldSquareMasterTable.getData(
                    PlayerData.episode_id,
                    PlayerData.field_id,
                    PlayerData.layer_num,
                    this.APIValue.QuestMap.square_id).Category;
            }

            GetComponent<Animator>().SetInteger("IconEffect", Category);
            
        }

        public void StartKebiishiADV()
        {
            StartCoroutine(ExecuteADVManager());
        }

        /// <summary>
        /// Plays the powerful-encounter ADV for the current episode and field, then fires ENDADV.
        /// </summary>
        private IEnumerator ExecuteADVManager()
        {
            yield return StartCoroutine(AdvManager.Instance.AdvPowerfulStart(PlayerData.episode_id, PlayerData.field_id));
            this.GetComponent<Animator>().SetTrigger("ENDADV");
        }
        

        /// <summary>
        /// Builds the pre-battle scene. Category 3 on episode 5 field 4 or episode 6 field 4 plays
        /// the boss BGM. Other squares play the BattleBGM set by setSquareBgm. A formation_id of 0
        /// marks the scout as failed. Otherwise the enemy formation name is shown and advantage is
        /// applied. PreBattle and the battle script get references to each other.
        /// </summary>
        public void InstantiatePreBattle()
        {
            int Category = 0;
            if (IsEventMap)
            {
                Category = EventSquareMasterTable.getData(
                    PlayerData.event_id,
                    PlayerData.event_field_id,
                    PlayerData.event_layer_num,
                    this.APIValue.QuestMap.square_id).Category;
            }
            else
            {
                Category = FieldSquareMasterTable.getData(
                    PlayerData.episode_id,
                    PlayerData.field_id,
                    PlayerData.layer_num,
                    this.APIValue.QuestMap.square_id).Category;
            }

            Boolean BossFlag = false;
            if (PlayerData.episode_id == 5 && PlayerData.field_id == 4 && Category == 3)
            {
                BossFlag = true;
            }
            if (PlayerData.episode_id == 6 && PlayerData.field_id == 4 && Category == 3)
            {
                BossFlag = true;
            }

            if (BossFlag)
            {
                SoundManager.Instance.PlayBGM(BossBattleBgm);
            }
            else
            {
                SoundManager.Instance.PlayBGM(BattleBGM);
            }
            
            SoundManager.Instance.PlayVoice(ScoutVoice);

            this.PreBattle = InstantiatePrefabToCanvas(PreBattlePrefab);
            this.PreBattle.GetComponent<Animator>().SetBool("isTutorial", this.checkTutorial.isTutorial);

            this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>().SearchLightObject.GetComponent<MathSinScript>().ScreenCamera = this.ScreenCamera;
            this.FormationText = this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>().FormationText;

            // Clones the hidden search instance made by BundleLoad and activates the clone inside
            // the pre-battle search area.
            GameObject EnemyChar = Instantiate(EnemySearchCharPref);
            EnemyChar.SetActive(true);
            EnemyChar.transform.SetParent(this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>().SearchEnemyContentParent.transform, false);
            
            if (this.APIValue.QuestMap.scout.formation_id == 0)
            {
                this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>().SearchLightObject.GetComponent<MathSinScript>().ScoutScuccessFlag = false;
            }
            else
            {
                this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>().SearchLightObject.GetComponent<MathSinScript>().ScoutScuccessFlag = true;
                this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>().EnemyFormationText.GetComponent<Text>().text = FormationMasterTable.getData(this.APIValue.QuestMap.scout.formation_id).Formation_name;
                this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>().SetAdvantage(this.APIValue.QuestMap.scout.formation_id);
            }
            
            
            
            this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>().ScriptObj = this.gameObject;
            this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>().SearchLightObject.GetComponent<MathSinScript>().ScreenCamera = this.ScreenCamera;
            this.PreBattle.GetComponent<Animator>().SetBool("QuestFlag", true);
            this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>().BattleScriptObj = this.BattleScript;
            this.BattleScript.GetComponent<BattleScript>().PreBattle = this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>();
            this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>().SearchLightObject.GetComponent<MathSinScript>().ShaderObj.material.shader = this.PinSpotShader;
        }

        public void callAudioIsPlaying()
        {
            StartCoroutine(AudioIsPlaying());
        }

        /// <summary>
        /// Finds objects tagged PlayOneShot(Voice) and waits for each to stop playing in turn, then
        /// fires PlayingVoice. A destroyed object or a missing AudioSource ends the checks early,
        /// but the trigger still fires. With no tagged objects it fires in the same frame.
        /// </summary>
        private IEnumerator AudioIsPlaying()
        {
            //タグから該当オブジェクトを取得
            GameObject[] soundObjs = GameObject.FindGameObjectsWithTag("PlayOneShot(Voice)");

            foreach (var soundObj in soundObjs)
            {
                if (!soundObj)
                    break;

                AudioSource audio = soundObj.GetComponent<AudioSource>();

                if (!audio)
                    break;

                //再生し終わるまで以下のループを無限に実行
                while (audio && audio.isPlaying)
                    yield return null;
            }
            this.gameObject.GetComponent<Animator>().SetTrigger("PlayingVoice");
            yield break;
        }

        /// <summary>
        /// Unloads what BundleLoad and setBonusChara listed, leaving PreBattle, tutorial prefabs,
        /// the boss BGM and, during the battle tutorial, the select sound loaded.
        /// </summary>
        public void UnloadAssets() 
        {
            AssetBundleManager.Instance.BundleListUnload(UnloadList);
        }

        public void PlayItemGetVoice()
        {
            SoundManager.Instance.PlayVoice(ItemGetVoice);
        }

        public void PlayBossVoice()
        {
            SoundManager.Instance.PlayVoice(BossVoice);
        }

        /// <summary>
        /// Acts only when InstantiatePreBattle has made a pre-battle object. It passes the result
        /// script along and calls setActive on the result tutorial object.
        /// </summary>
        public void InstantiateQuestResult()
        {
            if (this.PreBattle != null)
            {
                this.PreBattle.GetComponent<Touken.PreBattle.PreBattle>().BattleResultScriptObj = this.BattleResultScript;
                this.BattleResultScript.GetComponent<Touken.QuestResult.QuestResultScriptManager>().CheckTutorialPrefab.GetComponent<Touken.Tutorial.QuestMap_1>().setActive();
            }
        }

        /// <summary>
        /// Chooses the event or normal pre-sally fox data by event_id. checkEventTutrialAfter
        /// always uses the event after-sally data.
        /// </summary>
        public void checkEventTutrial()
        {
            this.Playerconf = ConfManager.Instance.PlayerData;
            if( 0 < this.Playerconf.event_id){
                this.checkEventTutrialWithJsonData(this.Playerconf.event_sally_data);
            }else{
                this.checkEventTutrialWithJsonData(this.Playerconf.sally_data);
            }
        }

        public void checkEventTutrialAfter()
        {
            this.Playerconf = ConfManager.Instance.PlayerData;
            this.checkEventTutrialWithJsonData(this.Playerconf.event_sally_data_after);
        }

        /// <summary>
        /// Null, empty or {} data shows the blink and tap prompts and returns. Otherwise the data
        /// is wrapped as an info field and mapped to SallyInfoData, and APIValue.QuestMap becomes a
        /// fresh object whose powerful part has default values. If GetFoxText accepts the info,
        /// InfoFoxSally is raised and the prompts are hidden until FoxSallyCompHandler shows them
        /// again.
        /// </summary>
        private void checkEventTutrialWithJsonData(JsonData info)
        {
            if( info == null || info.Count < 1 || info.ToString() == "{}"){
                this.BlinkImage.SetActive(true);
                this.TapToNext.SetActive(true);
                return;
            }
            SallyInfoData SallyInfoIns;
            JsonData GetJson = new JsonData();
            GetJson["info"] = info;
            SallyInfoIns = JsonMapper.ToObject<SallyInfoData>(GetJson.ToJson());
            this.APIValue.QuestMap = new QuestMap();
            this.APIValue.QuestMap.info = new QuestMap.Info[SallyInfoIns.info.Length];
            this.APIValue.QuestMap.powerful = new QuestMap.Powerful();
            if (SallyInfoIns.info == null || SallyInfoIns.info.Length == 0 || info.Count < 1 || info.ToString() == "{}")
            {
                this.BlinkImage.SetActive(true);
                this.TapToNext.SetActive(true);
                return;
            }
            QuestMap.Info[] InfoArray = new QuestMap.Info[SallyInfoIns.info.Length];
            for(int i=0; i < SallyInfoIns.info.Length; i++)
            {
                SallyInfoData.Info Info = SallyInfoIns.info[i];
                QuestMap.Info plusInfo = new QuestMap.Info();
                plusInfo.file_name = Info.file_name;
                plusInfo.type = Info.type;
                InfoArray[i] = plusInfo;
            }

            this.APIValue.QuestMap.info = InfoArray;
            GetFoxText GetFoxTextIns = gameObject.GetComponent<GetFoxText>();
            if (GetFoxTextIns.InfoCheck(this.APIValue.QuestMap.info))
            {
                FoxTextFolderPath = GetFoxTextIns.ReturnFolderPath(this.APIValue.QuestMap.info);
                FoxTextFileName.Clear();
                FoxTextFileName = GetFoxTextIns.ReturnFileName(this.APIValue.QuestMap.info);
                GetComponent<Animator>().SetBool("InfoFoxSally", true);
                this.BlinkImage.SetActive(false);
                this.TapToNext.SetActive(false);
            }else{
                this.BlinkImage.SetActive(true);
                this.TapToNext.SetActive(true);
            }
        }

        /// <summary>
        /// true clears the pre-sally data and false clears the after-sally data, so each is shown
        /// once. It also sets APIValue.QuestMap to null, so later readers need a new ForwardAPI
        /// reply.
        /// </summary>
        public void FoxSallyCompHandler(bool beforeFlg)
        {
            if (beforeFlg)
            {
                this.Playerconf = ConfManager.Instance.PlayerData;
                this.Playerconf.event_sally_data = null;
                this.Playerconf.sally_data = null;
            }
            else if(!beforeFlg)
            {
                this.Playerconf = ConfManager.Instance.PlayerData;
                this.Playerconf.event_sally_data_after = null;
                this.Playerconf.sally_data_after = null;
            }
            this.APIValue.QuestMap = null;
            this.BlinkImage.SetActive(true);
            this.TapToNext.SetActive(true);
        }

        /// <summary>
        /// Scans party slots 1 to PartyInfo.Count and keeps the last one whose Base_id matches the
        /// constant. With matches in slots 2 and 5, slot 5's serial_id is used. Returns null when
        /// no slot matches.
        /// </summary>
        private JsonData SelectItemEventBonusCharacter()
        {
            int sword_pos = 0;
            int selected_pos = 0;
            string serial_id = null;

            for (int pos = 1; pos <= this.PlayerData.PartyInfo.Count; pos++)
            {
                if (this.PlayerData.PartyInfo[pos.ToString()]["sword_id"] != null)
                {
                    int sword_id = int.Parse(this.PlayerData.PartyInfo[pos.ToString()]["sword_id"].ToString());
                    int base_id = SwordMasterTable.getData(sword_id).Base_id;

                    // 刀剣男士が 小判に関するボーナスを持っているかのチェック
                    // (現状は BaseId が 43 の刀剣が小判ボーナスドロップを持つ事のハードコード)
                    if (base_id == KOBAN_BONUS_CHARA_BASE_ID)
                    {
                        selected_pos = pos;
                        serial_id = this.PlayerData.PartyInfo[pos.ToString()]["serial_id"].ToString();
                    }
                }
            }

            if (selected_pos == 0)
            {
                return null;
            }

            return (this.PlayerData.MemberInfo[serial_id]);
        }

        /// <summary>
        /// Reads the square's Bgm_id from the matching master table, loads that BGM and stores it
        /// in BattleBGM.
        /// </summary>
        IEnumerator setSquareBgm()
        {
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();

            int bgm_id;
            if (IsEventMap)
            {
                bgm_id = EventSquareMasterTable.getData(PlayerData.event_id, PlayerData.event_field_id, PlayerData.event_layer_num, this.APIValue.QuestMap.square_id).Bgm_id;
            }
            else{
                bgm_id = FieldSquareMasterTable.getData(PlayerData.episode_id, PlayerData.field_id, PlayerData.layer_num, this.APIValue.QuestMap.square_id).Bgm_id;
            }

            string bgmPath = AssetPathUtil.GetBGMPath(bgm_id);
            List<string> BundleList = new List<string>();
            BundleList.Add(bgmPath);

            StartCoroutine(SceneManager.Instance.ProgressCheck(false));
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));
            BattleBGM = Assets[bgmPath] as AudioClip;

            yield break;
        }

        /// <summary>
        /// Loads the bonus character's sprites, prefab and item voice. It destroys every child
        /// under ItemGetAnimationParent before parenting the new instance there. The paths are
        /// added to UnloadList only if not already present. The sprite is picked by
        /// ItemSwordInjuryFlag.
        /// </summary>
        IEnumerator setBonusChara()
        {
            List<string> BundleList = new List<string>();

            ItemGetNormalSpritePath = AssetPathUtil.GetSwordSpritePath(int.Parse(ItemEventSwordJson["sword_id"].ToString())) + "Talk/" + AssetPathUtil.toPadLeft(int.Parse(ItemEventSwordJson["sword_id"].ToString())) + "_Normal.png";
            ItemGetInjurySpritePath = AssetPathUtil.GetSwordSpritePath(int.Parse(ItemEventSwordJson["sword_id"].ToString())) + "Talk/" + AssetPathUtil.toPadLeft(int.Parse(ItemEventSwordJson["sword_id"].ToString())) + "_Injury.png";

            if (ItemSwordInjuryFlag)
            {
                ItemSwordPrefabPath = AssetPathUtil.GetSwordPrefabPath(int.Parse(ItemEventSwordJson["sword_id"].ToString())) + "Common/Injury.prefab";
            }
            else
            {
                ItemSwordPrefabPath = AssetPathUtil.GetSwordPrefabPath(int.Parse(ItemEventSwordJson["sword_id"].ToString())) + "Common/Normal.prefab";
            }

            BundleList.Add(ItemGetNormalSpritePath);
            BundleList.Add(ItemGetInjurySpritePath);
            BundleList.Add(ItemSwordPrefabPath);

            int ItemEventSwordId = SwordMasterTable.getData(int.Parse(ItemEventSwordJson["sword_id"].ToString())).Base_id;
            String ItemGetVoicePath = VoicePathUtil.GetVoicePath("QuestMap", int.Parse(ItemEventSwordJson["sword_id"].ToString()), 31);
            BundleList.Add(VoicePathUtil.GetVoicePath("QuestMap", int.Parse(ItemEventSwordJson["sword_id"].ToString()), 31));

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            StartCoroutine(SceneManager.Instance.ProgressCheck(false));
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));
            GameObject ItemPref = null;

            ItemPref = (Instantiate(Assets[ItemSwordPrefabPath]) as GameObject);

            // Prefab 削除
            foreach (Transform child in ItemGetAnimationParent.transform)
            {
                Destroy(child.gameObject);
            }

            ItemGetPref = ItemPref;
            ItemPref.transform.SetParent(ItemGetAnimationParent.transform, false);

            if (UnloadList.IndexOf(ItemGetNormalSpritePath) < 0) { UnloadList.Add(ItemGetNormalSpritePath); }
            if (UnloadList.IndexOf(ItemGetInjurySpritePath) < 0) { UnloadList.Add(ItemGetInjurySpritePath); }
            if (UnloadList.IndexOf(ItemSwordPrefabPath) < 0) { UnloadList.Add(ItemSwordPrefabPath); }
            if (UnloadList.IndexOf(ItemGetVoicePath) < 0) { UnloadList.Add(ItemGetVoicePath); }

            if (ItemSwordInjuryFlag)
            {
                ItemGetPref.GetComponent<Image>().sprite = Assets[ItemGetInjurySpritePath] as Sprite;
            }
            else
            {
                ItemGetPref.GetComponent<Image>().sprite = Assets[ItemGetNormalSpritePath] as Sprite;
            }

            ItemGetVoice = Assets[ItemGetVoicePath] as AudioClip;

            yield break;
        }

        /// <summary>
        /// Skips episodes and fields past the newest ones in the field master. With a maximum of
        /// area 7, field 2, the pairs (8,1) and (7,3) are skipped and (7,1) is loaded. It copies
        /// the icon sprites to the new-stage thumbnails and sets NewStage.
        /// </summary>
        public IEnumerator setClearStageMaterial(int episodeId, int fieldId)
        {
            // 作られていないIDの場合はスキップ
            FieldMaster master = FieldMasterTable.getMaxAreaid();
            if (episodeId > master.Area_id)
            {
                yield break;
            }
            if (episodeId == master.Area_id && fieldId > master.Field_id)
            {
                yield break;
            }

            Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

            /* IDは数値文字列が長さ固定で保存されている前提 */
            string era_path = "Touken/Prefabs/FieldIcons/BgEra0" + episodeId
                              + ".prefab";
            string are_path = "Touken/Prefabs/FieldIcons/BgArea"
                              + episodeId + "_" + fieldId + ".prefab";

            AssetBundleManager mgr = SingletonMonoBehaviour<AssetBundleManager>.Instance;
            List<string> list = new List<string>();
            list.Add(era_path);
            list.Add(are_path);
            yield return StartCoroutine(mgr.LoadAssets(list, assets));
            
            GameObject era_obj = assets[era_path] as GameObject;
            GameObject are_obj = assets[are_path] as GameObject;

            this.AddNewStage_EraThum.sprite = era_obj.GetComponent<Image>().sprite;
            this.AddNewStage_AreaThum.sprite = are_obj.GetComponent<Image>().sprite;

            GetComponent<Animator>().SetBool("NewStage", true);
        }

        /// <summary>
        /// Holds ConfManager's PlayerData for the sally fox methods, which clear its data fields.
        /// </summary>
        private PlayerData Playerconf;
        
        private bool beforeInfoflg = false;
        private bool afterInfoFlg = false;

        /// <summary>
        /// Copied from ToukenAppServerRequest in Start.
        /// </summary>
        private bool examFlag = false;

        /// <summary>
        /// Compared with the joined digit string from InstantiateMovie. With no separators,
        /// different ids can give the same string: 1, 12, 3, 4 and 11, 2, 3, 4 both give 11234.
        /// </summary>
        private String[] EscapeFileName = { "6419", "64214" };

        public Image blackImg;
        private float MovieInsAlpha = 1f;
        /// <summary>
        /// Lowers the overlay alpha by 0.05 per frame, starting from MovieInsAlpha and not from the
        /// image's current alpha, so it takes about 20 frames from 1. It then hides the overlay and
        /// sets alpha and MovieInsAlpha back to 1 for the next use. A null blackImg ends it at
        /// once.
        /// </summary>
        IEnumerator fadeOut()
        {
            if (blackImg == null){
                yield break;
            }

            while (this.blackImg.color.a > 0)
            {
                this.MovieInsAlpha -= 0.05f;
                this.blackImg.color = new Color(blackImg.color.r, blackImg.color.g, blackImg.color.b, this.MovieInsAlpha);
                yield return null;
            }
            this.blackImg.gameObject.SetActive(false);
            this.blackImg.color = new Color(blackImg.color.r, blackImg.color.g, blackImg.color.b, 1.0f);
            this.MovieInsAlpha = 1f;
            yield break;
        }

        /// <summary>
        /// Does nothing without a movie instance. Otherwise it shows the black overlay, hides the
        /// movie, clears the reference and fades the overlay out.
        /// </summary>
        public void setMovieInsOff()
        {
            if (this.MovieIns != null)
            {
                this.blackImg.gameObject.SetActive(true);
                this.MovieIns.SetActive(false);
                this.MovieIns = null;

                StartCoroutine(fadeOut());
            }
        }
    }
}
