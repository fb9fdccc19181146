/*
 * Holds the session's login state on one shared instance and runs the two login requests.
 * BootManager fills in the URLs and credentials and calls Login against the game server. If Login
 * reports a registered account, BootManager then calls LoginWorld on the world server URL that
 * Login returned. Results come back through the flags HasError, IsMaintenance, IsRegisterd, isBan
 * and StatusCode, and through static settings on ToukenAppServerRequest that later requests use.
 * These flags are only ever set to true here, never back to false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Boot
{
	/// <summary>
	/// ログイン情報を飽和しておくクラス
	/// </summary>
	public class Auth : SingletonMonoBehaviour<Auth>
	{
		#region Property

		/// <summary>サーバーURL</summary>
		private string _GameServerUrl;
		public string GameServerUrl {
			get { return _GameServerUrl; }
			set { _GameServerUrl = value; }
		}

		/// <summary>StaticサーバーURL</summary>
		private string _StaticServerUrl;
		public string StaticServerUrl {
			get { return _StaticServerUrl; }
			set { _StaticServerUrl = value; }
		}

		/// <summary>ワールドサーバーURL</summary>
		private string _WoldServerUrl;
		public string WorldServerUrl {
			get { return _WoldServerUrl; }
			set { _WoldServerUrl = value; }
		}

		/// <summary>アプリケーションID</summary>
		private string _AppId;
		public string AppId {
			get { return _AppId; }
			set { _AppId = value; }
		}

		/// <summary>ユーザID</summary>
		private string _userId;
		/// <summary>
		/// Login ID sent as sp_id. This is separate from UserId below, which the world server
		/// assigns in LoginWorld.
		/// </summary>
		public string userId {
			get { return _userId; }
			set { _userId = value; }
		}

		/// <summary>パスワード</summary>
		private string _passwd;
		public string passwd {
			get { return _passwd; }
			set { _passwd = value; }
		}

		/// <summary>登録状態</summary>
		private bool _IsRegistered;
		public bool IsRegisterd {
			get { return _IsRegistered; }
			private set { _IsRegistered = value; }
		}

		/// <summary>エラーフラグ</summary>
		private bool _HasError;
		public bool HasError {
			get { return _HasError; }
			private set { _HasError = value; }
		}

		/// <summary>HTTPステータス保持用</summary>
		private int _StatusCode;
		public int StatusCode {
			get { return _StatusCode; }
			private set { _StatusCode = value; }
		}

		/// <summary>メンテナンスフラグ</summary>
		private bool _IsMaintenance;
		public bool IsMaintenance {
			get { return _IsMaintenance; }
			private set { _IsMaintenance = value; }
		}

		/// <summary>CookieName</summary>
		private string _CookieName;
		public string CookieName {
			get { return _CookieName; }
			set { _CookieName = value; }
		}

		/// <summary>CookieValue</summary>
		private string _CookieValue;
		public string CookieValue {
			get { return _CookieValue; }
			set { _CookieValue = value; }
		}

		// ワールドサーバからのLogin時に保存されるデータ

		/// <summary>クライアントが保持するUserId</summary>
		private string _UserId;
		public string UserId {
			get { return _UserId; }
			set { _UserId = value; }
		}
		
		/// <summary>チュートリアルフラグ</summary>
		private string _Tutorial;
		public string Tutorial {
			get { return _Tutorial; }
			set { _Tutorial = value; }
		}

		//BANフラグ
		private bool _isBan;
		public bool isBan {
			get { return _isBan; }
			private set { _isBan = value; }
		}
		#endregion

		#region API Hack

		/// <summary>
		/// LoginAPI データ
		/// </summary>
		public LoginAPI LoginAPIData;

		#endregion

		public System.Collections.IEnumerator Login()
		{			
			int status = -1;

			// The using block disposes the request even when the coroutine leaves early through
			// the yield break on a ban.
			using (ToukenAppServerRequest req = new ToukenAppServerRequest(this))
			{
				int app_ver = 1; // PHPでは必須項目ではないため1で統一

				// クライアント識別用デバイスID
				int device = 0;
				device = 2;

				// REQ_001_03：クライアントは、会員ビルのSPIDとパスワードをもってサーバへ問い合わせ(ログイン)をする。
				// REQ_001_04：サーバは、SPIDとパスワードを照合し、正しいものならば、ワールドサーバのアドレスとワールドサーバへのアクセスに必要な情報を送信する。

				yield return StartCoroutine(req.getRequest(GameServerUrl + "/login/sp/" + "?sp_id=" + Uri.EscapeDataString(userId ?? string.Empty) + "&passwd=" + Uri.EscapeDataString(passwd ?? string.Empty) + "&app_ver=" +  app_ver + "&device=" + device));

				// Credentials go in the query string, each escaped, with null sent as empty. If
				// neither an exception nor data comes back, no flag is set. BootManager then
				// treats the account as unregistered and loads World.
				var data = req.getReceiveJsonData();
				var ex = req.getExceptionData();
				req.getNextStatusScene();
				if ( ex != null)
				{
					HasError = true;
				}
				else if (data != null)
				{
					// BAN判定
					if(data.Contains("is_ban") && (bool)data["is_ban"])
					{
						TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("BanError", true);
						isBan = true;
						yield break;
					}

					// Status 0 means success and 97 means maintenance. Any other positive value is
					// an error and is kept in StatusCode. A negative status sets nothing.
					status = (int)data["status"];


					if (status == 0)
					{
						//ゲームサーバー接続
						if ((bool)data["is_regist"])
						{
							IsRegisterd = true;
							WorldServerUrl = (string)data["url"];
						}
						else
						{
							// 通常ログイン処理
							ToukenAppServerRequest.SetBaseUrl( GameServerUrl );
							// The response is round-tripped through JSON into WorldData, so its
							// keys must match that class's field names. LoginAPIData must be
							// assigned for this store to succeed.
							WorldData wd = LitJson.JsonMapper.ToObject<WorldData>(data.ToJson());
							LoginAPIData.data = wd;
						}
					}
					else if (status == 97 )
					{
						IsMaintenance = true;
						Application.LoadLevel("Maintenance");
					}
					else if (status > 0)
					{
						HasError = true;
						StatusCode = status;
					}
				}
			}
		}

		/// <summary>
		/// Posts the same credentials to the world server. On success it copies the session values
		/// and pushes the cookie, base URL, static URL and token into ToukenAppServerRequest, which
		/// later requests such as BootManager.LoginStart rely on. A null response sets HasError and
		/// returns before any of that. The request is disposed before the fields are read.
		/// </summary>
		public System.Collections.IEnumerator LoginWorld()
		{
			JsonData data;

			using (ToukenAppServerRequest req = new ToukenAppServerRequest(this)) {

				var param = new Dictionary<string, string>()
					{
						{ "sp_id",userId },
						{ "passwd",passwd },
						{ "device","2" }
					};

				yield return StartCoroutine(req.postRequestSimple(WorldServerUrl + "/login/sp/", param));
				data = req.getReceiveJsonData();
				if (data == null)
				{
					HasError = true;
					yield break;
				}

			}

			WorldServerUrl = UrlUtil.ChangeSchemeHttps((string)data["url"]);
			UserId = data["user_id"].ToString();
			this.Tutorial = data["tutorial"].ToString();
			CookieName = data["cookie_name"].ToString();
			CookieValue = data["cookie_value"].ToString();

			PlayerData playerData = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			if ( !playerData.isCooperate  ) {
				// is_cooperate can only switch the local flag on. A flag that is already true is
				// left alone.
				var isCooperate = Convert.ToBoolean(data["is_cooperate"].ToString());
				if (isCooperate) {
					playerData.isCooperate = true;
				}
			}
			// Static copy of the world user ID, so code without an Auth reference can read it.
			// BootManager's analytics call is one such reader.
			playingUserId = this.UserId;  

			ToukenAppServerRequest.SetCookie(CookieName, CookieValue);

			ToukenAppServerRequest.SetBaseUrl( WorldServerUrl ); // ワールドサーバーURLをデフォルトにセット

			ToukenAppServerRequest.SetStaticUrl(StaticServerUrl);
			ToukenAppServerRequest.SetToken( data["t"].ToString() );
		}

		public static string playingUserId;
	}
}
