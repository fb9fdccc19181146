/*
 * Drives the sequence in which one sword, chosen in ConfUltimateEvolutionManager, is offered to be
 * sent off for training. OnEnable stops sound, starts PreBundleLoad and fades in; PreBundleLoad
 * fetches the background furniture, the sword's prefab, sprite and voice, the selection sound and,
 * while the leave tutorial is incomplete, its canvas. Animator bool parameters sequence the rest.
 * The yes and no buttons send /home/leave and set LEAVE_CONFRIM_OK or LEAVE_CONFRIM_CANCEL, and
 * the later loaders for the ClassMaster effect and the secretary set their own completion flags.
 * _leaveData, _leaveVoice and BackGround are filled by PreBundleLoad, so StartLeaveSerif,
 * sendLeaveRequest and LoadSecretaryFollow need it to have finished.
 */
using UnityEngine;
using System.Collections;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Home;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.ADV;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Diagnostics;

namespace TORVATRA.Game.Touken.LeaveSword
{
    public class LeaveSwordContentsManager : SingletonMonoBehaviour<LeaveSwordContentsManager>
    {
        /// <summary>
        /// 選択ボタン：はい
        /// </summary>
        public const string LEAVE_CONFRIM = "1";
        /// <summary>
        /// 選択ボタン：キャンセル
        /// </summary>
        public const string LEAVE_CANCEL = "0";

        /// <summary>
        /// 通常背景プレハブ
        /// </summary>
        [SerializeField]
        private GameObject NormalBgPrefab = null;
        /// <summary>
        /// 音声再生マネージャー
        /// </summary>
        [SerializeField]
        private GameObject VoiceManager = null;
        /// <summary>
        /// 背景親オブジェクト
        /// </summary>
        [SerializeField]
        private GameObject BgContent = null;
        /// <summary>
        /// キャラ表示親オブジェクト
        /// </summary>
        [SerializeField]
        private GameObject CharacterContent = null;
        /// <summary>
        /// カメラ空間に存在するキャンバス
        /// </summary>
        [SerializeField]
        private GameObject cameraSpaceCanvas = null;
        /// <summary>
        /// カメラでフィルタリングするキャンバス
        /// </summary>
        [SerializeField]
        private GameObject canvasCamera = null;
      
        /// <summary>
        /// カメラでフィルタリングするキャンパス取得
        /// </summary>
        public GameObject CanvasCamera
        {
            get
            {
                return this.canvasCamera;
            }

        }

        /// <summary>
        /// 退母港ボイス
        /// </summary>
        public AudioClip FollowVoice = null;
        /// <summary>
        /// 背景
        /// </summary>
        public GameObject BackGround = null;
        /// <summary>
        /// 秘書刀
        /// </summary>
        public GameObject SecretarySword = null;
        /// <summary>
        /// 極アニメ
        /// </summary>
        public GameObject ClassMasterAnimation = null;
        /// <summary>
        /// 極アニメプレハブ
        /// </summary>
        public GameObject ClassMasterAnimationPrefab=null;
        /// <summary>
        /// 去ボイス
        /// </summary>
        private AudioClip _leaveVoice = null;
        /// <summary>
        /// 選択SE
        /// </summary>
        public AudioClip _selectionSe = null;

        /// <summary>
        /// Set in PreBundleLoad; its swordID picks every asset and text, and its serialID is sent
        /// with the request.
        /// </summary>
        private LeaveData _leaveData = null;

