/*
 * Runs the title and loading screen. Awake collects the loading voices sorted by name, starts
 * Initialize and the streaming sound load, sets up the takeover button and shows the user id.
 * Initialize fades the screen in, and for guest play it first loads one sound bundle.
 * AssetBundleLoad starts BundleLoad, which caches the bundles and sometimes the movie bundle, then
 * sets LoopFlg. ProgressCheck mirrors the loading progress. Once the gauge is full after that
 * load, it reveals the start and takeover buttons. GameStart waits for the voice to end and then
 * plays the opening movie or fades out. SceneLoad picks the next scene from the tutorial state and
 * the player name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniLinq;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Util;

namespace TORVATRA.Game.Touken.Loading
{
    /// <summary>
    /// タイトル画面のクラス
    /// </summary>
    public class LoadingManager : TORVATRAMonoBehaviour
    {

        private const string MAIN_SCENE = "scene-main";

        /// <summary>
        /// タイトル画面のCanvasのRayCaster
        /// </summary>
        public GraphicRaycaster CancasRay;

        /// <summary>
        /// "LogOn"木を使う使わないのToggle
        /// </summary>
        public Toggle toggle = null;

        /// <summary>
        /// ゲームスタートボタンのイメージ
        /// </summary>
        public Image GameStartBtn;

        /// <summary>
        /// ゲームスタートボタンを押したときのイメージ
        /// </summary>
        public Sprite GameStartBtnOver;

        /// <summary>
        /// ゲームスタートボタンのイメージのRectTransform
        /// </summary>
        public RectTransform GameStartBtnObj;

        /// <summary>
        /// ロード中のオブジェクト
        /// </summary>
        public GameObject LoadingContensObj;

        /// <summary>
        /// ロードゲージ
        /// </summary>
        public Image LoadingMeterObj;

        /// <summary>
        /// ロードした割合の数字
        /// </summary>
        public Text LoadingNum;

        /// <summary>
        /// シーン管理
        /// </summary>
        [HideInInspector]
        public SceneManager SceneMgr;

        /// <summary>
        /// ロード画面を閉じる時に使うAnimator
        /// </summary>
        public Animator LoadingState;

        /// <summary>
        /// ロードするかどうかのフラグ
        /// </summary>
        [HideInInspector]
        private bool LoopFlg;

        /// <summary>
        /// サウンドクリップ
        /// </summary>
        AudioClip[] clips;

        /// <summary>
        /// プレイヤーのコンテナー
        /// </summary>
        [SerializeField]
        PlayerData conf;

        public GameObject Movie;

        /// <summary>
        /// 使うアセット (辞書型)
        /// </summary>
        Dictionary<string, Object> Assets = null;

        public Text userId;

        public Text blinkText;

        public GameObject DataTakeoverBt;

        public AudioClip selectionSe = null;

        /// <summary>
        /// メインシーンにおける、普通にシーンにいるメインオブジェクトの種類
        /// </summary>
        public static List<string> mainSceneList = new List<string>() { "Home" , "QuestSelect" , "QuestTop" ,
        "Formation" , "Forge" , "Produce" , "Repair" , "Composition" , "Duty" , "Mission" ,"Record" , "Album" ,
        "Shop" , "Furniture" , "QuestMap" , "Expedition" , "ExpeditionResult" };

        private void Awake()
        {
            List<AudioClip> Clip = SingletonMonoBehaviour<LoadingSoundManager>.Instance.Clip;
            clips = Clip.ToArray();
            // Sorting by name fixes what indices 0, 1 and 2 mean in AssetBundleLoad, ProgressCheck
            // and GameStart, and at least three clips are needed.
            clips = clips.OrderBy(name => name.name).ToArray();
            // Initialize runs at once up to its first yield. For a guest, its SetActive(true) on
            // the takeover button therefore happens before the checks below, and those checks can
            // still hide the button.
            StartCoroutine(Initialize());

            if (ToukenAppServerRequest.examFlag)
            {
                DataTakeoverBt.SetActive(false);
            }

            // An empty player name hides the takeover button and shows a download message in place
            // of the blinking text.
            if (string.IsNullOrEmpty(conf.name))
            {
                DataTakeoverBt.SetActive(false);
                blinkText.text = "ダウンロード中.....";
            }

            // Stays false until GameStart sets it to true.
            conf.isLogined = false;

            userId.text = "UID:" + Boot.Auth.playingUserId;

            StartCoroutine(GetStreamingSe());
        }
        public IEnumerator Initialize()
        {
            SceneMgr = SingletonMonoBehaviour<SceneManager>.Instance.Mgr;
            // Any play type other than "Guest" only fades in. Only guests load the selection sound
            // bundle here.
            if (GameDataManager.Load<string>("PlayType") != "Guest")
            {
                SceneMgr.FadeIn(LoadingState, "FadeFlag");
                yield break;
            }
            DataTakeoverBt.SetActive(true);
            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, Object>();

            List<string> BundleList = new List<string>();
            string sePath = AssetPathUtil.GetSEPath(3, true);
            BundleList.Add(sePath);

            // Started without waiting, so the progress display runs while the bundle loads.
            StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck());
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));
            // If the key is missing, the dictionary indexer throws. If the asset is not an
            // AudioClip, the cast gives null.
            selectionSe = Assets[sePath] as AudioClip;
            SceneMgr.FadeIn(LoadingState, "FadeFlag");
        }

        /// <summary>
        ///  連携画面への遷移
        /// </summary>
        public void OnTakeoverSceneButton()
        {
            StartCoroutine(FadeOutLinkage());
        }

        private IEnumerator FadeOutLinkage()
        {
            SoundManager.Instance.PlaySE(selectionSe);
            yield return StartCoroutine(SceneManager.Instance.FadeOutStart());
            // A short pause after the fade completes, before the "Linkage" scene is loaded.
            yield return new WaitForSeconds(0.1f);
            Application.LoadLevel("Linkage");
        }




        /// <summary>
        /// アセットバンドルを読み込む前、
        /// 「今日のおこのみは?」と言う音声を鳴らす
        /// </summary>
        public void AssetBundleLoad()
        {
            StartCoroutine(BundleLoad());
            // BundleLoad has already run to its first yield when this voice (clip index 0) starts.
            SoundManager.Instance.PlayVoice(clips[0]);
        }

        /// <summary>
        /// アセットバンドルを読み込む
        /// </summary>
        private IEnumerator BundleLoad()
        {
            Assets = new Dictionary<string, Object>();

            List<string> AllAssetBundleList = new List<string>();       // 全てのアセットバンドル
            foreach (var bundleName in AssetBundleManager.Instance.AssetBundleNames)
            {
                // Scene and sound bundles are left out of the cache load.
                if (AssetBundleManager.Instance.sceneBundleNameList.Contains(bundleName) || 
                    AssetBundleManager.Instance.soundBundleNameList.Contains(bundleName)) { continue; }

                // Names go in without the extension, so "x.unity3d" becomes "x".
                AllAssetBundleList.Add(bundleName.Replace(".unity3d", string.Empty));
            }

            yield return StartCoroutine(AssetBundleManager.Instance.LoadCache(AllAssetBundleList));

            // The movie bundle loads only outside the exam version and while the tutorial is not
            // complete. Otherwise Movie keeps its Inspector value.
            if (!SwordInfoSprite.CheckExamVersion() && !Tutorial.Tutorial.isCompelte((uint)conf.tutorial, Tutorial.Tutorial.TUTORIAL_NAME))
            {
                List<string> BundleList = new List<string>();
                BundleList.Add("movie");
                yield return StartCoroutine(AssetBundleManager.Instance.Load(BundleList, Assets));
                Movie = Assets["Touken/Prefabs/Common/MovieManager.prefab"] as GameObject;
            }

            // ロードが通ったら音声を再生する
            // ロードゲージが 1 のときに、止めて最後の音声をループする
            LoopFlg = true;
        }


        /// <summary>
        /// ロードした数が全体の何割かを出力
        /// </summary>
        public void ProgressCheck()
        {

            LoadingMeterObj.fillAmount = AssetBundleManager.Instance.FloatProgress;
            LoadingNum.text = AssetBundleManager.Instance.TextProgress;
            // The match must be exact at 1f. Clearing LoopFlg afterwards makes the reveal and
            // voice clip 1 happen once for each BundleLoad.
            if (LoadingMeterObj.fillAmount == 1f && LoopFlg)
            {
                LoadingContensObj.SetActive(false);
                StartBtnOnFunction();
                TakeoverBtnOnFunction();
                SoundManager.Instance.PlayVoice(clips[1]);
                LoopFlg = false;
            }
        }



        /// <summary>
        /// "GAME START"を押した時の動作
        /// </summary>       
        public void GameStart()
        {
            SoundManager.Instance.PlayVoice(clips[2]);
            GameStartBtn.sprite = GameStartBtnOver;
            // Turning off the canvas raycaster blocks further taps on the title screen while the
            // start sequence runs.
            CancasRay.enabled = false;
            toggle.onValueChanged.RemoveAllListeners();
            toggle.interactable = false;
            toggle.enabled = false;
            // The movie or fade-out waits here until voice clip 2 has finished.
            StartCoroutine(AudioIsPlaying());
            conf.alreadyHomeOpenFast = false;
            conf.isLogined = true;
        }

        private IEnumerator AudioIsPlaying()
        {
            // Polls once per frame.
            while (SoundManager.Instance.isPlayingVoice)
            {
                yield return null;
            }

            //  最初の１週目に限り、動画を再生する
            DestroyImmediate(SingletonMonoBehaviour<LoadingSoundManager>.Instance.transform.gameObject);
            // Plays the opening movie only when tutorial is 0 outside the exam version. The movie
            // is given LoadingState to fade out with. Any other case fades out directly on the
            // "FadeFlag" parameter.
            if (conf.tutorial == 0 && !SwordInfoSprite.CheckExamVersion())
            {
                yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart());
                GameObject MovieObj = GameObject.Instantiate(Movie) as GameObject;
                MovieManager MovieManager = MovieObj.GetComponent<MovieManager>();
                yield return StartCoroutine(MovieManager.Play("Movies/OP_MOVE.mp4", LoadingState));
            }
            else
            {
                SingletonMonoBehaviour<SceneManager>.Instance.FadeOut(LoadingState, "FadeFlag");
            }
        }

        /// <summary>
        /// ボイスの音が鳴っているか判断したあとに呼ばれる
        /// </summary>
        public void SceneLoad()
        {
            conf.isHomeVoice = false;
            // Tutorial values 0 and 1 go to "Register". Otherwise an empty or null name goes to
            // "Rename". For example, tutorial 2 with name "" opens "Rename", and tutorial 2 with a
            // name opens Home in the main scene.
            if (conf.tutorial == 0 || conf.tutorial == 1)
            {
                SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Register",false);
            }
            else if (conf.name == null || conf.name == string.Empty)
            {
                SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Rename",false);
            }
            else
            {
                SingletonMonoBehaviour<SceneManager>.Instance.MainFlag = true;
                SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("Home", false);
            }
        }
        /// <summary>
        /// ゲームスタートボタンをＹ軸上方向へ移動させる関数
        /// </summary>
        private void StartBtnOnFunction()
        {
            // Tweens y from -85 to 125 over 0.5 s. iTween calls the "onupdate" method by name, so
            // renaming iTweenBackGameStartBtnOn breaks the motion.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", -85, "to", 125, "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc, "onupdate", "iTweenBackGameStartBtnOn"));
        }
        /// <summary>
        /// iTweenの動きにあわせてゲームスタートボタンを動かす関数
        /// </summary>
        /// <param name="value"></param>
        private void iTweenBackGameStartBtnOn(float value)
        {
            GameStartBtnObj.anchoredPosition = new Vector2(0f,value);
        }

        /// <summary>
        /// 引き継ぎボタンをＸ軸左に移動させる関数
        /// </summary>
        private void TakeoverBtnOnFunction()
        {
            // Tweens from 100 to -55 over 0.5 s through iTweenBackTakeoverBtnOn, which is also
            // called by name.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 100, "to", -55, "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc, "onupdate", "iTweenBackTakeoverBtnOn"));
        }
        /// <summary>
        /// iTweenの動きにあわせて引き継ぎボタンを動かす関数
        /// </summary>
        /// <param name="value"></param>
        private void iTweenBackTakeoverBtnOn(float value)
        {
            var pos = -167.08f;
            // The tweened value goes into the y component, and x stays fixed at -167.08.
            DataTakeoverBt.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos, value);
        }

        private IEnumerator GetStreamingSe()
        {
            // Builds the path from the streaming assets folder, Sounds, and HeapSounds[2] with
            // ".mp3" added.
            string streamingPath = Application.streamingAssetsPath + "/Sounds/" + SoundManager.Instance.HeapSounds[2] + ".mp3";

            WWW www = new WWW(streamingPath);

            yield return www;

            // Initialize also sets selectionSe for guests, so whichever of the two coroutines
            // finishes last decides the clip.
            selectionSe = www.audioClip;
            www.Dispose();
        }


        public void PlaySE()
        {
            SoundManager.Instance.PlaySE(selectionSe);
        }

    }

}
