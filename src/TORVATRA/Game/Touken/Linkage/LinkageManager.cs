using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Linkage
{
	public class LinkageManager : TORVATRAMonoBehaviour {

		private enum State
		{
			// 引き継ぎ ペア登録
			///////////////////////////////////////////////////////////
			Notification = -3, // 引き継ぎ画面から遷移したステート

			FirstPlay = -2, // 初回起動時のステート

			Start = -1, // 冒頭ステート
			///////////////////////////////////////////////////////////
			Selection = 0, // 選択画面
			// 引き継ぐ
			InputOrPublish = 1, // 入力 or 発行画面

			Input_IdPassward = 2, // Idパスワード入力画面
			Input_Confirmation = 3, // 入力内容確認画面
			Input_Completion = 4, // 完了画面
			// 発行
			Publish = 5, // 発行画面
		}

		private enum LinkageMode
		{
			// ペア登録
			COOPERATION,

			// 機種変更
			CHANGE_DEVICE,
		}

		public GameObject[] views;

		// 選択画面
		public GameObject selectionStartText;
		public GameObject selectionHomeText;
		public GameObject linkCheckText;
		public Button pcSpBtn;

		// 入力発行画面の、遷移前テキスト
		public GameObject linkageTextImage;
		public GameObject changeDeviceTextImage;
		public GameObject linkageBtnContent;
		public GameObject changeDeviceBtnContent;

		public GameObject linkageInputBtn;
		public GameObject changeDeviceInputBtn;

		// 発行画面
		// 発行されたアカウント情報の表示オブジェクト
		public Text cooperationId;
		public Text cooperationPassword;
		public Text cooperationLimitAt;

		// 「コピーしました」文言ポップアップ
		public GameObject copyPopup;

		public GameObject publishStartText;
		public GameObject publishHomeText;

		// 入力画面
		// 初ログイン時のヘッダテキスト
		public GameObject inputLinkageTextImage;
		public GameObject inputChangeDeviceTextImage;

		public GameObject inputLinkageText;
		public GameObject inputChangeDeviceText;
		public GameObject inputErrorText;

		// ID入力・パスワード入力の入力ボックスオブジェクト
		public InputField idInputBox;
		public InputField passwordInputBox;

		// 入力内容確認画面
		// ペア登録(新規ユーザー)
		public GameObject linkageTopContent;
		public Text linkageSrcUserName;
		public Text linkageSrcLevelNum;
		public Text linkageDstUserName;
		public Text linkageDstLevelNum;

		// ペア登録(ゲスト・連携なし)
		public GameObject firstLinkageTopContent;
		public Text firstLinkageSrcUserName;
		public Text firstLinkageSrcLevelNum;

		// 機種変更(新規ユーザー)
		public GameObject changeDeviceTopContent;
		public Text changeDeviceSrcUserName;
		public Text changeDeviceSrcLevelNum;
		public Text changeDeviceDstUserName;
		public Text changeDeviceDstLevelNum;

		// 機種変更(ゲスト・連携なし)
		public GameObject firstChangeDeviceTopContent;
		public Text firstChangeDeviceSrcUserName;
		public Text firstChangeDeviceSrcLevelNum;

		// ペア登録レイアウトでの更新チェック文言
		public GameObject checkKousyukinDevice;
		public GameObject checkKousyukinLinkage;

		public GameObject linkageButtomText;
		public GameObject changeDeviceBottomText;

		// 入力内容完了画面
		public Toggle confirmationCheckBox;
		public Button confirmationYesBtn;

		// 上書きチェック
		public GameObject overwriteCheckPopUp;

		// 完了画面
		public GameObject linkageFixTopText;
		public GameObject changeDeviceFixTopText;

		private AudioClip selectionSe;
		private AudioClip cancelSe;

		[SerializeField]
		private AudioClip homeBgm;


		// 引き継ぎ画面呼び出し用
		public GameObject notificationPrefab;

		[SerializeField]
		private ToukenConf toukenConf;

		[SerializeField]
		private GameObject MaskCanvas;

		private State currentState;
		private LinkageMode currentLinkageMode;


		private bool isFirstPlay = false;
		private bool isFromNotification = false;

		private LitJson.JsonData receivedJson;

		private string previousId;
		private string previousPasswd;

		private bool isOverwriting = false;

		// Use this for initialization
		void Start ()
		{
			StartCoroutine( Initialize() );
		}

		private IEnumerator Initialize()
		{
			isFirstPlay = !GameDataManager.Has("PlayType");

			isFromNotification = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.isLogined;

			// 引き継ぎ画面onBackButtonコールバックのバインド
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(this.OnBackBtn);

			CheckFirstView();

			yield return StartCoroutine( GetSelectionSE() );
			yield return StartCoroutine( GetCancelSE() );

			// sp_idを取得
			yield return StartCoroutine( GetGuestAccountCoroutine() );

			yield return new WaitForSeconds( 0.1f );

			yield return StartCoroutine( SingletonMonoBehaviour<SceneManager>.Instance.FadeInStart(null, "FadeFlag") );
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(homeBgm);
		}

		private IEnumerator GetSelectionSE()
		{
			// すでに取得しているなら抜ける
			if(selectionSe != null) {
				yield break;
			}

			// セレクトボタン
			string streamingPath = Application.streamingAssetsPath + "/Sounds/" + SingletonMonoBehaviour<SoundManager>.Instance.HeapSounds[2] + ".mp3";
			WWW www = new WWW(streamingPath);

			yield return www;

			selectionSe = www.audioClip;
			www.Dispose();
		}

		private IEnumerator GetCancelSE()
		{
			// すでに取得しているなら抜ける
			if(cancelSe != null) {
				yield break;
			}

			// キャンセルボタン
			string streamingPath = Application.streamingAssetsPath + "/Sounds/" + SingletonMonoBehaviour<SoundManager>.Instance.HeapSounds[1] + ".mp3";
			WWW www = new WWW(streamingPath);

			yield return www;

			cancelSe = www.audioClip;
			www.Dispose();
		}

		private IEnumerator GetGuestAccountCoroutine()
		{
			// すでに取得しているなら抜ける
			if( GameDataManager.Has("sp_id") ) {
				yield break;
			}

			int device = CheckDevicePlatform();

			// リクエスト送信先Webサーバの接続情報セットアップ
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("device", device.ToString());

			string action = "/sp/guest";
			string url = ToukenAppServerRequest.GetSysUrl() + action;

			int status = -1;

			using (ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				yield return StartCoroutine( req.postRequestSimple(url, param) );

				if(IsValidRequest(req) == false) {
					#if DEBUG
					Debug.LogError("GetGuestAccountCoroutine Network Error!");
					#endif
					yield break;
				}
			}

			string spId = receivedJson["sp_id"].ToString();
			string passwd = receivedJson["passwd"].ToString();
			string jsonStatus = receivedJson["status"].ToString();

			if(jsonStatus == "97") {
				Application.LoadLevel("Maintenance");
			}

			SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.userId = spId;
			SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.passwd = passwd;
		}

		private void CheckFirstView()
		{
			if(isFirstPlay) {
				if(isFromNotification) {
					isFromNotification = false;
				}
				else {
					if(PlayerPrefs.HasKey("LINKAGE_FROM_BOOT") == false) {
						OnNotificationBtn();
						PlayerPrefs.SetString("LINKAGE_FROM_BOOT", true.ToString());
					}
				}
			}
			// 初回起動ではないとき
			else {
				if(isFromNotification) {
					if(PlayerPrefs.HasKey("LINKAGE_FROM_NOTIFICATION") == false) {
						OnNotificationBtn();
						PlayerPrefs.SetString("LINKAGE_FROM_NOTIFICATION", true.ToString());
					}
				}
				else {
					if(PlayerPrefs.HasKey("LINKAGE_FROM_LOADING") == false) {
						OnNotificationBtn();
						PlayerPrefs.SetString("LINKAGE_FROM_LOADING", true.ToString());
					}
				}
			}

			if(isFromNotification) {
				selectionStartText.SetActive(false);
				selectionHomeText.SetActive(true);

				publishStartText.SetActive(false);
				publishHomeText.SetActive(true);
			}
			else {
				selectionStartText.SetActive(true);
				selectionHomeText.SetActive(false);

				publishStartText.SetActive(true);
				publishHomeText.SetActive(false);
			}

			var isCoop = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.isCooperate;
			if(isCoop) {
				linkCheckText.SetActive(true);
				pcSpBtn.interactable = false;
			}

			MoveView(State.Selection);
		}

		private void MoveView(State nextState)
		{
			ActivateGameObject(nextState);
			currentState = nextState;
		}

		private void ActivateGameObject(State state)
		{
			for(int i = 0; i < views.Length; ++i) {
				if((int)state == i) {
					views[i].SetActive(true);
				}
				else {
					views[i].SetActive(false);
				}
			}
		}

		private int CheckDevicePlatform()
		{
			#if UNITY_EDITOR
			#if DEVICE_ANDROID
			return 2;
			#else
			return 1;
			#endif
			#elif UNITY_ANDROID
			return 2;
			#else
			return 1;
			#endif
		}

		private void MoveToBootScene()
		{
			StartCoroutine( WaitAndMoveToBootScene() );
		}

		private IEnumerator WaitAndMoveToBootScene()
		{
			yield return StartCoroutine( SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart(null, "FadeFlag") );

			// オンメモリからアセットを削除
			if( isFirstPlay == false ) {
				SingletonMonoBehaviour<AssetBundleManager>.Instance.ClearAllAssetBundle();
			}

			// すべてのオブジェクトをDestroy
			GameObject[] objects = (GameObject[]) FindObjectsOfType(typeof(GameObject));
			foreach (GameObject gobj in objects) {
				if(gobj == null) {
					continue;
				}

				if(gobj.transform.parent != null) {
					continue;
				}

				if(gobj.name == "NCMBManager") {
					continue;
				}

				DestroyImmediate(gobj);
			}

			// フェードマスク用の表示オブジェクト
			GameObject fadeMaskObject = (GameObject)Instantiate(MaskCanvas);
			fadeMaskObject.name = fadeMaskObject.name.Replace("(Clone)", string.Empty);

			Application.LoadLevel("Boot");
		}

		private void MoveToHomeScene()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("Home", false);
		}

		private void SaveGameData()
		{
			GameDataManager.Save("PlayType", "Guest", false);
			GameDataManager.Save("sp_id", receivedJson["sp_id"].ToString(), false);
			GameDataManager.Save("passwd", receivedJson["passwd"].ToString(), false);

			SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.userId = receivedJson["sp_id"].ToString();
			SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.passwd = receivedJson["passwd"].ToString();
		}

		private IEnumerator GetCooperationCode()
		{
			string spId = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.userId;
			string passwd = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.passwd;

			int device = CheckDevicePlatform();

			// リクエスト送信先Webサーバの接続情報セットアップ
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("sp_id", spId);
			param.Add("passwd", passwd);
			param.Add("device", device.ToString());

			string action = "/sp/takeovercode";
			string url = ToukenAppServerRequest.GetSysUrl() + action;

			int status = -1;

			using (ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				yield return StartCoroutine( req.postRequestSimple(url, param) );

				if(IsValidRequest(req) == false) {
					#if DEBUG
					Debug.LogError("GetCooperationCode Network Error!");
					#endif
					yield break;
				}
			}

			int coopResult = int.Parse(receivedJson["coop_result"].ToString());

			if(coopResult == 0) {
				cooperationId.text = receivedJson["cooperation_id"].ToString();
				cooperationPassword.text = receivedJson["cooperation_passwd"].ToString();
				DateTime date = DateTime.Parse( receivedJson["limit_at"].ToString() );
				const string kTextFormat = "※<color=#ff0000>";
				cooperationLimitAt.text = kTextFormat + date.ToString("有効期限はyyyy年MM月dd日 HH:mm までです。</color>");
			}
			else {
				#if DEBUG
				Debug.LogError("coopResult : " + coopResult);
				#endif
			}
		}

		private IEnumerator ExecuteTakeover(string cid, string cpasswd)
		{
			// 1.sp_id
			// 2.passwd
			// 3.cooperation_id
			// 4.cooperation_passwd

			string cooperationId = cid;
			string cooperationPasswd = cpasswd;
			string spId = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.userId;
			string passwd = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.passwd;

			int device = CheckDevicePlatform();

			// リクエスト送信先Webサーバの接続情報セットアップ
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("cooperation_id", cooperationId);
			param.Add("cooperation_passwd", cooperationPasswd);
			param.Add("sp_id", spId);
			param.Add("passwd", passwd);
			param.Add("device", device.ToString());

			foreach(string value in param.Keys) {
				#if DEBUG
				Debug.Log(value);
				#endif
			}

			string url = ToukenAppServerRequest.GetSysUrl();

			using (ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				string appendAction = string.Empty;
				if(currentState == State.Input_IdPassward) {
					appendAction = "/sp/takeoverconf";
				}
				else {
					appendAction = "/sp/takeover";
				}

				yield return StartCoroutine( req.postRequestSimple(url + appendAction, param) );

				if(IsValidRequest(req) == false) {
					#if DEBUG
					Debug.LogError("ExecuteTakeover Network Error!");
					#endif
					yield break;
				}

				receivedJson = req.getReceiveJsonData();

				int coopResult = int.Parse(receivedJson["coop_result"].ToString());

				if(coopResult == 0) {
					if(currentState == State.Input_IdPassward) {
					}
					else {
						// ゲームファイルのPlayTypeを変更する
						// ゲームファイルの引き継ぎ時用のsp_idとpasswordを変更する
						SaveGameData();
					}
				}
				else {
					#if DEBUG
					Debug.LogError("coopResult : " + coopResult);
					#endif
				}
			}
		}

		private bool IsValidRequest(ToukenAppServerRequest req)
		{
			int status = -1;

			receivedJson = req.getReceiveJsonData();

			var exceptionData		= req.getExceptionData();
			req.getNextStatusScene();

			if( exceptionData != null )				{ return false; }

			if(receivedJson == null)				{ return false; }

			status = (int)receivedJson["status"];

			if(status == 97)						{ return false; }

			if(status != 0)							{ return false; }

			return true;
		}

		private bool IsValidCoorperationCode(string id, string passward)
		{
			/// idの長さが８文字 かつ passward の長さが８文字
			if(id.Length != 8 ||
				passward.Length != 8) {
				return false;
			}


			///１つ前に入力した文字列のチェック
			/// 最初に入力された場合
			if( string.IsNullOrEmpty(previousId) || string.IsNullOrEmpty(previousPasswd) ) {
				previousId = id;
				previousPasswd = passward;
			}
			else {
				/// 前回入力した id と coorperationCode が一緒かどうか
				if(id.CompareTo(previousId) == 0 && passward.CompareTo(previousPasswd) == 0) {
					return false;
				}
				/// 前回入力した id と一緒でない場合、前回入力文字を更新する
				else {
					previousId = id;
					previousPasswd = passward;
				}
			}

			return true;
		}

		private IEnumerator Publish()
		{
			yield return StartCoroutine( GetCooperationCode() );

			int coopResult = int.Parse(receivedJson["coop_result"].ToString());

			if(coopResult == 0) {
				MoveView(State.Publish);
			}
		}

		public IEnumerator Decision()
		{
			// ここから関数の内容はAPIへの送信
			string id = idInputBox.text;
			string passwd = passwordInputBox.text;

			bool isAuthSuccess = false;

			bool isValid = IsValidCoorperationCode(id, passwd);
			if(isValid) {
				yield return StartCoroutine( ExecuteTakeover(id, passwd) );

				int coopResult = int.Parse(receivedJson["coop_result"].ToString());

				isAuthSuccess = (coopResult == 0) ? true : false;
			}

			if(isAuthSuccess) {
				ActivateInputConfirmationObject();

				MoveView(State.Input_Confirmation);
			}
			else {
				inputLinkageText.SetActive(false);
				inputChangeDeviceText.SetActive(false);
				inputErrorText.SetActive(true);
			}
		}

		private void ActivateInputConfirmationObject()
		{
			bool hasSrcName = !object.Equals(receivedJson["src_name"], null);

			var srcName = string.Empty;
			var srcLevel = string.Empty;
			var dstName = string.Empty;
			var dstLevel = string.Empty;

			isOverwriting = false;

			if(hasSrcName) {
				srcName = receivedJson["src_name"].ToString();
				srcLevel = receivedJson["src_level"].ToString();
				dstName = receivedJson["dst_name"].ToString();
				dstLevel = receivedJson["dst_level"].ToString();

				if(int.Parse(dstLevel) < int.Parse(srcLevel)) {
					isOverwriting = true;
				}
			}
			else {
				dstName = receivedJson["dst_name"].ToString();
				dstLevel = receivedJson["dst_level"].ToString();
			}

			// 子オブジェクトのレイアウトを全て非アクティブにして時もう一度起動すれば、正しくなるはずだが...
			linkageTopContent.SetActive(false);
			firstLinkageTopContent.SetActive(false);
			changeDeviceTopContent.SetActive(false);
			firstChangeDeviceTopContent.SetActive(false);
			changeDeviceBottomText.SetActive(false);
			linkageButtomText.SetActive(false);
			checkKousyukinLinkage.SetActive(false);
			checkKousyukinDevice.SetActive(false);

			if(currentLinkageMode == LinkageMode.COOPERATION) {
				if(hasSrcName) {
					linkageSrcUserName.text = srcName;
					linkageSrcLevelNum.text = srcLevel;
					linkageDstUserName.text = dstName;
					linkageDstLevelNum.text = dstLevel;
					linkageTopContent.SetActive(true);
				}
				else {
					firstLinkageSrcUserName.text = dstName;
					firstLinkageSrcLevelNum.text = dstLevel;
					firstLinkageTopContent.SetActive(true);
				}

				linkageButtomText.SetActive(true);

				if(hasSrcName) {
					checkKousyukinLinkage.SetActive(true);
				}
			}
			else {
				if(hasSrcName) {
					changeDeviceSrcUserName.text = srcName;
					changeDeviceSrcLevelNum.text = srcLevel;
					changeDeviceDstUserName.text = dstName;
					changeDeviceDstLevelNum.text = dstLevel;
					changeDeviceTopContent.SetActive(true);
				}
				else {
					firstChangeDeviceSrcUserName.text = dstName;
					firstChangeDeviceSrcLevelNum.text = dstLevel;
					firstChangeDeviceTopContent.SetActive(true);
				}

				changeDeviceBottomText.SetActive(true);
				checkKousyukinDevice.SetActive(true);
			}

			// 前回入力したid, passwordを初期化しておく
			previousId = string.Empty;
			previousPasswd = string.Empty;
		}

		public IEnumerator CallExecuteTakeover()
		{
			yield return StartCoroutine( ExecuteTakeover( idInputBox.text, passwordInputBox.text) );

			int coopResult = int.Parse(receivedJson["coop_result"].ToString());

			if(coopResult == 0) {
				if(currentLinkageMode == LinkageMode.COOPERATION) {
					linkageFixTopText.SetActive(true);
					changeDeviceFixTopText.SetActive(false);
				}
				else {
					linkageFixTopText.SetActive(false);
					changeDeviceFixTopText.SetActive(true);
				}

				MoveView(State.Input_Completion);
			}
			else {
				SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Error", true);
			}
		}

		private void MovePrevState()
		{
			switch(currentState) {
			case State.Selection:
				if(isFromNotification) {
					MoveToHomeScene();
				}
				else {
					MoveToBootScene();
				}

				break;
			case State.InputOrPublish:
				MoveView(State.Selection);
				break;
			case State.Input_IdPassward:

				// 入力欄を初期化しておく
				idInputBox.text = string.Empty;
				idInputBox.placeholder.GetComponent<Text>().text = "IDを入力してください";
				passwordInputBox.text = string.Empty;
				passwordInputBox.placeholder.GetComponent<Text>().text = "パスワードを入力してください";

				if(isFirstPlay) {
					MoveView(State.Selection);
				}
				else {
					MoveView(State.InputOrPublish);
				}

				break;
			case State.Publish:
				MoveView(State.InputOrPublish);
				break;
			default:
				#if DEBUG
				Debug.Log("unknown state");
				#endif
				break;
			}
		}

		public void OnBackBtn(Button button)
		{
			button.interactable = false;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(cancelSe);
			MovePrevState();
			button.interactable = true;
		}

		public void OnBackBtn()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(cancelSe);
			MovePrevState();
		}

		public void OnSelectionPCSP()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
			currentLinkageMode = LinkageMode.COOPERATION;

			if(isFirstPlay) {
				inputLinkageTextImage.SetActive(true);
				inputChangeDeviceTextImage.SetActive(false);

				inputLinkageText.SetActive(true);
				inputChangeDeviceText.SetActive(false);
				inputErrorText.SetActive(false);

				MoveView(State.Input_IdPassward);
			}
			else {
				linkageTextImage.SetActive(true);
				changeDeviceTextImage.SetActive(false);

				linkageBtnContent.SetActive(true);
				changeDeviceBtnContent.SetActive(false);

				MoveView(State.InputOrPublish);
			}
		}

		public void OnSelectionSPSP()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
			currentLinkageMode = LinkageMode.CHANGE_DEVICE;

			if(isFirstPlay) {
				inputLinkageTextImage.SetActive(false);
				inputChangeDeviceTextImage.SetActive(true);

				inputLinkageText.SetActive(false);
				inputChangeDeviceText.SetActive(true);
				inputErrorText.SetActive(false);

				MoveView(State.Input_IdPassward);
			}
			else {
				linkageTextImage.SetActive(false);
				changeDeviceTextImage.SetActive(true);

				linkageBtnContent.SetActive(false);
				changeDeviceBtnContent.SetActive(true);

				MoveView(State.InputOrPublish);
			}
		}

		public void OnInputBtn()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);

			if(currentLinkageMode == LinkageMode.COOPERATION) {
				inputLinkageTextImage.SetActive(true);
				inputChangeDeviceTextImage.SetActive(false);

				inputLinkageText.SetActive(true);
				inputChangeDeviceText.SetActive(false);
				inputErrorText.SetActive(false);
			}
			else {
				inputLinkageTextImage.SetActive(false);
				inputChangeDeviceTextImage.SetActive(true);

				inputLinkageText.SetActive(false);
				inputChangeDeviceText.SetActive(true);
				inputErrorText.SetActive(false);
			}

			MoveView(State.Input_IdPassward);
		}

		public void OnPublishBtn(Button button)
		{
			button.interactable = false;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
			StartCoroutine( Publish() );
			button.interactable = true;
		}

		public void OnCopyBtn(Button button)
		{
			button.interactable = false;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);

			string jsonString = "ID" + "\n" +
					                    receivedJson["cooperation_id"].ToString() + "\n" +
			                            "\n" +
			                            "パスワード" + "\n" +
					                    receivedJson["cooperation_passwd"].ToString() + "\n";

			ClipboardManager.CopyToClipBoard(jsonString);
			copyPopup.SetActive(true);

			button.interactable = true;
		}

		public void OnCloseCopyPopupBtn()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
			copyPopup.SetActive(false);
		}

		public void OnDecisionBtn(Button button)
		{
			button.interactable = false;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);

			StartCoroutine(Decision());
			button.interactable = true;
		}

		public void OnConfirmationCheckBoxToggle()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);

			confirmationYesBtn.interactable = !confirmationYesBtn.interactable;
		}

		public void OnConfirmationYesBtn(Button button)
		{
			button.interactable = false;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);

			if(isOverwriting) {
				overwriteCheckPopUp.SetActive(true);
			}
			else {
				StartCoroutine( CallExecuteTakeover() );
			}

			button.interactable = true;
		}

		public void OnConfirmationNoBtn()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);

			if(confirmationCheckBox.isOn) {
				confirmationCheckBox.isOn = false;
				confirmationYesBtn.interactable = false;
			}
			MoveView(State.Input_IdPassward);
		}

		public void OnOverwriteYesBtn(Button button)
		{
			StartCoroutine( OverwriteYesCoroutine(button) );
		}

		private IEnumerator OverwriteYesCoroutine(Button button)
		{
			button.interactable = false;
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);

			yield return StartCoroutine( CallExecuteTakeover() );

			button.interactable = true;
			overwriteCheckPopUp.SetActive(false);
		}

		public void OnOverwriteNoBtn()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);
			overwriteCheckPopUp.SetActive(false);
		}

		public void OnLeaveBtn()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(selectionSe);

			if(currentState == State.Publish && isFromNotification) {
				MoveToHomeScene();
			}
			else {
				MoveToBootScene();
			}
		}

		public void OnNotificationBtn()
		{
			WebViewButtonEvent.FirstPageName = "/linkage";

			GameObject notification = (GameObject)Instantiate(notificationPrefab);
			notification.transform.SetParent(gameObject.transform.GetChild(0), false);
			RectTransform notificationTransform = notificationPrefab.GetComponent<RectTransform>();
			notificationTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			notification.GetComponent<WebViewButtonEvent>().ShowLinkagePage();

			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(notification.GetComponent<WebViewButtonEvent>().PushClose);
		}
	}
}