        /// <summary>
        /// 去データ
        /// </summary>
        public LeaveData leaveData { get { return _leaveData; } set { _leaveData = value; } }
        /// <summary>
        /// インフォキツネ
        /// </summary>
        public GameObject InfoFoxIns = null;
        /// <summary>
        /// 去アニメーション用
        /// </summary>
        public GameObject LeaveSword = null;
        /// <summary>
        /// リクエスト送ったかどうかのフラグ
        /// </summary>
        /// <remarks>true:送った</remarks>
        public bool waitingRequest = false;
        /// <summary>
        /// ダウンロード完了フラグ
        /// </summary>
        /// <remarks>true:完了</remarks>
        public bool DownLoadFlag = false;
        /// <summary>
        /// Space用カメラ
        /// </summary>
        public Camera SpaceCamera = null;
        /// <summary>
        /// World用カメラ
        /// </summary>
        public Camera WorldCamera = null;
        /// <summary>
        /// テキスト等親
        /// </summary>
        public GameObject MessageContent = null;
        /// <summary>
        /// 通知窓
        /// </summary>
        public GameObject SystemWindow = null;
        /// <summary>
        /// 名前窓
        /// </summary>
        public GameObject NameWindow = null;
        /// <summary>
        /// 台詞窓
        /// </summary>
        public GameObject SerifWindow = null;
        /// <summary>
        /// 通知テキスト
        /// </summary>
        public GameObject SystemText = null;
        /// <summary>
        /// 次へボタンのアイコン
        /// </summary>
        public GameObject NextIcon = null;
        /// <summary>
        /// 次へボタン
        /// </summary>
        public GameObject AdvNextBt = null;
        /// <summary>
        /// 去アニメ用選択メニュー
        /// </summary>
        public GameObject LeaveSelectMenu = null;
        /// <summary>
        /// PositioningForClassmaster
        /// </summary>
        public GameObject ScrollPos = null;
        /// <summary>
        /// 去アニメ用インフォキツネ
        /// </summary>
        public GameObject InfoFoxPre = null;
        /// <summary>
        /// テスト用オブジェクト
        /// </summary>
        public GameObject debugObj = null;
        /// <summary>
        /// キャンパス確認
        /// </summary>
        public Canvas canvas = null;
        /// <summary>
        /// 上部テキスト
        /// </summary>
        public Text topText = null;
        /// <summary>
        /// 去アニメ用選択メニューキャンパス管理
        /// </summary>
        public LeaveSelectMenuManager menuManager = null;
        /// <summary>
        /// 困ったらボタン
        /// </summary>
        public Toggle btnUseHelp = null;
        /// <summary>
        /// 去アニメ用メッセージ窓を閉じるボタン
        /// </summary>
        public Toggle btnPopUpClose = null;

        // Use this for initialization
        void Start()
        {
            // Both toggles stay disabled until setBtnOn turns them back on.
            this.btnUseHelp.enabled = false;
            this.btnPopUpClose.enabled = false;

            // The back-key callback is replaced with an empty one, so the back key runs no action
            // here; the yes and no handlers repeat this.
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(()=>
            { });
        }

        /// <summary>
        /// 去アニメプレファブロード
        /// </summary>
        /// <returns></returns>
        IEnumerator PreBundleLoad()
        {
            List<string> BundleList = new List<string>();

            var FurniturePath = AssetPathUtil.GetFurnituresPath(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.furniture_id) + "Furnitures_01_" + AssetPathUtil.toPadLeft(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.furniture_id) + ".prefab";

            // Must be read before anything below uses swordID.
            _leaveData = SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.selectLeaveData;
            var swordPrefabPath = AssetPathUtil.GetSwordPrefabPath(_leaveData.swordID) + "Common/Normal.prefab";
            // Voice number 100 here matches the VoiceMasterTable lookup in StartLeaveSerif, so the
            // clip and its text belong together.
            string leaveVoicePath = VoicePathUtil.GetVoicePath(VoicePathUtil.RANK_MASTER, _leaveData.swordID, 100);

            var swordSpritePath = AssetPathUtil.GetSwordSpritePath(_leaveData.swordID) + "Talk/" + AssetPathUtil.toPadLeft(_leaveData.swordID) + "_Normal.png";

            this.SystemText.GetComponent<Text>().text = SwordMasterTable.getData(_leaveData.swordID).Name + "の様子がいつもと違うようだ";

            var sePath1 = AssetPathUtil.GetSEPath(3, true);

            // The tutorial canvas is requested only while the leave tutorial is incomplete; the
            // same check guards its lookup after loading, and both must stay alike or the lookup
            // asks for a key that was never loaded.
            if (!Tutorial.Tutorial.isCompelte((uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_SWORD_LEAVE))
            {
                BundleList.Add(AssetPathUtil.GetTutorialPrefabPath("TutorialNaviLeaveSelectCanvas"));
            }
            BundleList.Add(FurniturePath);
            BundleList.Add(swordPrefabPath);
            BundleList.Add(swordSpritePath);
            BundleList.Add(leaveVoicePath);
            BundleList.Add(sePath1);

            // Filled by LoadAssets and read back below with the same path strings as keys.
            var Assets = new Dictionary<string, Object>();


            Stopwatch sw = new Stopwatch();
            sw.Start();


            // The progress display runs alongside the load and is not waited for.
            StartCoroutine(SceneManager.Instance.ProgressCheck(false));

            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));
            sw.Stop();

