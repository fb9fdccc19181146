/*
 * Drives an in-game web view. When created, it picks a banner set and a device path. On start it
 * loads the page named by the static FirstPageName, and it loads other pages when tabs or banners
 * are pushed, adding an hourly stamp to each URL. Pages talk back through messages from the
 * WebView plugin, which can reset the tabs, push point values into the page through JavaScript,
 * open a mail draft, or post a serial code to the app server and show the reply in a dialog.
 * Closing, or leaving for the Linkage scene, first shrinks the native view to a zero rect and then
 * destroys or hides it. Tab and banner state lives in the children of tabContent and
 * bannerContent, whose child order must match the index constants.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Linkage;
using TORVATRA.Game.Touken.Util;
using VoxelBusters.NativePlugins;

namespace TORVATRA.Game.Touken.Common
{
    public class WebViewButtonEvent : SingletonMonoBehaviour<WebViewButtonEvent>
    {
        /// <summary>
        /// Must be set before Start runs, since Start both selects the first tab and loads the
        /// first page from it. Only the how-to-play and notification names select a tab.
        /// </summary>
        public static string FirstPageName; //最初に開くページ
        /// <summary>
        /// Child indexes into tabContent used by ToggleSettings and SelectTab, so they must follow
        /// the order of the tab objects under tabContent.
        /// </summary>
        private const int NOTIFICATION_ = 0;
        private const int EVENT_AND_CAMPAIGN_ = 1;
        private const int HOW_TO_PLAY_ = 2;
        private const int FAQ_ = 3;
        private const int TWITTER_ = 4;
        private const int SERIALCODE_ = 5;
        /// <summary>
        /// Path pieces joined as base URL + HTML path + ViewDevice + page name + ".html"; for
        /// example "/faq" with "/android" ends in "/android/faq.html".
        /// </summary>
        public const string PAGE_NAME_NOTIFICATION_ = "/notice";
        public const string PAGE_NAME_EVENT_AND_CAMPAIGN_ = "/event";
        public const string PAGE_NAME_HOW_TO_PLAY_ = "/help";
        public const string PAGE_NAME_FAQ_ = "/faq";
        public const string PAGE_NAME_TWITTER_ = "/twitter";
        public const string PAGE_NAME_SERIALCODE_ = "/serial";
        public const string PAGE_NAME_CONTACT_US_ = "/contact_us";
        public const string PAGE_NAME_TERMS_ = "/terms";
        public const string PAGE_NAME_LINKAGE_ = "/linkage";
        private const string NEW_LINE = "\n"; //メール改行用

        /// <summary>
        /// Device folder inserted into every page URL. It is set once in DataSetting during Awake,
        /// so it is ready before Start builds the first URL.
        /// </summary>
        private string ViewDevice;
        private PlayerData playerData;

        public GameObject WebViewPanelBoard;
        private GameObject WebViewContents;
        private string WebViewPath; //ウェブビューに表示するページのパス
        /// <summary>
        /// The WebView component on this same object, cached in Awake; the load, JavaScript, hide
        /// and destroy calls all go through it.
        /// </summary>
        private WebView m_webview;
        public AudioClip SE;

        private GameObject globalMenuContent;
        public GameObject tabContent;

        public GameObject AndroidBannerContent;
        public GameObject iOSBannerContent;
        public GameObject NotPlaying;
        /// <summary>
        /// The banner set chosen by DataSetting. ResetBanner walks its children, and PushFAQ and
        /// ActivateBanner read its BannerContent component, whose banners must carry TabEvent.
        /// </summary>
        private GameObject bannerContent;
        public GameObject closeButtonContent;

        [SerializeField]
        ToukenConf toukenConf;

        /// <summary>
        /// Reply of the last server request, stored by IsValidRequest before it checks anything, so
        /// SendSerial can read its message field after a successful check.
        /// </summary>
        private LitJson.JsonData receivedJson;
        private string receiveHostName;

        /// <summary>
        /// Scheme registered with the WebView plugin in Start and again before each page load made
        /// through WebViewing.
        /// </summary>
        private string m_URLSchemeName = "unity";


        /// <summary>
        /// The plugin's load and message events are static, so subscribing here and unsubscribing
        /// in OnDisable keeps a disabled or destroyed panel from receiving events.
        /// </summary>
        void OnEnable()
        {
            VoxelBusters.NativePlugins.WebView.DidFinishLoadEvent += DidFinishLoadEvent;
            VoxelBusters.NativePlugins.WebView.DidReceiveMessageEvent += DidReceiveMessageEvent;
        }

        void OnDisable()
        {
            VoxelBusters.NativePlugins.WebView.DidFinishLoadEvent -= DidFinishLoadEvent;
            VoxelBusters.NativePlugins.WebView.DidReceiveMessageEvent -= DidReceiveMessageEvent;
        }


        /// <summary>
        /// Order matters: playerData must be cached before DataSetting reads isGamePlay, and
        /// DataSetting must run before Start builds the first URL from ViewDevice.
        /// </summary>
        void Awake()
        {
            ResetTab();
            playerData = ConfManager.Instance.PlayerData;
            m_webview = GetComponent<WebView>();
            DataSetting();
        }

        /// <summary>
        /// WebViewの始まりの処理(FirstPageNameで指定したページを開く)
        /// </summary>
        void Start()
        {
            // The frame is set before the first load so the native view is placed over the panel's
            // p1 to p2 area.
            SetFrame();
            AddNewURLSchemeName();
            FirstToggleSetting();
            FirstWebPage(FirstPageName);
            closeButtonContent.GetComponent<ButtonEvent>().interactable = true;
        }

        /// <summary>
        /// FirstPageNameで決めたページにあわせたタブをONにしておく
        /// </summary>
        private void FirstToggleSetting() 
        {
            // Any other page name leaves every tab in the state ResetTab gave it in Awake, so no
            // tab shows as selected.
            switch (FirstPageName) {
                case PAGE_NAME_HOW_TO_PLAY_:
                    ToggleSettings(HOW_TO_PLAY_);
                    break;

                case PAGE_NAME_NOTIFICATION_:
                    ToggleSettings(NOTIFICATION_);
                    break;
            }
        }


        /// <summary>
        /// Webページの読み込みが完了したら閉じるボタンを押せるようにする
        /// </summary>
        /// <param name="_webview"></param>
        private void DidFinishLoadEvent(WebView _webview)
        {
            // Only turns the button on; no method in this class turns it off.
            closeButtonContent.GetComponent<ButtonEvent>().interactable = true;
        }

        /// <summary>
        /// WebViewからメッセージが来た時の処理
        /// </summary>
        /// <param name="_webview">Webビュー</param>
        /// <param name="_message">Webビューからのメッセージ</param>
        private void DidReceiveMessageEvent(WebView _webview, WebViewMessage _message)
        {
            string strPoint;
            Dictionary<string, string> d;

            // An "action" argument is handled before the host, so a message can reset the tabs and
            // still run its host branch below; only "reset" is recognised.
            if (_message.Arguments.Count > 0 && _message.Arguments.ContainsKey("action"))
            {
                switch (_message.Arguments["action"])
                {
                    case "reset":
                        this.ResetTab();
                        break;
                }
            }

            // Unknown hosts and "help" do nothing.
            switch (_message.Host)
            {
                case "koshuGold":
                    this.receiveHostName = _message.Host;
                    // Builds a call such as PointView(120,30) from playerData.point and
                    // playerData.freePoint and runs it in the loaded page.
                    strPoint = "PointView(" + playerData.point + "," + playerData.freePoint + ")";
                    m_webview.EvaluateJavaScriptFromString(strPoint);
                    break;
                case "mail":
                    // The page supplies the recipient; SendMail builds a prefilled draft with the
                    // player's id, device and OS.
                    SendMail(_message.Arguments["address"].ToString());
                    break;
                case "privacy_policy":
                    strPoint = "DrawString()";
                    m_webview.EvaluateJavaScriptFromString(strPoint);
                    break;

                case "help":
                    break;

                case "serial":
                    // Copies reward_id and serialcode into a new dictionary that becomes the
                    // request parameters for /sp/serial.
                    d = new Dictionary<string, string>();
                    d.Add("reward_id", _message.Arguments["reward_id"].ToString());
                    d.Add("serialcode", _message.Arguments["serialcode"].ToString());
                    StartCoroutine(this.SendSerial(d));
                    break;
            }
        }

        /// <summary>
        /// Posts the serial parameters and shows the reply's "message" text in a dialog only when
        /// IsValidRequest accepts the reply. The using block disposes the request once the
        /// coroutine ends.
        /// </summary>
        private IEnumerator SendSerial(Dictionary<string, string> serial)
        {
            using (var req = new ToukenAppServerRequest(this))
            {
                yield return StartCoroutine(req.api("/sp/serial", serial, false));
                // On any failed check the coroutine ends without a dialog.
                if (!this.IsValidRequest(req))
                {
                    yield break;
                }

                DialogManager.Instance.SetLabel("Yes", "No", "Close");
                DialogManager.Instance.ShowSubmitDialog(this.receivedJson["message"].ToString(), result =>
                {
                });

            }
        }

        /// <summary>
        /// Returns true only when the request raised no exception, a JSON reply exists, and its
        /// "status" parses to 0; every other status, including 97, returns false. receivedJson is
        /// stored and getNextStatusScene is called before any check, so both happen even when the
        /// result is false. int.Parse throws if status is not an integer string.
        /// </summary>
        private bool IsValidRequest(ToukenAppServerRequest req)
        {
            int responseStatus = -1;
            this.receivedJson = req.getReceiveJsonData();
            var exceptionData = req.getExceptionData();
            req.getNextStatusScene();

            if (exceptionData != null)
            {
                return false;
            }
            if (this.receivedJson == null)
            {
                return false;
            }
            responseStatus = int.Parse(this.receivedJson["status"].ToString());
            if (responseStatus == 97)
            {
                return false;
            }
            if (responseStatus != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// URL Schemeを登録
        /// </summary>
        private void AddNewURLSchemeName()
        {
            // Called from Start and from WebViewing, but not from PushContactUs or FirstWebPage.
            m_webview.AddNewURLSchemeName(m_URLSchemeName);
        }

        /// <summary>
        /// WebViewキャッシュ不具合回避用のURLリローダー
        /// </summary>
        private void ExLoadRequest(string WebViewPath)
        {
            string currentTimeCode; //時間を入れる一時相変数

            // The stamp is the year followed by two-digit month, day and hour, ten digits in all
            // (an hour of 7 becomes "07"). It changes only once an hour, so reloading a page
            // within the same hour requests the same URL.
            currentTimeCode = DateTime.Now.Year.ToString();
            currentTimeCode += DateTime.Now.Month.ToString("D2");
            currentTimeCode += DateTime.Now.Day.ToString("D2");
            currentTimeCode += DateTime.Now.Hour.ToString("D2");

            // The stamp is added as a bare query with no key, so the URL ends in ".html?" followed
            // by the ten digits.
            WebViewPath = WebViewPath + "?" + currentTimeCode;
            m_webview.LoadRequest(WebViewPath);
        }

        /// <summary>
        /// WebViewのRect情報を更新
        /// </summary>
        public void SetFrame()
        {
            //ネイティブのビューを左上から一定サイズで表示させる
            var newFrame = new Rect();

            //左上の位置を把握する
            //ここのカメラはウィンドウの親、2階層上に所属しているカメラを取得すること
            Camera scaledCamera = null;
            // Starts at the panel's parent and climbs at most 100 levels until an object with a
            // Canvas is found; that canvas's worldCamera turns the marker positions into screen
            // points.
            Transform cameraChild = WebViewPanelBoard.transform.parent; //2階層上に所属しているカメラを取得するのに必要な相対変数
            for (int i = 0; i < 100; i++)
            {
                Canvas scaledCanvas = cameraChild.GetComponent<Canvas>();
                if (scaledCanvas != null)
                {
                    scaledCamera = scaledCanvas.worldCamera;
                    break;
                }
                cameraChild = cameraChild.parent;
            }

            RectTransform p1 = null;
            RectTransform p2 = null;

            //このWebViewPanelの子を取得してp1とp2を作る
            for (int i = 0; i < WebViewPanelBoard.transform.childCount; i++)
            {
                // The markers are found by the names "p1" (top left) and "p2" (bottom right) among
                // the panel's direct children; if a name repeats, the last match wins.
                Transform childRect = WebViewPanelBoard.transform.GetChild(i);
                switch (childRect.name)
                {
                    case "p1":
                        p1 = childRect.transform as RectTransform;
                        break;

                    case "p2":
                        p2 = childRect.transform as RectTransform;
                        break;
                }
            }

            // Unity screen points have y growing upward from the bottom, so the top-left marker
            // has the larger y.
            var leftUpPoint = scaledCamera.WorldToScreenPoint(p1.position);
            var rightDownPoint = scaledCamera.WorldToScreenPoint(p2.position);

            newFrame.x = leftUpPoint.x;
            newFrame.y = leftUpPoint.y;
            newFrame.width = rightDownPoint.x - leftUpPoint.x;
            // Example: p1 at (100,1700) and p2 at (980,300) on a 1920-high screen give width 880,
            // height 1400, and a y of 1920 - 1700 = 220 measured from the top.
            newFrame.height = leftUpPoint.y - rightDownPoint.y;
            // Overwrites the y set above, turning the bottom-origin y into a top-origin y for the
            // native view.
            newFrame.y = Screen.height - leftUpPoint.y;

            // UGUI座標 → ネイティブ座標スケール
            var webview = GameObject.FindObjectOfType<WebView>();
            // The frame is applied to the first WebView found in the scene, and only if one
            // exists.
            if (webview != null)
            {
                var gameScreenSize = ScreenHelper.GetScreenSize();
                // Converts Unity pixels to the size ScreenHelper reports. For example, a reported
                // size of 540x960 on a 1080x1920 screen gives 0.5 on both axes, turning the frame
                // above into (50,110,440,700).
                var scale = new Vector2(gameScreenSize.x / Screen.width, gameScreenSize.y / Screen.height);
                newFrame.x *= scale.x;
                newFrame.y *= scale.y;
                newFrame.width *= scale.x;
                newFrame.height *= scale.y;

                webview.Frame = newFrame;
            }


        }

        /// <summary>
        /// イベントトリガーになる
        /// ゲームデータをセットする
        /// バナーの切り替え
        /// </summary>
        private void DataSetting()
        {
            // Both branches set ViewDevice to "/android"; only the banner set differs,
            // AndroidBannerContent while playing and NotPlaying otherwise. iOSBannerContent is not
            // chosen here.
            if (playerData.isGamePlay)
            {
                ActivateUseBannerContent(AndroidBannerContent);
                ViewDevice = "/android";
            }
            else
            {
                ActivateUseBannerContent(NotPlaying);
                ViewDevice = "/android";
            }
        }

        /// <summary>
        /// バナーのアクティブ化
        /// </summary>
        /// <param name="useBannerContent"></param>
        private void ActivateUseBannerContent(GameObject useBannerContent)
        {
            // Remembers the banner set so later banner calls act on it, and shows it; the other
            // sets keep whatever active state they had in the scene.
            bannerContent = useBannerContent;
            bannerContent.SetActive(true);
        }

        /// <summary> 
        /// お知らせへの遷移
        /// </summary>
        public void PushNotification()
        {
            WebViewing(PAGE_NAME_NOTIFICATION_);
        }

        /// <summary>
        /// イベント/キャンペーンへの遷移
        /// </summary>
        public void PushEventAndCampaign()
        {
            WebViewing(PAGE_NAME_EVENT_AND_CAMPAIGN_);
        }

        /// <summary>
        /// 遊び方への遷移
        /// </summary>
        public void PushHowToPlay()
        {
            WebViewing(PAGE_NAME_HOW_TO_PLAY_);
        }

        /// <summary>
        /// FAQへの遷移
        /// </summary>
        public void PushFAQ()
        {
            WebViewing(PAGE_NAME_FAQ_);
            // Runs after WebViewing because ActivateBanner returns early for the FAQ page and
            // leaves the failure banner untouched. Turning it off here stops it from being pushed
            // while FAQ is shown, and loading any other page through WebViewing turns it back on.
            bannerContent.transform.GetComponent<BannerContent>().FailureBanner.GetComponent<TabEvent>().interactable = false;  
        }

        /// <summary>
        /// 公式Twitterの遷移
        /// </summary>
        public void PushTwitter()
        {
            WebViewing(PAGE_NAME_TWITTER_);
        }

        /// <summary>
        /// ウェブビューを閉じる
        /// </summary>
        public void PushClose()
        {
            // Back-key handling depends on the current scene: in Linkage it is pointed at
            // LinkageManager.OnBackBtn, in Boot or Maintenance it is cleared, and elsewhere it is
            // left as it was.
            if (Application.loadedLevelName == "Linkage") 
            {
                SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
                SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(FindObjectOfType<LinkageManager>().OnBackBtn);
            } 
            else if(Application.loadedLevelName == "Boot" || Application.loadedLevelName == "Maintenance") 
            {
                SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            }

            // The zero frame is applied before the native view is destroyed, as FadeInLinkage does
            // before hiding it.
            SetZeroRect();
            PlaySE();

            // The native view goes first; WebViewObjectDestroy then waits for the component to go
            // away before removing this whole object.
            m_webview.Destroy();
            StartCoroutine(WebViewObjectDestroy());
        }

        /// <summary>
        /// シリアルコード入力へと遷移
        /// </summary>
        public void PushSerialCode()
        {
            // ResetTab re-enables every tab and hides their check images, since the serial page
            // has no tab of its own.
            ResetTab();
            WebViewing(PAGE_NAME_SERIALCODE_);
        }

        /// <summary>
        /// シリアルコードの失敗へと遷移
        /// </summary>
        public void PushFailure()
        {
            // Marks the FAQ tab (child index 3) as on and unpushable, then loads the same page
            // PushFAQ loads. Unlike PushFAQ, it does not switch the failure banner off.
            ToggleSettings(FAQ_);
            WebViewing(PAGE_NAME_FAQ_);
        }

        /// <summary>
        /// お問合せへと遷移
        /// </summary>
        public void PushContactUs()
        {
            // Loads through ExLoadRequest directly, so unlike WebViewing there is no sound, no
            // scheme registration and no ActivateBanner call. ResetBanner re-enables every banner
            // child instead.
            ResetTab();
            ResetBanner();
            WebViewPath = ToukenAppServerRequest.GetStaticUrl() + UrlUtil.GetWebViewHtmlPath() + ViewDevice + "/contact_us.html";
            ExLoadRequest(WebViewPath);
        }

        /// <summary>
        /// 連携へと遷移
        /// </summary>
        public void PushTakeOver()
        {
            StartCoroutine(FadeInLinkage());
        }

        /// <summary>
        /// 連携をFadeInさせて遷移させます
        /// </summary>
        /// <returns></returns>
        public IEnumerator FadeInLinkage() 
        {
            // Order matters: the view is shrunk and hidden before the fade starts, and the scene
            // loads only after the fade coroutine finishes.
            SetZeroRect(); //ウェブビューを閉じる(Warning回避) 
            PlaySE(); //効果音を再生

            //ウェブビューを非表示にする
            m_webview.Hide();

            //Fadeout開始
            yield return StartCoroutine(SceneManager.Instance.FadeOutStart(null, "FadeFlag"));

            //Fadeがおわったらシーンを切り替える
            SceneManager.Instance.LoadLevelQuick("Linkage", false);
        }

        /// <summary>
        /// 連携ページの時のヘッダー
        /// </summary>
        public void ShowLinkagePage()
        {
            // Hides the tab row and all three banner sets.
            tabContent.SetActive(false);
            DeactivateBanner(AndroidBannerContent);
            DeactivateBanner(iOSBannerContent);
            DeactivateBanner(NotPlaying);
        }

        /// <summary>
        /// ウェブビューを0ウェ位置に出してウェブビューを閉じる(WarningのWorkAround)
        /// </summary>
        private void SetZeroRect()
        {
            var zeroRect = new Rect();
            zeroRect.x = 0f;
            zeroRect.y = 0f;
            zeroRect.height = 0f;
            zeroRect.width = 0f;
            m_webview.Frame = zeroRect; //ウェブビューを閉じる
        }

        /// <summary>
        /// Waitして開放
        /// </summary>
        /// <returns></returns>
        private IEnumerator WebViewObjectDestroy()
        {
            // Polls once per frame until the WebView reference compares equal to null, as Unity's
            // overloaded equality reports for a destroyed component; only then is this whole
            // GameObject destroyed.
            while (true)
            {
                if (m_webview == null) //m_webview変数がnullになったらWebViewを削除する
                {
                    Destroy(gameObject);
                    yield break;
                }
                yield return null;
            }

        }

        /// <summary>
        /// ページ遷移を開始する際のタブのリセット
        /// </summary>
        public void ResetTab()
        {
            // Each child of tabContent must carry both TabEvent and Toggle. Every tab becomes
            // pushable and its check graphic is hidden, while Toggle.isOn is left unchanged.
            for (int i = 0; i < tabContent.transform.childCount; i++)
            {
                tabContent.transform.GetChild(i).GetComponent<TabEvent>().interactable = true;
                tabContent.transform.GetChild(i).GetComponent<Toggle>().interactable = true;
                tabContent.transform.GetChild(i).GetComponent<Toggle>().graphic.enabled = false;
            }
        }

        /// <summary>
        /// タブが不要なページだったらタブを非アクティブにする
        /// </summary>
        public void DeactivateTab()
        {
            tabContent.SetActive(false);
        }

        /// <summary>
        /// ページ遷移を開始する際のバナーのリセット
        /// </summary>
        public void ResetBanner()
        {
            // Only the children of the chosen banner set are touched, and each must carry TabEvent
            // and Toggle.
            for (int i = 0; i < bannerContent.transform.childCount; i++)
            {
                bannerContent.transform.GetChild(i).GetComponent<TabEvent>().interactable = true;
                bannerContent.transform.GetChild(i).GetComponent<Toggle>().interactable = true;
            }
        }

        /// <summary>
        /// バナーが不要なページだったらバナーを非アクティブにする
        /// </summary>
        /// <param name="banner"></param>
        public void DeactivateBanner(GameObject banner)
        {
            if (banner.activeSelf)
            {
                banner.SetActive(false);
            }
        }

        /// <summary>
        /// タブのisOnイメージを表示させておく
        /// </summary>
        private void ActivateIsOnImage()
        {
            // Shows every tab's check image and makes each tab pushable through TabEvent, without
            // changing Toggle.interactable or isOn.
            for (int i = 0; i < tabContent.transform.childCount; i++)
            {
                tabContent.transform.GetChild(i).GetComponent<Toggle>().graphic.enabled = true;
                tabContent.transform.GetChild(i).GetComponent<TabEvent>().interactable = true;
            }
        }


        /// <summary>
        /// Webページを表示する
        /// </summary>
        /// <param name="pageName"></param>
        private void WebViewing(string pageName)
        {
            // Registers the scheme again before each load, then plays the sound, builds the URL
            // and updates the banners before the request is sent.
            AddNewURLSchemeName();
            PlaySE();

            WebViewPath = ToukenAppServerRequest.GetStaticUrl() + UrlUtil.GetWebViewHtmlPath() + ViewDevice + pageName + ".html";
            ActivateBanner(pageName);
            ExLoadRequest(WebViewPath);
        }

        /// <summary>
        /// バナーのアクティブ化
        /// </summary>
        /// <param name="pageName"></param>
        void ActivateBanner(string pageName)
        {
            // While playing, the serial banner is always enabled. In both branches the failure
            // banner is enabled for every page except FAQ, where it is left as it was.
            if (playerData.isGamePlay)
            {
                bannerContent.transform.GetComponent<BannerContent>().SerialBanner.GetComponent<TabEvent>().
                            interactable = true;
                if (pageName == PAGE_NAME_FAQ_)
                {
                    return;
                }
                bannerContent.transform.GetComponent<BannerContent>().FailureBanner.GetComponent<TabEvent>().interactable = true;
            }
            else
            {
                if (pageName == PAGE_NAME_FAQ_)
                {
                    return;
                }
                bannerContent.transform.GetComponent<BannerContent>().FailureBanner.GetComponent<TabEvent>().interactable = true; 
            }
        }

        /// <summary>
        /// 送信元の情報を本文に書いてメール送信
        /// </summary>
        public void SendMail(string address)
        {
            string subject = "【刀剣乱舞-Online-Pocket】お問い合わせ";
            string body = "お問い合わせ内容を本文にご記入ください。" + NEW_LINE;
            body += "▼本文" + NEW_LINE;
            // Five blank lines leave room for the player's text between the heading and the info
            // block.
            for (int i = 0; i < 5; i++) {
                body += NEW_LINE;
            }
            body += "■下記お客様の情報となります。" + NEW_LINE;
            body += "【】枠内の情報を変更、削除しないでください。" + NEW_LINE;
            body += "----------------------------------------" + NEW_LINE;
            // The bracketed fields hold the playing user id, the device model and the operating
            // system string.
            body += "【ID：" + Boot.Auth.playingUserId + "】" + NEW_LINE;
            body += "【Device：" + SystemInfo.deviceModel + "】" + NEW_LINE;
            body += "【OS：" + SystemInfo.operatingSystem + "】" + NEW_LINE;
            body += "----------------------------------------";

            // EscapeDataString percent-encodes the Japanese text, spaces and newlines so subject
            // and body survive as query values in the mailto URI.
            subject = System.Uri.EscapeDataString(subject);
            body = System.Uri.EscapeDataString(body);
            Application.OpenURL("mailto:" + address + "?subject=" + subject + "&body=" + body);
        }

        /// <summary>
        /// SEを流す(WebViewの切り替えのたびに)
        /// </summary>
        private void PlaySE()
        {
            SoundManager.Instance.PlaySE(SE);
        }

        /// <summary>
        /// Webページを表示する(シーンが切り替わった際の初回のみ使用するメソッド)
        /// </summary>
        public void FirstWebPage(string pageName)
        {
            // Builds the same URL as WebViewing but skips the sound, scheme registration and
            // banner update; Start registers the scheme just before calling this.
            WebViewPath = ToukenAppServerRequest.GetStaticUrl() + UrlUtil.GetWebViewHtmlPath() + ViewDevice + pageName + ".html";
            ExLoadRequest(WebViewPath);

        }

        /// <summary>
        /// タブ設定
        /// </summary>
        /// <param name="toggleName">ONにするToggle</param>
        private void ToggleSettings(int toggleName)
        {
            // toggleName is a child index of tabContent, not a name. The chosen tab shows its
            // check image, turns on, and stops responding to pushes through TabEvent.
            tabContent.transform.GetChild(toggleName).GetComponent<Toggle>().graphic.enabled = true;
            tabContent.transform.GetChild(toggleName).GetComponent<Toggle>().isOn = true;
            tabContent.transform.GetChild(toggleName).GetComponent<TabEvent>().interactable = false;
        }

        /// <summary>
        /// Maps a page name to a tab index. Only the how-to-play page has its own mapping, and
        /// every other name, including unknown ones, falls back to the notification tab at index 0.
        /// </summary>
        private int SelectTab(string pageName)
        {
            int resultNumber;

            switch (pageName) 
            {
                case PAGE_NAME_HOW_TO_PLAY_:
                    resultNumber = HOW_TO_PLAY_;
                    break;

                default:
                    resultNumber = NOTIFICATION_ ;
                    break;
            }
            return resultNumber;
        }
    }
}
