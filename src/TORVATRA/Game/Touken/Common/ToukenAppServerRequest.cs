/*
 * Wraps AppServerRequest for the game server. Static URLs, cookie and token are shared and feed
 * every post, and replies are parsed as JSON on demand. Callers set the data with setSendJsonData
 * or api, then run postRequest as a coroutine. postRequest waits for any other post, sends a form,
 * routes error statuses to error scenes, and then takes the rotated token and server time from the
 * reply. A static sending flag lets only one such post run at a time across all instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Common;
using LitJson;
using UnityEngine;

namespace TORVATRA.Game.Touken.Common
{
	public class ToukenAppServerRequest : AppServerRequest
	{
		/// <summary>
		/// Status codes. getNextStatusScene acts on 97, on 1 and on any other non-zero value, and
		/// treats 0 as success.
		/// </summary>
		public const int CODE_WAITING = -1;

		public const int CODE_NONE = 0;

		public const int CODE_NOLOGIN = 1;

		public const int CODE_DATA_INVALID = 2;

		public const int CODE_LIMIT_ERROR = 3;

		public const int CODE_PERMISSION = 4;

		public const int CODE_STATUS = 5;

		public const int CODE_PARAM = 6;

		public const int CODE_MAINTENANCE = 97;

		public const int CODE_SESSION = 98;

		public const int CODE_SERVER_ERROR = 99;

		private static string baseUrl;

		private static string staticUrl;

		private static string sysUrl;

		private JsonData _receiveJsonData;

		private JsonData _sendJsonData;

		private static string _cookieName;

		private static string _cookieValue;

		private static string _token;

		private string _sendData;

		private Dictionary<string, string> _sendParam;

		/// <summary>
		/// Shared by all instances. It is true from the moment one postRequest claims it until that
		/// request's finally block runs.
		/// </summary>
		private static bool sending;

		public static string clientVersion = "0.0";

		private static string _AssetVer = "1";

		public static bool updateFlag;

		public static bool examFlag;

		public static string PlatformUserId;

		public ToukenAppServerRequest(MonoBehaviour mono) : base(mono)
		{
			this._receiveJsonData = null;
			this._sendJsonData = null;
			// Defaults to an empty JSON object, so a post with no data set still sends valid JSON.
			this._sendData = "{}";
			this._sendParam = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this._receiveJsonData = null;
				this._sendJsonData = null;
				this._sendData = null;
				this._sendParam = null;
			}
			base.Dispose(disposing);
		}

		~ToukenAppServerRequest()
		{
			this.Dispose(false);
		}

		public static string AssetVer
		{
			get
			{
				return ToukenAppServerRequest._AssetVer;
			}
			set
			{
				ToukenAppServerRequest._AssetVer = value;
			}
		}

		public static void SetBaseUrl(string url)
		{
			ToukenAppServerRequest.baseUrl = url;
		}

		public static string GetBaseUrl()
		{
			return ToukenAppServerRequest.baseUrl;
		}

		public static void SetStaticUrl(string url)
		{
			ToukenAppServerRequest.staticUrl = url;
		}

		public static string GetStaticUrl()
		{
			return ToukenAppServerRequest.staticUrl;
		}

		public static void SetSysUrl(string url)
		{
			ToukenAppServerRequest.sysUrl = url;
		}

		public static string GetSysUrl()
		{
			return ToukenAppServerRequest.sysUrl;
		}

		public static void SetCookie(string cookieName, string cookieValue)
		{
			ToukenAppServerRequest._cookieName = cookieName;
			ToukenAppServerRequest._cookieValue = cookieValue;
		}

		public static void SetToken(string token)
		{
			ToukenAppServerRequest._token = token;
		}

		public ToukenAppServerRequest setSendJsonData(JsonData jsonData)
		{
			this._sendJsonData = jsonData;
			// Serialized once here, so later changes to jsonData are not sent unless this method
			// is called again.
			this._sendData = this._sendJsonData.ToJson();
			return this;
		}

		public JsonData getReceiveJsonData()
		{
			// Parsed once and cached. The cache is cleared whenever the base holds no data.
			if (base.getReceiveData() == null)
			{
				this._receiveJsonData = null;
			}
			else if (this._receiveJsonData == null)
			{
				this._receiveJsonData = JsonMapper.ToObject(base.getReceiveData());
			}
			return this._receiveJsonData;
		}

		public string getReceiveJsonText()
		{
			return base.getReceiveData();
		}

		public void getNextStatusScene()
		{
			Exception exceptionData = base.getExceptionData();
			// A transport exception or a missing body leads to the Error scene. A status of 0, or
			// no status field at all, leaves the current scene in place.
			if (exceptionData != null || this.getReceiveJsonData() == null)
			{
				// Stops every coroutine on the owning MonoBehaviour before switching scene.
				this._mono.StopAllCoroutines();
				SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Error", true);
			}
			else if (this.getReceiveJsonData().Contains("status"))
			{
				int num = int.Parse(this.getReceiveJsonData()["status"].ToString());
				if (num == 97)
				{
					this._mono.StopAllCoroutines();
					SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Maintenance", true);
				}
				else if (num == 1)
				{
					this._mono.StopAllCoroutines();
					SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("TokenError", true);
				}
				else if (num != 0)
				{
					this._mono.StopAllCoroutines();
					SingletonMonoBehaviour<SceneManager>.Instance.LoadLevelQuick("Error", true);
				}
			}
		}

		public IEnumerator getRequest(string url)
		{
			Dictionary<string, string> headers = new Dictionary<string, string>();
			// This overload always requests Japanese content.
			headers.Add("Accept-Language", "ja");
			yield return this._mono.StartCoroutine(base.getRequest(url, headers));
			yield break;
		}

		public IEnumerator getRequest(string url, Dictionary<string, string> headers)
		{
			yield return this._mono.StartCoroutine(base.getRequest(url, headers));
			yield break;
		}

		public IEnumerator postRequest(string url, bool JsonFlag = true)
		{
			// Polls once per frame until no other post is in flight.
			while (ToukenAppServerRequest.sending)
			{
				yield return null;
			}
			ToukenAppServerRequest.sending = true;
			Dictionary<string, string> form = new Dictionary<string, string>();
			// When a cookie is set, it is sent as a form field named after it, not as a header.
			if (ToukenAppServerRequest._cookieName != null)
			{
				form.Add(ToukenAppServerRequest._cookieName, ToukenAppServerRequest._cookieValue);
			}
			if (ToukenAppServerRequest._token != null)
			{
				// The current token goes in field t. Each reply that carries t replaces it for the
				// next post.
				form.Add("t", ToukenAppServerRequest._token);
			}
			if (JsonFlag)
			{
				// JSON mode sends a single data field. Form mode sends each _sendParam entry as
				// its own field, so _sendParam must be set first, as api does.
				form.Add("data", this._sendData);
			}
			else
			{
				foreach (string Key in this._sendParam.Keys)
				{
					form.Add(Key, this._sendParam[Key]);
				}
			}
			yield return this._mono.StartCoroutine(this.postRequest(url, form));
			try
			{
				// If this loads another scene it stops this coroutine; the finally block below
				// still resets sending to false.
				this.getNextStatusScene();
				if (this.getReceiveJsonData() != null)
				{
					if (this.getReceiveJsonData().Contains("t"))
					{
						ToukenAppServerRequest._token = this.getReceiveJsonData()["t"].ToString();
					}
					if (this.getReceiveJsonData().Contains("now"))
					{
						// The server time in now updates the shared app clock. DateTime.Parse
						// throws on text it cannot read.
						SingletonMonoBehaviour<ApptimeManager>.Instance.now = DateTime.Parse(this.getReceiveJsonData()["now"].ToString());
					}
				}
			}
			finally
			{
				ToukenAppServerRequest.sending = false;
			}
			yield break;
		}

		/// <summary>
		/// Sends the form as given, without waiting on the sending flag, adding the token or
		/// checking the status.
		/// </summary>
		public IEnumerator postRequestSimple(string url, Dictionary<string, string> form)
		{
			yield return this._mono.StartCoroutine(this.postRequest(url, form));
			yield break;
		}

		public IEnumerator api(string endPoint, Dictionary<string, string> param = null, bool JsonFlag = true)
		{
			// A null param becomes an empty one: JSON mode then sends {} and form mode sends no
			// extra fields.
			if (param == null)
			{
				param = new Dictionary<string, string>();
			}
			if (JsonFlag)
			{
				// The serialized text converts to a string JsonData, so the data field carries it
				// as a quoted JSON string value.
				this.setSendJsonData(JsonMapper.ToJson(param));
			}
			else
			{
				this._sendParam = param;
			}
			// endPoint is appended directly to baseUrl, so any separator must already be present
			// in one of them.
			yield return this._mono.StartCoroutine(this.postRequest(ToukenAppServerRequest.baseUrl + endPoint, JsonFlag));
			yield break;
		}
	}
}