            if (!Tutorial.Tutorial.isCompelte((uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_SWORD_LEAVE))
            {
                var tutorialPath = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviLeaveSelectCanvas");
                TutorialManager.Instance.canvasObject = Assets[tutorialPath] as GameObject;
            }
            // Instantiated without a parent; its sprite, colour and material are set before it is
            // moved under CharacterContent.
            LeaveSword = Instantiate(Assets[swordPrefabPath]) as GameObject;
            LeaveSword.GetComponent<Image>().sprite = Assets[swordSpritePath] as Sprite;
            // Color is a struct, so the copy is changed and written back; the sword starts fully
            // transparent.
            Color color = this.LeaveSword.GetComponent<Image>().color;
            color.a = 0f;
            this.LeaveSword.GetComponent<Image>().color = color;

            BackGround = Instantiate(Assets[FurniturePath]) as GameObject;
            // Passing false keeps the furniture's local layout relative to BgContent.
            BackGround.transform.SetParent(BgContent.transform, false);

            if (BackGround.GetComponent<FurnitureAction>() != null)
            {
                BackGround.GetComponent<FurnitureAction>().enable = false;
            }
            if (BackGround.GetComponent<CharacterFilter>() != null)
            {
                // A background with a CharacterFilter supplies the sword's material;
                // LoadSecretaryFollow does the same for the secretary.
                this.LeaveSword.GetComponent<Image>().material = BackGround.GetComponent<CharacterFilter>().SwordFilter;
            }

            _selectionSe = Assets[sePath1] as AudioClip;

            LeaveSword.transform.SetParent(CharacterContent.transform, false);

            _leaveVoice = Assets[leaveVoicePath] as AudioClip;
            // Set only after every asset is in place, so polling it tells other code that loading
            // is done.
            DownLoadFlag = true;
        }

        /// <summary>
        /// 去アニメ用シリアスを開始
        /// </summary>
        public void StartLeaveSerif()
        {
            topText.text = "アイテムを消費して「" + SwordMasterTable.getData(_leaveData.swordID).Name + "」を修行に行かせますか？";

            menuManager.setItemText();

            AdvMessage AdvSc = GetComponent<AdvMessage>();

            var name = SwordMasterTable.getData(_leaveData.swordID).Name;
            // Name, status and voice text are registered under the sword id and key 1; unlike
            // StartFollowSerif, this adds without calling clear first.
            AdvSc.CharName.Add(_leaveData.swordID, name);
            Dictionary<int, string> dic = new Dictionary<int, string>();
            dic.Add(_leaveData.swordID, "Serif");
            AdvSc.StatusList.Add(1, dic);

            Dictionary<AudioClip, string> Dic2 = new Dictionary<AudioClip, string>();
            // _leaveVoice comes from PreBundleLoad; while it is still null this Add throws,
            // because a Dictionary key cannot be null.
            Dic2.Add(_leaveVoice, VoiceMasterTable.getData(_leaveData.swordID, 100).Message);

            AdvSc.VoicetoTextList.Add(1, Dic2);

            AdvSc.nextFlg = false;

            StartCoroutine(AdvSc.PlayAdv());
        }

