/*
 * Runs HTTP requests through Unity's WWW as coroutines and keeps the outcome in fields for the
 * caller to read afterwards. _ConvertURL rewrites each URL to use https and carry the playing
 * user's uid. A GET result goes to _receiveData or, on failure, is reported through
 * AssetBundleManager; a POST stores the reply text in both _receiveData and resData. The
 * IEnumerators must run to completion, for example through StartCoroutine, before the getters
 * return anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TORVATRA.Game.Touken.Util;
using System.Collections.Specialized;
using TORVATRA.Game.Common;
using TORVATRA.Game.Touken.Common;
using UnityEngine.UI;
using System.Security;

namespace TORVATRA.Game.Common {
	public class AppServerRequest:IDisposable {
		string _receiveData;
		Exception _exceptionData;
		protected MonoBehaviour _mono;
		private string resData;
		public AppServerRequest(MonoBehaviour mono) {
			_mono = mono;
			_receiveData = null;
			_exceptionData = null;
		}
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Only an explicit Dispose clears the references; the finalizer path leaves them as they
		/// are.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if(disposing == true) {
				_mono = null;
				_receiveData = null;
			}
		}
		~AppServerRequest() {
			Dispose(false);
		}
		protected string getReceiveData() {
			return _receiveData;
		}
		public Exception getExceptionData() {
			return _exceptionData;
		}

		public IEnumerator getRequest(string url,Dictionary<string,string> headers) {
			_ConvertURL(ref url);
			using(WWW www = new WWW(url,null,headers)){
				yield return www;
				try {

					// Failure clears any earlier reply, reports the URL and error through
					// AssetBundleManager.Error and ends the coroutine, leaving the result null.
					if(www.error == null && www.isDone == true) {
						_receiveData = www.text;
					} else {
						_receiveData = null;
						// リクエスト失敗
						SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.AssetBundleManager>.Instance.Error(www.url + "\n" + www.error);
						yield break;
					}
				}catch(Exception e) {
					_exceptionData = e;
					yield break;
				}
			} 
		}
		private void _ConvertURL(ref string url) {
			
			// Forces https and sets uid, replacing any uid already in the query. The rebuilt
			// string keeps scheme, user info, host, port, path and query in escaped form and drops
			// any fragment.
			UriBuilder uriBuilder=new UriBuilder(url);
			uriBuilder.Scheme = "https";
			NameValueCollection q = UrlUtil.ParseQueryString(uriBuilder.Query);
			q["uid"] = TORVATRA.Game.Touken.Boot.Auth.playingUserId;
			uriBuilder.Query = UrlUtil.EncodeQueryString(q);
			url = new System.Uri(uriBuilder.ToString()).GetComponents(
				UriComponents.Scheme
				| UriComponents.UserInfo
				| UriComponents.Host
				| UriComponents.Port
				| UriComponents.Path
				| UriComponents.Query,
				UriFormat.UriEscaped);
			
		}
		/// <summary>
		/// A passed form gets "uid" added, which also changes the caller's dictionary. The query
		/// string carries uid in every case. The reply (resData, and the data getReceiveJsonData reads) is
		/// set whether or not the request failed.
		/// </summary>
		protected IEnumerator postRequest(string url,Dictionary<string,string> form = null) {
			// DictionaryからWWWFormの作成
			WWWForm wwwform = null;
			if(form!=null) {
				wwwform = new WWWForm();
				form["uid"] = TORVATRA.Game.Touken.Boot.Auth.playingUserId;
				foreach(string i in form.Keys) {
					wwwform.AddField(i,form[i]);
				}
			}else{
				form = new Dictionary<string, string>();
				form["uid"] = TORVATRA.Game.Touken.Boot.Auth.playingUserId;
			}

			_ConvertURL(ref url);
			using(WWW www = new WWW(url,wwwform)){
				yield return www;
				_receiveData = resData = www.text;
			}
		}

		public string getResData(){
			return resData;
		}
	}
}
