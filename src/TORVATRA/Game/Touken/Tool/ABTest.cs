/*
 * Test tool that initializes the asset bundle manager, downloads the Android manifest bundle and
 * reports how many bundles it lists. On a button click, it loads the bundle named by AssetName and
 * places its prefab under ParentObject. Progress messages are prepended to TextField, so the
 * newest appears first.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Tool
{
	public class ABTest : TORVATRAMonoBehaviour {
		public GameObject ParentObject;
		public ToukenConf Conf;
		public Text TextField;

		public string _AssetName = string.Empty;
		/// <summary>
		/// Run uses this property, not _AssetName, as both the bundle name to load and the
		/// dictionary key of the loaded asset.
		/// </summary>
		public string AssetName
		{
			get;
			set;
		}

		public void Awake()
		{
			TextField.text = string.Empty;
		}

		IEnumerator Start () {
			//Asynchronous AssetBundle
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Initialize(this.Conf.AssetBundleUrl, ToukenAppServerRequest.AssetVer));

			AppendText ("Initialized");

			// Appending DateTime.Now.Ticks as a query string makes each request URL different, so
			// a cache keyed on the URL does not return an earlier download.
			string url = this.Conf.AssetBundleUrl + "/Android/Android" + "?" + DateTime.Now.Ticks;

			WWW www = new WWW (url);
			yield return www;
			AssetBundle Bundle = www.assetBundle;


			AssetBundleManifest abm = Bundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
			AppendText ("All Asset Bundle:" + abm.GetAllAssetBundles().Length);

			yield break;
		}

		public void OnButtonClick()
		{
			StartCoroutine (Run () );
		}

		public IEnumerator Run() {

			AppendText ("start..");

			Dictionary<string, UnityEngine.Object> asset = new Dictionary<string, UnityEngine.Object> ();

			//Create constant list of load asset bundles
			List<string> ablist = new List<string>(); 
			ablist.Add(AssetName);


			//Asynchronous AssetBundle load
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.Load(ablist, asset));
			
			AppendText ("Loaded");

			GameObject go = Instantiate(asset[AssetName]) as GameObject; // キャラクターモデルとしてプレハブが読み込まれている場合、インスタンス化
			
			go.transform.SetParent (ParentObject.transform, false); // キャラクターモデルをゲームオブジェクトの子供として登録

		}

		public void AppendText(string text){
			// The new text is placed before the old, so the latest message shows at the top.
			TextField.text = text + Environment.NewLine + TextField.text;
		}
	}
}
