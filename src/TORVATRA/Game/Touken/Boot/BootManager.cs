/*
 * Runs the boot scene. It checks the client version, then either logs in with stored credentials
 * or shows the game settings screen for guest play or manual login, and finally authenticates and
 * loads the next scene. BootStart starts VersionCheck, which configures the shared
 * ToukenAppServerRequest URLs and flags, initializes sound and hands off to TorvatraSplash. Guest
 * play, manual login and stored credentials all end in _Authenticate. That method drives the Auth
 * component on this GameObject through Login and, for registered accounts, through LoginWorld,
 * asset bundle setup and LoginStart. Credentials persist through GameDataManager under sp_id and
 * passwd.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;
using System.Linq;
using System.Collections.Generic;


namespace TORVATRA.Game.Touken.Boot
{
	/// <summary>
	/// ブートストラップ
	/// </summary>
	public class BootManager : SingletonMonoBehaviour<BootManager>
	{

		// 開発用
		[SerializeField]
		private string userId;
		// 開発用
		[SerializeField]
		private string passwd;

		/// <summary>次に遷移するページを指定する（本番:Title 開発:Start）</summary>
		/// 開発時にここを変更
		[SerializeField]
		private string NextScene;


		[SerializeField]
		private ToukenConf conf;

		[SerializeField]
		private PlayerData playerData;

		/// <summary>連携受付番号</summary>
		private string RegistrId;
		
		public GameObject GameSettingObj;	//option
		public GameObject HostPlayBtObj;    //option	enable or disable
		public Button[] SceneBts;			//TodArea 
		public GameObject GuestPlayPopup;   //popup

		/// <summary>
		/// When true, the host play button is hidden and guest selection skips its popup and
		/// requests an account at once.
		/// </summary>
		private bool ExamFlag;
		public Button GuestPlayBt;
		public Button HostPlayBt;
		public Toggle ConsentCheckTg;
        public GameObject ncmbObj;

		public Caution caution;				//連携ボタン生成用

		#region LOGIN

		public InputField userIdField;
		public InputField passwdField;

		/// <summary>
		/// ログインページの呼び出ししたい時に使用する。
		/// </summary>
		public GameObject loginView;

		#endregion

		public AudioClip bgm;
		public AudioClip se;

		public BootManager ()
		{


		}

		public void Awake ()
		{
			Input.multiTouchEnabled = false;

			Application.targetFrameRate = 30;

			// Copies the compression setting from the serialized ToukenConf into the static
			// helper, so conf must be assigned in the inspector.
			TextureFormatHelper.IsUseCompress = conf.IsUseCompress;

			// Removes an existing object named MaskCanvas if one is found.
			if( GameObject.Find( "MaskCanvas" ) ) {
				Destroy(GameObject.Find("MaskCanvas"));
			}
		}

        private void Start()
        {

            // A UnityEngine.Object converts to false when Find returns nothing, so the prefab is
            // spawned only when no NCMBManager exists. Renaming the clone away from its default
            // "(Clone)" name lets this same check find it.
            if(GameObject.Find("NCMBManager")== false)
            {
                GameObject obj;
                obj = (GameObject) Instantiate(ncmbObj);
                obj.name = "NCMBManager";
            }
        }

        //初期起動画面のフェードアウトとバージョンチェック開始
        public void BootStart()
		{
			// Shows the SceneManager mask and clears any registered back-key callbacks before the
			// version request starts.
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			StartCoroutine(VersionCheck());
		}

		/// <summary>
		/// バージョン確認
		/// </summary>

		private IEnumerator VersionCheck()
		{
			var req = new ToukenAppServerRequest(this);

			// The string from GetClientVersion is sent as app_ver. Calling it also stores the
			// version in ToukenAppServerRequest.clientVersion.
			var param = new Dictionary<string, string>()
						{
							{ "app_ver",GetClientVersion() },
							{ "device","2" }
						};

			yield return StartCoroutine(req.postRequestSimple(conf.GameServerUrl + "/ver", param));
			var data = req.getReceiveJsonData();

			// url_static and asset_ver are optional. When url_static is present it replaces any
			// static URL set before, such as the one from Caution.Start. It is also given to the
			// Auth component, which must sit on this same GameObject.
			if (data.Contains ("url_static")) {
				var urlStatic = (string)data ["url_static"];
				var auth = GetComponent<Auth>();
				auth.StaticServerUrl = urlStatic;
				ToukenAppServerRequest.SetStaticUrl(urlStatic);
			}

			if(data.Contains ("asset_ver")) {
				ToukenAppServerRequest.AssetVer = data ["asset_ver"].ToString();
			}

			// 自動的にここに接続される
			ToukenAppServerRequest.SetBaseUrl(data ["url"].ToString());
			ToukenAppServerRequest.SetSysUrl(data ["url"].ToString());

			// With the check disabled, updateFlag keeps whatever value it already had.
			if (!conf.DisableUpdateCheck) {

				ToukenAppServerRequest.updateFlag = (bool)data ["is_verup"];

			}

			if (!conf.DisableExamFlag) {

				//新規登録画面、権限、TOPの隠蔽と特定アセットのみロードを行うシステムが乗ったということを知らせるフラグ
				ExamFlag = (bool)data ["is_exam"];
				ExamFlag = false;
				ToukenAppServerRequest.examFlag = ExamFlag;

			}
			// Disposed by hand, only after every needed field has been read from data.
			req.Dispose ();

			yield return StartCoroutine(SingletonMonoBehaviour<SoundManager>.Instance.Initialize());

			StartCoroutine(TorvatraSplash());
		}

		private string GetClientVersion()
		{
			var version = "0.0";

			// The "0.0" default is always replaced by the bundle version name.
			version = TORVATRA.Game.Common.AndroidBundleVersionManager.GetVersionName();
			ToukenAppServerRequest.clientVersion = version;

			return version;
		}

		/// <summary>
		/// DMM会員証
		/// </summary>
		private IEnumerator TorvatraSplash()
		{
			// All three keys must be saved for automatic login. GetGuestAccount and Login both
			// write them. This path skips GetSe, the BGM and the fade-in, so se keeps its
			// inspector value.
			if (GameDataManager.Has ("PlayType") && GameDataManager.Has ("passwd") && GameDataManager.Has ("sp_id") ) {
				StartCoroutine (_Authenticate (false));
				yield break;
			}

			GameSettingObj.SetActive (true);
			if (ExamFlag)
			{
				HostPlayBtObj.SetActive (false);
			}
			yield return StartCoroutine(GetSe ());
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(bgm);
			SingletonMonoBehaviour<SceneManager>.Instance.FadeIn(null, "FadeFlag");

		}

		private IEnumerator GetSe(){
			// Loads sound HeapSounds[2] as an mp3 from StreamingAssets. Until this finishes, se
			// holds its inspector value. playSwrSe003 and the web views opened by Caution play
			// whatever se holds at that moment.
			string sePath = Application.streamingAssetsPath + "/Sounds/" + SingletonMonoBehaviour<SoundManager>.Instance.HeapSounds[2] + ".mp3";
			
			WWW www = new WWW( sePath );
			yield return www;
			se = www.audioClip;
			se.name = SingletonMonoBehaviour<SoundManager>.Instance.HeapSounds[2];
			www.Dispose();
		}

		#region POP

		/// <summary>
		/// ゲーム設定ページ中に表示されるPOPを表示する
		/// </summary>
		public void GuestPlaySelectPopOpen()
		{
			if (ExamFlag)
			{
				StartCoroutine (GetGuestAccount());
			}
			else
			{
				GuestPlayPopup.SetActive (true);
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
				// After the reset, the back-key handlers are this popup's close and the se sound,
				// registered in that order.
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (GuestPlaySelectPopClose);
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (playSwrSe003);
			}
		}

		/// <summary>
		/// ゲーム設定ページ中に表示されるPOPを消す
		/// </summary>
		public void GuestPlaySelectPopClose ()
		{			
			GuestPlayPopup.SetActive (false);
 			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
		}

		#endregion

		#region PATTERN_ONE

		public void GuestPlay ()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
			StartCoroutine (GetGuestAccount ());
		}

		public IEnumerator GetGuestAccount ()
		{

			// Buttons are locked first so repeated taps cannot start a second guest request.
			// Nothing here unlocks them again.
			SceneBtsLock ();

			//フラグ
			GameDataManager.Save ("PlayType", "Guest");
			WWWForm param = new WWWForm ();
			param.AddField ("device", "2");
			WWW www = new WWW (ToukenAppServerRequest.GetBaseUrl () + "/sp/guest", param);

			yield return www;

			JsonData jsonText = JsonMapper.ToObject (www.text);

			if (www.text == null || www.text == string.Empty) {
				Application.LoadLevel("Error");
				yield return null;
			}
			// status is compared as text, so a numeric 97 and the string "97" both match.
			if (jsonText ["status"].ToString () == 97.ToString ()) {
				Application.LoadLevel ("Maintenance");
				yield return null;
			}

			JsonData data = JsonMapper.ToObject (www.text);

			// Storing sp_id and passwd completes the three keys, so TorvatraSplash logs in
			// automatically on later boots.
			GameDataManager.Save ("sp_id", data ["sp_id"].ToString ());
			GameDataManager.Save ("passwd", data ["passwd"].ToString ());

			SingletonMonoBehaviour<SceneManager>.Instance.FadeOut (null, "FadeFlag");
			// The fade-out has already started above, so _Authenticate runs with its default of no
			// fade.
			StartCoroutine (_Authenticate ());

		}

		/// <summary>
		/// はいを押した場合の処理
		/// </summary>
		public void LinkageBtn()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.FadeOut(null, "FadeFlag");

			SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick ("Linkage", true);
		}

		public void SceneBtsLock()
		{
			foreach( var button in SceneBts )
				button.interactable = false;
		}

		#endregion

		/// <summary>
		/// v3系のAPIからを利用して初回ログイン
		/// </summary>
		public void Login()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);

			//入力情報でログイン
			GameDataManager.Save ("PlayType", "Guest");

			GameDataManager.Save ("sp_id", userIdField.text);
			GameDataManager.Save ("passwd", passwdField.text);

			Initialize();
		}

		/// <summary>
		/// ログインビューを閉じる
		/// </summary>
		public void LoginViewClose()
		{
			loginView.SetActive(false);

			GameSettingObj.SetActive(true);
			if(ExamFlag)
				HostPlayBtObj.SetActive(false);

			caution.ActiveWebViewButton();
		}

		/// <summary>
		/// 規約に同意しているか確認
		/// </summary>
		/// <param name="flag">true:チェック済み false:チェック解除</param>
		public void ConsentCheck( bool flag)
		{

			// The flag argument is not used. Both buttons follow the toggle's current state.
			GuestPlayBt.interactable = ConsentCheckTg.isOn;
			HostPlayBt.interactable = ConsentCheckTg.isOn;
		}

		public void Initialize(bool isFadeOut=false)
		{
			// Takes PlayerData from ConfManager. Paths that call _Authenticate directly keep using
			// the serialized playerData field.
			playerData = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;

			StartCoroutine (_Authenticate(isFadeOut));
		}

		/// <summary>ログイン処理</summary>
		private IEnumerator _Authenticate(bool isFadeOut = false)
		{
			if (isFadeOut)
			{
				yield return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart(null, "FadeFlag"));
			}

			var auth = GetComponent<Auth>();
			auth.AppId = conf.AppId;
			// These URLs come from the statics that VersionCheck set, so VersionCheck must have
			// completed first.
			auth.GameServerUrl = ToukenAppServerRequest.GetBaseUrl();
			auth.StaticServerUrl = ToukenAppServerRequest.GetStaticUrl();

			// プレイヤー設定取得
			playerData.userId = GameDataManager.Load<string>("sp_id");
			playerData.passwd = GameDataManager.Load<string>("passwd");
			auth.userId = playerData.userId;
			auth.passwd = playerData.passwd;

			yield return StartCoroutine(auth.Login());

			// On maintenance or error, nothing more happens in this method. For status 97, Login
			// has already loaded Maintenance.
			if (!auth.IsMaintenance && !auth.HasError)
			{
				if (auth.IsRegisterd)
				{
					// すでに登録済みならワールドサーバログイン
					yield return StartCoroutine(auth.LoginWorld());

                    // Uses the static ID that LoginWorld just set, prefixed with "u".
                    MetapsAnalyticsScript.SetUserProfile("ORIGINAL_ID", "u"+ Auth.playingUserId);

                    // With StreamingAssets set, bundles come from conf.AssetBundleUrl. Otherwise
                    // they come from the static server URL plus the asset bundle base path. Both
                    // use the asset_ver from VersionCheck.
                    if (SingletonMonoBehaviour<AssetBundleManager>.Instance.StreamingAssets) 
                    {
                        yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Initialize(conf.AssetBundleUrl, ToukenAppServerRequest.AssetVer));
                    } 
                    else 
                    {
					    yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Initialize(auth.StaticServerUrl +  UrlUtil.GetAssetBundleBasePath(), ToukenAppServerRequest.AssetVer));
                    }

                    // LoginStart fills PlayerData before NextScene loads, so that scene starts
                    // with the player's state.
                    yield return StartCoroutine(LoginStart());

                    SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick (NextScene, false);
                }
                else
                {
                	//is_banが見つかった場合はそのまま終了させる
                	if(auth.isBan) yield break;

				    // 登録していない場合
				    ToukenAppServerRequest.PlatformUserId = string.Empty;

				    yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Initialize(auth.StaticServerUrl +  UrlUtil.GetAssetBundleBasePath(), ToukenAppServerRequest.AssetVer));
				    SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick ("World", true);
			    }
			}
		}

		public IEnumerator LoginStart()
		{
			JsonData Json;
			using (ToukenAppServerRequest req = new ToukenAppServerRequest(this)) {

				// Runs with the cookie, base URL and token that LoginWorld stored on
				// ToukenAppServerRequest.
				yield return StartCoroutine( req.api( "/login/start", null, true ) );
				Json = req.getReceiveJsonData();
			}

			// name, secretary and secretary_serial_id may be null and fall back to an empty string
			// or 0. The other keys are read without such checks.
			if(Json["name"] == null)
				playerData.name = string.Empty;
			else
				playerData.name = Json["name"].ToString();

			playerData.level = JsonUtil.toInt(Json["level"]);
			playerData.exp = JsonUtil.toInt(Json["exp"]);
			playerData.max_sword = JsonUtil.toInt(Json["max_sword"]);
			playerData.max_equip = JsonUtil.toInt(Json["max_equip"]);
			playerData.tutorial = JsonUtil.toInt(Json["tutorial"]);

			if(Json["secretary"] == null)
				playerData.secretary = 0;
			else
				playerData.secretary = JsonUtil.toInt((JsonData)Json["secretary"].ToString());

            if (Json["secretary_serial_id"] == null)
                playerData.secretary_serial_id = 0;
            else
                playerData.secretary_serial_id = JsonUtil.toInt((JsonData)Json["secretary_serial_id"].ToString());

            playerData.secretary_hp = JsonUtil.toInt(Json["secretary_hp"]);
			playerData.secretary_hp_max = JsonUtil.toInt(Json["secretary_hp_max"]);

			playerData.money = JsonUtil.toInt(Json["currency"]["money"]);
			playerData.point = JsonUtil.toInt(Json["currency"]["point"]);
			playerData.freePoint = JsonUtil.toInt(Json["currency"]["point_free"]);

			playerData.setItem(Json["item"]);
			playerData.UpdateItemNum(Json, "item");

			playerData.bill = JsonUtil.toInt(Json["resource"]["bill"]);
			playerData.charcoal = JsonUtil.toInt(Json["resource"]["charcoal"]);
			playerData.steel = JsonUtil.toInt(Json["resource"]["steel"]);
			playerData.coolant = JsonUtil.toInt(Json["resource"]["coolant"]);
			playerData.file = JsonUtil.toInt(Json["resource"]["file"]);

			playerData.max_party = JsonUtil.toInt(Json["max_party"]);

			playerData.forge_slot = JsonUtil.toInt(Json["forge_slot"]);
			playerData.repair_slot = JsonUtil.toInt(Json["repair_slot"]);

			playerData.setFurniture(Json["furniture"]);

			playerData.setNews(Json["news"]);

			playerData.createdPlayer = Json["created_at"].ToString();

			// Cleared first so a duty end time from an earlier login does not survive when the
			// response has no duty entries.
			playerData.duty_end_time = string.Empty;
			playerData.isGamePlay = true;

			SwordInfoSprite.mNowTime = Json["now"].ToString();

			// Count > 0 means duty holds entries, and only then is finished_at read.
			if (Json["duty"].Count > 0)
				playerData.duty_end_time = Json["duty"]["finished_at"].ToString();

			// Both managers receive the whole response.
			SingletonMonoBehaviour<ConfPartyDataManager>.Instance.SetInfo (Json);
			SingletonMonoBehaviour<ConfUltimateEvolutionManager>.Instance.SetInfo(Json);

			// Waits one frame before the coroutine completes.
			yield return null;
		}

		public void playSwrSe003()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(se);
		}

		public ToukenConf GetToukenConf()
		{
			return conf;
		}
	}
}