        /// <summary>
        /// 退母港用シリアスを開始
        /// </summary>
        public void StartFollowSerif()
        {
            AdvMessage AdvSc = GetComponent<AdvMessage>();

            // Cleared first so entries left by StartLeaveSerif do not stay beside the secretary's.
            AdvSc.clear();

            var name = SwordMasterTable.getData(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.secretary).Name;
            AdvSc.CharName.Add(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.secretary, name);

            Dictionary<int, string> dic = new Dictionary<int, string>();
            dic.Add(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.secretary, "Serif");
            AdvSc.StatusList.Add(1, dic);

            Dictionary<AudioClip, string> Dic2 = new Dictionary<AudioClip, string>();
            // FollowVoice is set by LoadSecretaryFollow, which must finish first; voice number 11
            // matches the clip path loaded there.
            Dic2.Add(FollowVoice, VoiceMasterTable.getData(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.secretary, 11).Message);

            AdvSc.VoicetoTextList.Add(1, Dic2);

            AdvSc.nextFlg = false;

            StartCoroutine(AdvSc.PlayAdv());
        }

        /// <summary>
        /// ModalMaskフラッシュ時の通過
        /// </summary>
        public void next()
        {
            // The first call only starts the window fade-out; later calls hide the Home view once
            // FOLLOW_VOICE is true and do nothing before that.
            if (!this.GetComponent<Animator>().GetBool("FADE_OUT_WINDOW_START"))
            {
                this.GetComponent<Animator>().SetBool("FADE_OUT_WINDOW_START", true);
            }
            else if (this.GetComponent<Animator>().GetBool("FOLLOW_VOICE"))
            {
                SceneManager.Instance.EnableUIView("Home", false);
            }
        }

        /// <summary>
        /// アニメーションをスタートする
        /// </summary>
        void OnEnable()
        {
            // Runs on every enable, so each enable loads and instantiates a fresh background and
            // sword.
            SoundManager.Instance.StopBGM();
            SoundManager.Instance.StopVoice();
            StartCoroutine(this.PreBundleLoad());
            SceneManager.Instance.FadeIn(GetComponent<Animator>(), "FadeFlag");
        }

        /// <summary>
        /// 選択画面はいボタンを押したときの処理
        /// </summary>
        public void leaveOKRequest()
        {
            // Taps are ignored until the menu has fully faded in, with alpha at 1.
            if (this.LeaveSelectMenu.GetComponent<CanvasGroup>().alpha < 1.0f)
            {
                return;
            }

            // The toggles and back key are locked before the request, so they cannot act while it
            // is pending.
            this.btnUseHelp.enabled = false;
            this.btnPopUpClose.enabled = false;

            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(() =>
            { });

            StartCoroutine(sendLeaveRequest(true));
        }

        /// <summary>
        /// 選択画面いいえボタンを押したときの処理
        /// </summary>
        public void leaveCancelRequest()
        {
            // Same guard and locking as leaveOKRequest, ending in a cancel request.
            if (this.LeaveSelectMenu.GetComponent<CanvasGroup>().alpha < 1.0f)
            {
                return;
            }

            this.btnUseHelp.enabled = false;
            this.btnPopUpClose.enabled = false;

            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(() =>
            { });

            StartCoroutine(sendLeaveRequest(false));
        }

        /// <summary>
        /// 去アニメ開始/キャンセルリクエスト
        /// </summary>
        public void leaveRequest(bool isLeave)
        {
            // Sends at once, without the alpha check or locking the toggles and back key.
            StartCoroutine(sendLeaveRequest(isLeave));
        }

