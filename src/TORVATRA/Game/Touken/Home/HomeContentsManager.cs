/*
 * Drives the home screen from enable to idle. OnEnable picks up the player config, computes the
 * anniversary day count and starts any queued home scenes. Unless the home-move tutorial is
 * running, it requests "/home" from the server and then hands off to BundleLoad. BundleLoad
 * gathers every needed asset bundle path, loads them all in one pass into a path-keyed dictionary,
 * places the secretary sword, background, voices, header and popups, and then calls Initialize.
 * Initialize applies the server JSON and starts NewsChildCheck, which waits for news and
 * anniversary scenes before the greeting voice. The sub-menu slide and the present box run against
 * the same shared conf, json and anniversary statics.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using System.Linq;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Util;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Battle;
using VoxelBusters.NativePlugins;
using TORVATRA.Game.Touken.ADV;
using System;
using TORVATRA.Game.Touken.ViewHelper;
using System.Diagnostics;

namespace TORVATRA.Game.Touken.Home
{
    public class HomeContentsManager : SingletonMonoBehaviour<HomeContentsManager>
    {
        [SerializeField]
        GameObject NormalBgPrefab;
        [SerializeField]
        GameObject VoiceManager;
        [SerializeField]
        public HeaderContentsManager HeaderContentsManager;
        [SerializeField]
        PlayerData conf;
        [SerializeField]
        AudioSource BgmManager;
        [SerializeField]
        GameObject BgContent;
        [SerializeField]
        GameObject CharacterContent;
        [SerializeField]
        GameObject cameraSpaceCanvas;
        [SerializeField]
        GameObject canvasCamera;

        /// <summary>
        /// Read-only access to the serialized canvas camera object, so other code can reach it
        /// without being able to reassign it.
        /// </summary>
        public GameObject CanvasCamera
        {
            get
            {
                return this.canvasCamera;
            }
        }

        public Button presentBtn;
        public GameObject presentPopUpContentPos;
        [SerializeField]
        public GameObject presentPopUpContent;
        public GameObject PopUpContent;
        public GameObject backLayer;
        public GameObject presentNotificationNumber;
        /// <summary>
        /// Count of unreceived presents, taken from the "receive" field of each "/home" response
        /// and lowered locally by DecreasePresentCount between requests.
        /// </summary>
        int presentNum;
        /// <summary>
        /// Bounds compared with CalcElapsedDay.firstAnniversaryDay, where 0 is the day itself. The
        /// calendar window runs from 10 down to -2 inclusive, and the voice and effect window runs
        /// from 0 down to -2. For example, a value of 5 shows the calendar but adds no anniversary
        /// voice, while -1 does both.
        /// </summary>
        const int ANNIVERSARY_START = 10;
        const int ANNIVERSARY_THE_DAY = 0;
        const int ANNIVERSARY_LAST = -2;
        public GameObject globalMenuPos;
        public AudioClip selectionSe;
        public AudioClip pagerClickSe;
        public AudioClip swr_bgm_001;
        public AudioClip swr_bgm_002;
        AudioClip swr_bgm_900;
        public GameObject EventModal;
        /// <summary>
        /// Holds the latest "/home" response. ServerRequestForPresentCount overwrites it, and
        /// Initialize reads resources, presents, mission and duty from it.
        /// </summary>
        public JsonData json;
        ToukenAppServerRequest toukenAppServerRequest;
        public GameObject Sword;
        public Voice CharacterVoice;
        /// <summary>
        /// Set true only once the open tween completes and false once the close tween completes, so
        /// it reflects the settled state rather than the direction of a tween in progress.
        /// </summary>
        bool SubMenuFlg;
        /// <summary>
        /// True while a sub-menu tween runs, so SubMenuObjOpenOrClose ignores taps until
        /// SubMenuOpenMoveEnd or SubMenuCloseMoveEnd clears it.
        /// </summary>
        bool TweenFlag;
        public RectTransform SubMenuTransform;
        /// <summary>
        /// True for the duration of each "/home" request started by this class.
        /// </summary>
        public bool waitingRequest;
        public bool DownLoadFlag = false;
        /// <summary>
        /// Written as a side effect of every SecretaryDamageCheckToPath call, and read later by
        /// SetVoice and NewsChildCheck to choose the damage or touch voice.
        /// </summary>
        bool InjuryFlag = false;
        /// <summary>
        /// Static, so the value outlives this component. CheckAnniversary sets it, PlayScenes
        /// clears it, and NewsChildCheck keeps waiting while it is true.
        /// </summary>
        static bool isAnniversary;                                  // 記念日かどうか
        public Camera SpaceCamera;
        public Camera WorldCamera;
        ShopBilling shopBilling;
        List<BillingProduct> billingProductList;
        public GameObject debugObj;
        public Canvas canvas;
        public GameObject anniversaryCalendarPos;
        GameObject anniversaryCalendar;
        /// <summary>
        /// Static and set as soon as the anniversary scenes start, so re-enabling the home screen
        /// later in the same process does not replay them.
        /// </summary>
        static bool isAnniversaryEffectEnd;


        /// <summary>
        /// 記念日かどうかを返します。
        /// </summary>
        /// <returns></returns>
        public static bool GetIsAnniversary()
        {
            return isAnniversary;
        }


        /// <summary>
        /// Sets waitingRequest for the duration of the request. ProgressCheck is started without
        /// being awaited, so it runs alongside the "/home" call. conf is refreshed from the
        /// response before BundleLoad builds paths from its fields.
        /// </summary>
        IEnumerator ServerRequest()
        {
            // 通知済みお知らせIDを取得
            var news_id = PlayerPrefs.GetString("news_id");
            var PrefNewsList = new List<string>(news_id.Split(','));

            waitingRequest = true;
            toukenAppServerRequest = new ToukenAppServerRequest(this);
            StartCoroutine(SceneManager.Instance.ProgressCheck(true));
            yield return StartCoroutine(toukenAppServerRequest.api("/home", null, true));

            json = toukenAppServerRequest.getReceiveJsonData();
            waitingRequest = false;

            conf.UpdateResourceNum(json);

            // Stores the server's "now" value statically on SwordInfoSprite for code elsewhere to
            // compare times against.
            SwordInfoSprite.mNowTime = json["now"].ToString();
            // Bundle loading waits for the response, because the paths built there depend on conf
            // values such as the secretary, furniture, hp, tutorial and news.
            yield return StartCoroutine(BundleLoad());
        }

        IEnumerator BundleLoad()
        {
            var tutorial = GetComponent<HomeTutorial>();
            // Tutorial state is checked up front so the bundle list can include the right tutorial
            // prefab.
            tutorial.CheckTutorial();

            // 必要なバンドルをバンドルリストに追加しておく
            List<string> BundleList = new List<string>();
            // Each path must be built identically here and at lookup, because the loaded
            // dictionary is keyed by these exact strings.
            string FurniturePath = AssetPathUtil.GetFurnituresPath(conf.furniture_id) + "Furnitures_01_" + AssetPathUtil.toPadLeft(conf.furniture_id) + ".prefab";
            // These three paths each call SecretaryDamageCheckToPath, which also resets InjuryFlag
            // every time. All three therefore resolve to the same "Injury" or "Normal" variant.
            string swordPrefabPath = AssetPathUtil.GetSwordPrefabPath(conf.secretary) + "Common/" + SecretaryDamageCheckToPath() + ".prefab";
            string swordSpritePath = AssetPathUtil.GetSwordSpritePath(conf.secretary) + "Talk/" + AssetPathUtil.toPadLeft(conf.secretary) + "_" + SecretaryDamageCheckToPath() + ".png";
            string swordColliderPath = AssetPathUtil.GetSwordPrefabPath(conf.secretary) + "Common/" + SecretaryDamageCheckToPath() + "Collider.prefab";
            string bgmPath1 = AssetPathUtil.GetBGMPath(1);
            string sePath1 = AssetPathUtil.GetSEPath(3,true);
            string sePath2 = AssetPathUtil.GetSEPath(4,true);
            // 通知と、それぞれのイベント画面モーダル。
            string eventModalPath = AssetPathUtil.GetPrefabPath("Common/EventModal");
            string PresentPopUpContentPath = AssetPathUtil.GetPrefabPath("Home/PresentPopUpContent");
            string AnniversaryCalendarPath = AssetPathUtil.GetPrefabPath("Home/AnniversaryCalendar");
            string bgmPath2 = AssetPathUtil.GetBGMPath(2);
            string bgmPath900 = AssetPathUtil.GetBGMPath(900);
            string questSelectTutorialPath = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviHome_1_NewCanvas");
            string repairTutorial = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviHome_2_NewCanvas");

            // At most one tutorial prefab is queued: the battle one while that step is incomplete,
            // otherwise the repair one while repair-start is incomplete. The news modal is queued
            // only outside the tutorial and only when conf.news is non-null.
            if (tutorial.mTutorialFlg)
            {
                if (!Tutorial.Tutorial.isCompelte((uint)conf.tutorial, Tutorial.Tutorial.TUTORIAL_BATTLE))
                {
                    BundleList.Add(questSelectTutorialPath);
                }
                else if (!Tutorial.Tutorial.isCompelte((uint)conf.tutorial, Tutorial.Tutorial.TUTORIAL_REPAIR_START))
                {
                    BundleList.Add(repairTutorial);
                }
            }
            else if (!tutorial.mTutorialFlg && conf.news != null)
            {
                BundleList.Add(eventModalPath);
            }

            BundleList.Add(FurniturePath);
            BundleList.Add(swordPrefabPath);
            BundleList.Add(swordSpritePath);
            BundleList.Add(swordColliderPath);
            var VoicePathList = SetVoicePath();
            // Voiceパスのバンドルリストを追加
            foreach (var Path in VoicePathList)
            {
                BundleList.Add(Path);
            }
            var HeaderPathList = HeaderContentsManager.HeaderBundlePath();
            //       ヘッダ用のバンドルリスト追加
            foreach (var Path in HeaderPathList)
            {
                BundleList.Add(Path);
            }

            //プレゼントBox
            BundleList.Add(PresentPopUpContentPath);

            //誕生日カレンダー
            if (CalcElapsedDay.firstAnniversaryDay <= ANNIVERSARY_START && CalcElapsedDay.firstAnniversaryDay >= ANNIVERSARY_LAST)
            {
                BundleList.Add(AnniversaryCalendarPath);
            }

            //BGM
            BundleList.Add(bgmPath1);
            BundleList.Add(bgmPath2);
            BundleList.Add(bgmPath900);

            //SE
            BundleList.Add(sePath1);
            BundleList.Add(sePath2);

            // Filled by LoadAssets with one entry per bundle path. Every later indexer lookup
            // needs a path that was added above, otherwise the dictionary throws
            // KeyNotFoundException.
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();

            Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            // 一気にバンドルを読み込んで、辞書にAsset親データを読み込む。
            StartCoroutine(SceneManager.Instance.ProgressCheck(false));
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));
            sw.Stop();

            // Assetsに各データが入っているので、これを展開する
            // プレハブが必要なものはプレハブをバンドルから取得、それ以外はアセットそのもの。
            // 刀剣プレハブ配置
            Sword = Instantiate(Assets[swordPrefabPath]) as GameObject;
            Sword.GetComponent<Image>().sprite = Assets[swordSpritePath] as Sprite;
            GameObject collider = Instantiate(Assets[swordColliderPath]) as GameObject;
            collider.transform.SetParent(Sword.transform, false);
            Sword.tag = "Secretary";


            // 家具プレハブ配置
            GameObject Bg = Instantiate(Assets[FurniturePath]) as GameObject;
            Bg.transform.SetParent(BgContent.transform, false);

            // When the furniture prefab carries a CharacterFilter, its SwordFilter material is
            // applied to the sword image. Otherwise the sword keeps its default material.
            if (Bg.GetComponent<CharacterFilter>() != null)
            {
                Sword.GetComponent<Image>().material = Bg.GetComponent<CharacterFilter>().SwordFilter;
            }
            swr_bgm_001 = Assets[bgmPath1] as AudioClip;
            selectionSe = Assets[sePath1] as AudioClip;
            pagerClickSe = Assets[sePath2] as AudioClip;
            swr_bgm_900 = Assets[bgmPath900] as AudioClip;

            // 刀剣ボイス関係
            CharacterVoice = Sword.AddComponent<Voice>();

            // キャラクター位置の違いを見るため、インスタンス生成前に全削除しておく
            foreach (Transform n in CharacterContent.transform)
            {
                Destroy(n.gameObject);
            }

            Sword.transform.SetParent(CharacterContent.transform, false);
            CharacterVoice.World = SpaceCamera;
            CharacterVoice.voiceFlag = false;

            // Clips must be assigned before CharacterVoice.Initialize runs. The voice paths come
            // from the same list that was queued for loading.
            SetVoice(Assets, VoicePathList);

            CharacterVoice.Initialize();

            DownLoadFlag = true;
            // アセットバンドルの読み込みが終了したらコンテンツ初期化処理を開始
            HeaderContentsManager.Initialize(Assets);
            HeaderContentsManager.headerButton.SE = selectionSe;
            HeaderContentsManager.globalMenu.SE = selectionSe;
            // Kept as the loaded prefab rather than an instance. PopUpContentLoadInitialize clones
            // it on each open.
            presentPopUpContent = Assets[PresentPopUpContentPath] as GameObject;
            swr_bgm_002 = Assets[bgmPath2] as AudioClip;

            if (CalcElapsedDay.firstAnniversaryDay <= ANNIVERSARY_START && CalcElapsedDay.firstAnniversaryDay >= ANNIVERSARY_LAST)
            {
                //誕生日カレンダー
                anniversaryCalendar = Instantiate(Assets[AnniversaryCalendarPath]) as GameObject;
                anniversaryCalendar.transform.SetParent(anniversaryCalendarPos.transform, false);
            }

            // 通知リスト
            if (!tutorial.mTutorialFlg && conf.news != null)
            {
                EventModal = Assets[eventModalPath] as GameObject;
                // The news manager is initialized only when the event modal was loaded, matching
                // the condition used when queueing it.
                yield return StartCoroutine(NewsManager.Instance.Initialize());
            }

            // チュートリアルフラグがたっていれば 
            if (!Tutorial.Tutorial.isCompelte((uint)conf.tutorial, Tutorial.Tutorial.TUTORIAL_BATTLE))
            {
                tutorial.mQuestSelectTutorial = Assets[questSelectTutorialPath] as GameObject;
            }
            else if (!Tutorial.Tutorial.isCompelte((uint)conf.tutorial, Tutorial.Tutorial.TUTORIAL_REPAIR_START))
            {
                tutorial.mRepairTutorial = Assets[repairTutorial] as GameObject;
            }
            // Runs only after every asset is placed, since Initialize touches the calendar, the
            // voice and the header.
            Initialize();
        }


        // 刀剣タッチボイス停止メソッド
        public void StopTouchVoice()
        {
            // Pairs with StartTouchVoice. It sets the header's OpenOrCloseFlag and disables the
            // sword's Voice component, so touches play nothing until it is re-enabled.
            SingletonMonoBehaviour<HomeContentsManager>.Instance.HeaderContentsManager.OpenOrCloseFlag = true;

            Sword.GetComponent<Voice>().enabled = false;
        }

        // 刀剣タッチボイス開始メソッド
        public void StartTouchVoice()
        {
            SingletonMonoBehaviour<HomeContentsManager>.Instance.HeaderContentsManager.OpenOrCloseFlag = false;
            Sword.GetComponent<Voice>().enabled = true;
        }

        /// <summary>
        /// 秘書刀ダメージ判定
        /// </summary>
        /// <returns></returns>
        string SecretaryDamageCheckToPath()
        {
            // DamageCheck results of 1 or more map to "Injury" and 0 or below to "Normal", and
            // InjuryFlag is set to match. On the exam build the path is forced to "Normal" while
            // InjuryFlag keeps its damage-based value. For example, a result of 2 there gives the
            // path "Normal" with InjuryFlag still true.
            string path = string.Empty;

            int DamageFlag = SwordData.DamageCheck(conf.secretary_hp, conf.secretary_hp_max);
            // 小破以上
            if (DamageFlag >= 1)
            {
                path = "Injury";
                InjuryFlag = true;
            }
            // 小破未満
            else if (DamageFlag <= 0)
            {
                path = "Normal";
                InjuryFlag = false;
            }
            // 審査版は必ず通常
            if (SwordInfoSprite.CheckExamVersion())
            {
                path = "Normal";
            }

            return path;
        }

        /// <summary>
        /// 刀剣ボイスのバンドルパスを作成
        /// </summary>
        /// <returns>ボイスのパス一覧</returns>
        List<string> SetVoicePath()
        {
            // Builds the voice bundle paths for the secretary. A damaged secretary gets Home 9,
            // and an undamaged one gets Home 6, 7 and 8. Anniversary 902 is added in the 0 to -2
            // window, and the rank-master clip 11 when isBack holds. Home 10 is always added. For
            // example, undamaged at day -1 without isBack gives five paths: 6, 7, 8, 902 and 10.
            var PathList = new List<string>();
            int SetTouken = conf.secretary;

            // 登場判定
            int DamageFlag = SwordData.DamageCheck(conf.secretary_hp, conf.secretary_hp_max);
            // 小破以上
            if (DamageFlag >= 1)
            {
                PathList.Add(VoicePathUtil.GetVoicePath("Home", SetTouken, 9));
            }
            // 小破未満
            else if (DamageFlag <= 0)
            {
                PathList.Add(VoicePathUtil.GetVoicePath("Home", SetTouken, 6));
                PathList.Add(VoicePathUtil.GetVoicePath("Home", SetTouken, 7));
                PathList.Add(VoicePathUtil.GetVoicePath("Home", SetTouken, 8));
            }
            // 記念日当日から2日後までは記念日ボイスを追加
            if (CalcElapsedDay.firstAnniversaryDay <= ANNIVERSARY_THE_DAY && CalcElapsedDay.firstAnniversaryDay >= ANNIVERSARY_LAST)
            {
                PathList.Add(VoicePathUtil.GetVoicePath("Anniversary", SetTouken, 902));
            }
            if (SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.isBack())
            {
                PathList.Add(VoicePathUtil.GetVoicePath(VoicePathUtil.RANK_MASTER, SetTouken, 11));
            }
            PathList.Add(VoicePathUtil.GetVoicePath("Home", SetTouken, 10));
            return PathList;
        }

        /// <summary>
        /// Must stay in step with SetVoicePath, because each clip is read from the dictionary by
        /// the same generated path. Damaged outside the window, only InjuryVoice is set and
        /// RandomVoiceClips stays empty. Damaged inside the window, clips 9 and 902 go into the
        /// random list instead.
        /// </summary>
        void SetVoice(Dictionary<string, UnityEngine.Object> Assets, List<string> VoicePathList)
        {
            CharacterVoice.RandomVoiceClips = new List<AudioClip>();

            int SetTouken = conf.secretary;

            // 小破以上
            if (SwordData.DamageCheck(conf.secretary_hp, conf.secretary_hp_max) >= 1)
            {
                // 記念日期間中は記念日ボイスも追加する。
                if (CalcElapsedDay.firstAnniversaryDay <= ANNIVERSARY_THE_DAY && CalcElapsedDay.firstAnniversaryDay >= ANNIVERSARY_LAST)
                {
                    CharacterVoice.RandomVoiceClips.Add(Assets[VoicePathUtil.GetVoicePath("Home", SetTouken, 9)] as AudioClip);
                    CharacterVoice.RandomVoiceClips.Add(Assets[VoicePathUtil.GetVoicePath("Anniversary", SetTouken, 902)] as AudioClip);
                }
                else
                {
                    CharacterVoice.InjuryVoice = Assets[VoicePathUtil.GetVoicePath("Home", SetTouken, 9)] as AudioClip;
                }
            }
            // 小破未満
            else if (SwordData.DamageCheck(conf.secretary_hp, conf.secretary_hp_max) <= 0)
            {
                CharacterVoice.RandomVoiceClips.Add(Assets[VoicePathUtil.GetVoicePath("Home", SetTouken, 6)] as AudioClip);
                CharacterVoice.RandomVoiceClips.Add(Assets[VoicePathUtil.GetVoicePath("Home", SetTouken, 7)] as AudioClip);
                CharacterVoice.RandomVoiceClips.Add(Assets[VoicePathUtil.GetVoicePath("Home", SetTouken, 8)] as AudioClip);
                // 記念日期間中は記念日ボイスも追加する。
                if (CalcElapsedDay.firstAnniversaryDay <= ANNIVERSARY_THE_DAY && CalcElapsedDay.firstAnniversaryDay >= ANNIVERSARY_LAST)
                {
                    CharacterVoice.RandomVoiceClips.Add(Assets[VoicePathUtil.GetVoicePath("Anniversary", SetTouken, 902)] as AudioClip);
                }
                // 練度上限開放している
                if (SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.isBack())
                {
                    CharacterVoice.RandomVoiceClips.Add(Assets[VoicePathUtil.GetVoicePath(VoicePathUtil.RANK_MASTER, SetTouken, 11)] as AudioClip);
                }

            }

            // The clip from Home 10 is assigned in every case, matching its unconditional add in
            // SetVoicePath.
            CharacterVoice.WiteVoice = Assets[VoicePathUtil.GetVoicePath("Home", SetTouken, 10)] as AudioClip;

            // Picks by name which Voice method handles touches, using the InjuryFlag left by the
            // last damage check.
            if (InjuryFlag)
            {
                CharacterVoice.FuncName = "DamegeVoice";
            }
            else
            {
                CharacterVoice.FuncName = "TouchVoice";
            }
        }

        void OnEnable()
        {
            // conf is refreshed from ConfManager on every enable. GetElapsedDay must run before
            // any firstAnniversaryDay comparison in this class.
            conf = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
            CalcElapsedDay.GetElapsedDay();
            // StartCoroutine runs CheckAnniversary synchronously up to its first yield.
            // isAnniversary is therefore already set when it is read on the next line.
            StartCoroutine(CheckAnniversary());
            if (isAnniversary)
            {
                StartCoroutine(CheckAnniversaryEnd());
            }

            if (SingletonMonoBehaviour<ConfManager>.Instance.isHomePlayScene())
            {
                StartCoroutine(HomePlaySceneLoad());
            }

            HomeTutorial tutorial = GetComponent<HomeTutorial>();

            // ホーム画面移動チュートリアルをしていない
            if (!tutorial.MoveFlag)
            {
                StartCoroutine(ServerRequest());
            }
        }


        /// <summary>
        /// Replays each queued home scene in turn, removing its ID after it finishes, until
        /// ConfManager reports none left. Shortcuts stay disabled throughout, and the home BGM
        /// starts only at the end.
        /// </summary>
        IEnumerator HomePlaySceneLoad()
        {
            GetComponent<ShortCut>().CanOpen = false;

            while (SingletonMonoBehaviour<ConfManager>.Instance.isHomePlayScene())
            {
                int sceneID = SingletonMonoBehaviour<ConfManager>.Instance.GetHomePlaySceneID();
                yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvSceneStartFromHome(sceneID, true, true));
                SingletonMonoBehaviour<ConfManager>.Instance.RemoveHomePlaySceneID(sceneID);
            }

            GetComponent<ShortCut>().CanOpen = true;
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(swr_bgm_001);
        }

        /// <summary>
        /// 記念日当日で、記念日演出をまだ再生していないかチェック。
        /// </summary>
        /// <returns></returns>
        IEnumerator CheckAnniversary()
        {

            // 記念日当日で、まだボイスを聞いておらず、演出も再生していない。
            if (CalcElapsedDay.firstAnniversaryDay == ANNIVERSARY_THE_DAY && !conf.isHomeVoice
                && !isAnniversaryEffectEnd)
            {
                // ダブルタップスキップ開始
                GetComponent<HomePartyStatus>().mDutySkip.GetComponent<RawImage>().enabled = true;

                //演出中はキーを押せない様にする
                GetComponent<ShortCut>().CanOpen = false;
                //刀剣を非表示に
                CharacterContent.SetActive(false);
                //記念日演出中
                isAnniversary = true;
                //記念日の演出が再生されたらこの値を真にする。
                isAnniversaryEffectEnd = true;

                yield return StartCoroutine(PlayScenes());

            }
        }

        /// <summary>
        /// After the anniversary ADV finishes, it signals the animator, restores the home BGM and
        /// clears isAnniversary. Clearing the flag releases the wait loop in NewsChildCheck, and
        /// the sword is shown again.
        /// </summary>
        public IEnumerator PlayScenes()
        {
            yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvAnniversaryStart(conf.furniture_id, conf.secretary));

            gameObject.GetComponent<Animator>().SetBool("FinishScenePlay", true);

            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(swr_bgm_001);
            
            //記念日の演出が終了したので偽にする
            isAnniversary = false;

            //刀剣を再表示
            CharacterContent.SetActive(true);                
        }


        /// <summary>
        /// 記念日のボイス再生が終わるまで、次へ矢印を非表示にする
        /// </summary>
        /// <returns></returns>
        IEnumerator CheckAnniversaryEnd()
        {
            // ボイスの再生開始を待つ
            while (!SingletonMonoBehaviour<SoundManager>.Instance.isPlayingVoice)
            {
                yield return null;
            }

            while (SingletonMonoBehaviour<SoundManager>.Instance.isPlayingVoice)
            {
                if (SingletonMonoBehaviour<AdvManager>.Instance.advMessage.NextArrowObj.activeSelf)
                {
                    SingletonMonoBehaviour<AdvManager>.Instance.advMessage.NextArrowObj.SetActive(false);
                }
                yield return null;
            }

            // 演出が終わったのでスキップを無効化
            GetComponent<HomePartyStatus>().mDutySkip.GetComponent<RawImage>().enabled = false;

            SingletonMonoBehaviour<AdvManager>.Instance.advMessage.NextArrowObj.SetActive(true);
        }

        /// <summary>
        /// データが全て入ったので改めて初期設定する
        /// </summary>
        void Initialize()
        {
            // int.Parse throws if the response lacks these numeric fields, so Initialize assumes a
            // complete "/home" response is already in json.
            conf.charcoal = int.Parse(json["resource"]["charcoal"].ToString());
            conf.steel = int.Parse(json["resource"]["steel"].ToString());
            conf.coolant = int.Parse(json["resource"]["coolant"].ToString());
            conf.file = int.Parse(json["resource"]["file"].ToString());
            presentNum = int.Parse(json["receive"].ToString());
            UpdatePresentCount(presentNum);
            // anniversaryCalendar exists only because BundleLoad instantiated it under this same
            // window condition.
            if (CalcElapsedDay.firstAnniversaryDay <= ANNIVERSARY_START && CalcElapsedDay.firstAnniversaryDay >= ANNIVERSARY_LAST)
            {
                anniversaryCalendar.SetActive(true);//誕生日カレンダーの表示
                anniversaryCalendar.GetComponent<AnniversaryCalender>().DrawCalendar();
            }
            HomeTutorial tutorial = GetComponent<HomeTutorial>();
            bool isTutorial = tutorial.CheckTutorialInHome();
            SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.missionCount = int.Parse(json["mission"].ToString());
            
            GetComponent<ShortCut>().CanOpen = false;

            // The anniversary BGM plays only on the day while the effect is running. Otherwise the
            // home BGM starts here unless home scenes are queued, in which case HomePlaySceneLoad
            // starts it when they finish.
            if (CalcElapsedDay.firstAnniversaryDay == ANNIVERSARY_THE_DAY && isAnniversary)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(swr_bgm_900);
            }
            else if (!SingletonMonoBehaviour<ConfManager>.Instance.isHomePlayScene())
            {
                // BGM再生
                SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(swr_bgm_001);
            }

            // Duty再開
            if ((json["duty"]).Count > 0)
            {
                conf.duty_end_time = json["duty"]["finished_at"].ToString();
            }

            // 通知が閉じるのを待ってからボイスを再生する
            StartCoroutine(NewsChildCheck());

            if (isTutorial)
            {
                tutorial.mInstanceTutorial.GetComponent<Home_1>().navi.GetComponent<FoxNavi>().TutorialNaviAnim.gameObject.SetActive(true);
            }
            // RNo 初期化
            GetComponent<HomePartyStatus>().mRNo = 1;
			SceneManager.Instance.FadeIn(GetComponent<Animator>(),"FadeFlag");
			SceneManager.Instance.FadeIn(GetComponent<Animator>(),"FadeFlag");
            StartTutorial();
        }


        /// <summary>
        /// 通知の破棄と記念日演出が終わるまで待機
        /// </summary>
        /// <returns></returns>
        private IEnumerator NewsChildCheck()
        {
            // Touch voices are suspended for the whole wait. The loop polls each frame until the
            // news manager has no child modals and the anniversary scenes have cleared
            // isAnniversary.
            StopTouchVoice();
            if (NewsManager.Instance.gameObject != null)
            {
                while (NewsManager.Instance.transform.childCount != 0 || isAnniversary)
                {
                    yield return null;
                }
            }

            // 他のボイスが再生中でなければ
            if (GameObject.FindWithTag("PlayOneShot(Voice)") == null)
            {
                // 遠征完了・任務終了がなければボイス再生
                if (GetComponent<HomePartyStatus>().getConquestCompletePartyNo() == 0 && !GetComponent<HomePartyStatus>().DutyEndCheck())
                {
                    if (!conf.isHomeVoice)
                    {
                        if (InjuryFlag)
                        {
                            CharacterVoice.DamegeVoice();
                        }
                        else
                        {
                            CharacterVoice.TouchVoice();
                        }
                        // Within the 0 to -2 voice window, the calendar animation starts together
                        // with the greeting.
                        if (CalcElapsedDay.firstAnniversaryDay <= ANNIVERSARY_THE_DAY && CalcElapsedDay.firstAnniversaryDay >= ANNIVERSARY_LAST
                            && !conf.isHomeVoice)
                        {
                            anniversaryCalendar.GetComponent<AnniversaryCalender>().AnimationStart();
                        }
                        conf.isHomeVoice = true;
                    }
                    CharacterVoice.voiceFlag = true;
                }
                else
                {
                    GetComponent<HomePartyStatus>().mDutySkip.GetComponent<RawImage>().enabled = true;
                }
            }

            // 放置ボイスの監視開始
            StartCoroutine(CharacterVoice.NoOperationVoice());

            StartTouchVoice();
            GetComponent<HomePartyStatus>().StartUpadateCheck();

            CharacterVoice.SetMaxVoiceAnniversary();
        }

        #region サブメニュー処理

        /// <summary>
        /// Taps are ignored while a tween runs. Opening slides the sub-menu x from -412 to 0, and
        /// closing from 0 to -412. Each direction names its own completion callback to set
        /// SubMenuFlg.
        /// </summary>
        public void SubMenuObjOpenOrClose()
        {
            if (TweenFlag)
            {
                return;
            }

            if (!SubMenuFlg)
            {
                // SE
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);

                // 展開
                Tween(-412, 0, "iTweenBackSubMenuMove", "SubMenuOpenMoveEnd");
            }
            else
            {
                // SE
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);

                // 収納
                Tween(0, -412, "iTweenBackSubMenuMove", "SubMenuCloseMoveEnd");
            }
        }

        /// <summary>
        /// iTween calls the onupdate and oncomplete methods by name on this gameObject, so the
        /// string arguments must match method names here exactly. TweenFlag stays true until a
        /// completion callback clears it. Each tween lasts 0.2 seconds with linear easing.
        /// </summary>
        private void Tween(float from, float to, string funcname, string complete)
        {
            TweenFlag = true;
            iTween.ValueTo(gameObject,
                iTween.Hash(
                "from", from,
                "to", to,
                "time", 0.2f,
                "easetype", iTween.EaseType.linear,
                "onupdate", funcname,
                "oncomplete", complete,
                "oncompletetarget", gameObject));
        }

        /// <summary>
        /// メニューが開いた状態にする
        /// </summary>
        private void SubMenuOpenMoveEnd()
        {
            SubMenuFlg = true;
            TweenFlag = false;
        }

        /// <summary>
        /// メニューが閉じた状態にする
        /// </summary>
        private void SubMenuCloseMoveEnd()
        {
            SubMenuFlg = false;
            TweenFlag = false;
        }

        /// <summary>
        /// サブメニューをスライドさせる
        /// </summary>
        /// <param name="value"></param>
        public void iTweenBackSubMenuMove(float value)
        {
            // Only x moves. y is pinned to 0 on every update.
            SubMenuTransform.anchoredPosition = new Vector3(value, 0, 0);
        }

        #endregion
        #region プレゼントボックス関連


        /// <summary>
        /// プレゼントボックスを開く
        /// </summary>
        public void PresentBoxOpen()
        {
            // The button is disabled to prevent a second open while the popup exists. Idle voices
            // are paused, and the present count refresh runs alongside the popup load.
            GetComponent<Animator>().SetBool("OnPresent", true);
            presentBtn.enabled = false;

            CharacterVoice.voiceFlag = false;
            StartCoroutine(ServerRequestForPresentCount());

            StartCoroutine(PopUpContentLoadInitialize());

            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
        }
        /// <summary>
        /// A fresh instance is cloned from the stored prefab on every open and destroyed on close,
        /// rather than one instance being reused. The popup's PresentManager is initialized after
        /// it is parented.
        /// </summary>
        public IEnumerator PopUpContentLoadInitialize()
        {
            // ポップアップ背景
            backLayer.SetActive(true);
			//プレゼントBoxのBGM
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(swr_bgm_002);

            // アニメーションがうまく動かないため、Objectを毎回削除する方向へ。
            PopUpContent = UnityEngine.Object.Instantiate(presentPopUpContent);
            PopUpContent.transform.SetParent(presentPopUpContentPos.transform, false);
			
            yield return StartCoroutine(PopUpContent.GetComponent<PresentManager>().Initialize());
        }
        /// <summary>
        /// プレゼントボックスを閉じて破棄
        /// </summary>
        public void OnPresentPopUpCloseBtn()
        {

            // Reverses PresentBoxOpen step by step: destroys the instance, resumes voices,
            // refreshes the count, restores the home BGM and the button, and resets the back-key
            // callback.
            GetComponent<Animator>().SetBool("OnPresent", false);
            UnityEngine.Object.Destroy(PopUpContent);
            CharacterVoice.voiceFlag = true;
            StartCoroutine(ServerRequestForPresentCount());

            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
            //プレゼントBoxから抜けたのでホーム画面のBGMに戻す
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(swr_bgm_001);

            backLayer.SetActive(false);
            presentBtn.enabled = true;

			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();//プレゼントBoxを閉じたのでBackKeyコントローラーを戻す
        }

        /// <summary>
        /// 資源の値を更新してヘッダに反映
        /// </summary>
        public void UpdateHeaderContents(int charcoal, int steel, int coolant, int file)
        {
            // Writes the new amounts into conf and then pushes conf to the header before redrawing
            // it.
            conf.charcoal = charcoal;
            conf.steel = steel;
            conf.coolant = coolant;
            conf.file = file;
            HeaderContentsManager.setPlayerData(conf);
            HeaderContentsManager.UpdateContents();
        }

        /// <summary>
        /// Lowers the local count without a server call. For example, 5 pending presents minus 2
        /// received leaves 3. Receiving all 5 gives 0, which hides the badge.
        /// </summary>
        public void DecreasePresentCount(int getNum)
        {
            presentNum -= getNum;
            UpdatePresentCount(presentNum);
        }

        private void UpdatePresentCount(int num)
        {

            // A count of 0 or below hides both the number and its parent badge. Any positive count
            // shows both.
            presentNotificationNumber.GetComponent<Text>().text = num.ToString();
            if (num <= 0)
            {
                presentNotificationNumber.SetActive(false);
                presentNotificationNumber.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                presentNotificationNumber.SetActive(true);
                presentNotificationNumber.transform.parent.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Reuses the full "/home" endpoint. Besides the present count, it replaces json and
        /// toukenAppServerRequest and refreshes conf resources.
        /// </summary>
        private IEnumerator ServerRequestForPresentCount()
        {
            waitingRequest = true;

            // サーバーリクエストオブジェクトを取得
            toukenAppServerRequest = new ToukenAppServerRequest(this);

            yield return StartCoroutine(toukenAppServerRequest.api("/home", null, true));

            json = toukenAppServerRequest.getReceiveJsonData();
            waitingRequest = false;
            presentNum = int.Parse(json["receive"].ToString());
            UpdatePresentCount(presentNum);

            conf.UpdateResourceNum(json);
        }

        #endregion

        #region チュートリアル処理

        /// <summary>
        /// Runs last in Initialize, and plays the tutorial only when CheckTutorial reports one is
        /// due.
        /// </summary>
        private void StartTutorial()
        {
            HomeTutorial tutorial = GetComponent<HomeTutorial>();
            if (tutorial.CheckTutorial())
            {
                tutorial.PlayTutorial();
            }
        }

        #endregion
    }
}