        /// <summary>
        /// 去アニメ開始/キャンセルリクエスト
        /// </summary>
        private IEnumerator sendLeaveRequest(bool isLeave)
        {
            AdvMessage AdvSc = GetComponent<AdvMessage>();

            AdvSc.clear();

            Dictionary<string, string> param = new Dictionary<string, string>();

            param["serial_id"] = _leaveData.serialID.ToString();
            // Sent as "1" when isLeave is true and "0" when false.
            param["is_leave"]  = !isLeave ? LEAVE_CANCEL : LEAVE_CONFRIM;

            ToukenAppServerRequest req = new ToukenAppServerRequest(this);

            // Waits for the server reply before reading it below.
            yield return StartCoroutine(req.api("/home/leave", param, false));

            LitJson.JsonData receiveData = req.getReceiveJsonData();

            // The reply updates item counts and evolution data in both cases; only a confirmed
            // leave also adds the serial to the back data.
            SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.UpdateItemNum(receiveData, "item");
            SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.SetInfo(receiveData);

            if (isLeave)
            {
                //極終了リストに追加
                SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.addBackData(_leaveData.serialID);
                // Animator transitions continue from these bools; nothing in this class resets
                // them.
                this.GetComponent<Animator>().SetBool("LEAVE_CONFRIM_OK", true);
            }
            else
            {
                this.GetComponent<Animator>().SetBool("LEAVE_CONFRIM_CANCEL", true);
            }

            // Shortens SceneManager's fade time for the fades that follow.
            SceneManager.Instance.FadeTime = 0.1f;
            yield return null;
        }

        /// <summary>
        /// 去アニメ用インフォキツネスタート
        /// </summary>
        public void InfoFoxStart(List<string> text, string nextState)
        {
            //インフォキツネの発生
            InfoFoxIns = Instantiate(InfoFoxPre);
            // The fox's text list is cleared and then replaced by the caller's list.
            InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FoxText.Clear();

            InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FadeOutFlag = false;
            InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().JumpOutFlag = true;
            // The fox gets this Animator and the state name passed in.
            InfoFoxIns.GetComponent<InfoFox>().animator = this.GetComponent<Animator>();
            InfoFoxIns.GetComponent<InfoFox>().nextState = nextState;

            InfoFoxIns.GetComponent<InfoFox>().FoxNavi.GetComponent<FoxNavi>().FoxText = text;

            InfoFoxIns.GetComponent<InfoFox>().FoxNavi.SetActive(true);
            // Depth 11 draws the fox's camera after cameras with a lower depth.
            InfoFoxIns.GetComponent<Canvas>().worldCamera.depth = 11.0f;
        }

        /// <summary>
        /// 極アニメのロード開始
        /// </summary>
        public void StartLoadClassMasterAnimation()
        {
            // Returns at once; completion is signalled through LOAD_CLASS_MASTER_COMPLETE.
            StartCoroutine(this.LoadClassMasterAnimation());
        }

        private IEnumerator LoadClassMasterAnimation()
        {
            var Assets = new Dictionary<string, Object>();

            List<string> BundleList = new List<string>();

            var path = AssetPathUtil.GetPrefabPath("Effects/ClassMaster/ClassMasterAnimation");

            BundleList.Add(path);

            AssetBundleManager.Instance.InitCount(BundleList);
            StartCoroutine(SceneManager.Instance.ProgressCheck(false));

            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));

            this.ClassMasterAnimationPrefab = Assets[path] as GameObject;
            // Placed under ScrollPos; PlayClassMasterAnimation later activates both ScrollPos and
            // this instance.
            this.ClassMasterAnimation = this.InstantiatePrefabToCanvas(ScrollPos, ClassMasterAnimationPrefab);
            this.GetComponent<Animator>().SetBool("LOAD_CLASS_MASTER_COMPLETE", true);
        }

        /// <summary>
        /// 終了させた去アニメーションを止めます
        /// </summary>
        public void destroyLeaveEffect()
        {
            //極アニメを止める
            if (ClassMasterAnimation)
            {
                // Unity's null check treats a destroyed object as false, so a second call skips
                // both Destroy calls.
                Destroy(ClassMasterAnimation);
            }
            //退母港刀を止める
            if (LeaveSword)
            {
                Destroy(LeaveSword);
            }
        }

        /// <summary>
        /// 秘書刀のロード開始
        /// </summary>
        public void StartLoadSecretaryFollow()
        {
            // Returns at once; completion is signalled through LOAD_SECRETARY_COMPLETE.
            StartCoroutine(this.LoadSecretaryFollow());
        }

        private IEnumerator LoadSecretaryFollow()
        {
            List<string> BundleList = new List<string>();

            // Paths are built as in PreBundleLoad, but from the player's secretary id instead of
            // the leaving sword.
            var swordPrefabPath = AssetPathUtil.GetSwordPrefabPath(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.secretary) + "Common/Normal.prefab";
            string followVoicePath = VoicePathUtil.GetVoicePath(VoicePathUtil.RANK_MASTER, SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.secretary, 11);

            var swordSpritePath = AssetPathUtil.GetSwordSpritePath(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.secretary) + "Talk/" + AssetPathUtil.toPadLeft(SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.secretary) + "_Normal.png";

            BundleList.Add(swordPrefabPath);
            BundleList.Add(swordSpritePath);
            BundleList.Add(followVoicePath);

            var Assets = new Dictionary<string, Object>();

            Stopwatch sw = new Stopwatch();
            sw.Start();


            StartCoroutine(SceneManager.Instance.ProgressCheck(false));
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));
            sw.Stop();

            SecretarySword = Instantiate(Assets[swordPrefabPath]) as GameObject;
            SecretarySword.GetComponent<Image>().sprite = Assets[swordSpritePath] as Sprite;
            // BackGround must already exist from PreBundleLoad; it is used here without a null
            // check.
            if (BackGround.GetComponent<CharacterFilter>() != null)
            {
                SecretarySword.GetComponent<Image>().material = BackGround.GetComponent<CharacterFilter>().SwordFilter;
            }
            SecretarySword.transform.SetParent(CharacterContent.transform, false);

            // Must be set before StartFollowSerif uses it as a dictionary key.
            FollowVoice = Assets[followVoicePath] as AudioClip;

            this.GetComponent<Animator>().SetBool("LOAD_SECRETARY_COMPLETE", true);
        }
        public void PlayClassMasterAnimation()
        {
            ScrollPos.SetActive(true);
            ClassMasterAnimation.SetActive(true);
        }

        /// <summary>
        /// 任意のプレファブを任意のキャンバスの子オブジェクトとして生成する
        /// </summary>
        /// <returns>生成したプレファブオブジェクトを返す</returns>
        /// <param name="Destination">生成した後に親にするキャンバス</param>
        /// <param name="Prefab">生成したいプレファブ</param>
        private GameObject InstantiatePrefabToCanvas(GameObject Destination, GameObject Prefab)
        {
            GameObject instance = Instantiate(Prefab, Prefab.transform.position, Prefab.transform.rotation) as GameObject;
            // Scale and anchored position are read before reparenting and written back after, so
            // the instance keeps the prefab's values under Destination.
            Vector3 scale = instance.transform.localScale;
            Vector2 pos = instance.GetComponent<RectTransform>().anchoredPosition;
            instance.transform.SetParent(Destination.transform, false);
            instance.transform.localScale = scale;
            instance.GetComponent<RectTransform>().anchoredPosition = pos;

            return instance;
        }

        public void PlaySelectSe()
        {
            // _selectionSe is null until PreBundleLoad has loaded it.
            SoundManager.Instance.PlaySE(_selectionSe);
        }

        /// <summary>
        /// チュートリアル開始
        /// </summary>
        public void tutorialStart()
        {
            // The same completion check that decided whether PreBundleLoad loaded the tutorial
            // canvas.
            if (!Tutorial.Tutorial.isCompelte((uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_SWORD_LEAVE))
            {
                TutorialManager.Instance.Initialize();
            }
        }

        public void setBtnOn()
        {
            StartCoroutine(btnOn());
        }
        private IEnumerator btnOn()
        {
            // The toggles come back half a second after the call, not at once.
            yield return new WaitForSeconds(0.5f);
            this.btnUseHelp.enabled = true;
            this.btnPopUpClose.enabled = true;

        }

    }
}
