/*
 * Opens pages such as terms, help and contact inside an instantiated panel on the boot screen.
 * Each Start* handler sets the shared WebViewButtonEvent.FirstPageName and then calls OpenWebView.
 * OpenWebView creates the panel under TargetParent, hands it the BootManager's se clip and points
 * the back key at the panel's close. ActiveWebViewButton re-enables the buttons that open these
 * pages.
 */
using UnityEngine;
using LitJson;
using TORVATRA.Game.Touken.Common;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Boot
{
	public class Caution : TORVATRAMonoBehaviour {
		
		/// <summary>
		/// 生成したいPrefabを指定する
		/// </summary>
		public GameObject NotificationPanelContent;
		
		/// <summary>
		/// Activeになってクリックしたら、生成したインスタンスを入れておく
		/// </summary>
		private GameObject WebViewInstance;
		
		/// <summary>
		/// 生成したいPrefabを出したいUIの親を指定する
		/// </summary>
		public GameObject TargetParent;
		
		public BootManager bootManager;

		private string ViewDevice;

		public Button[] webviewButton;
		
		void Start()
		{
			var conf = this.bootManager.GetToukenConf ();

			// Points the static URL at conf's asset bundle URL. VersionCheck replaces it when the
			// server sends url_static.
			ToukenAppServerRequest.SetStaticUrl(conf.AssetBundleUrl);
		}

		/// <summary>
		/// 規約に同意しているか連携サイトに行った後はアクティブにしておく必要がある
		/// </summary>
		public void ActiveWebViewButton()
		{	
			for (int i = 0; i < webviewButton.Length; i++) {
				webviewButton [i].interactable = true;
			}
		}
		
		/// <summary>
		/// 設定されたウェブビュー表示
		/// </summary>
		private void OpenWebView()
		{
			WebViewInstance = Instantiate( NotificationPanelContent ) as GameObject;

			WebViewButtonEvent webViewButtonEvent = WebViewInstance.GetComponent<WebViewButtonEvent> ();

			// se is read at open time, so a panel opened before BootManager.GetSe finishes gets
			// the earlier clip.
			webViewButtonEvent.SE = bootManager.se;

			// false keeps the prefab's local layout relative to the new parent instead of
			// preserving its world position.
			WebViewInstance.transform.SetParent(TargetParent.transform, false);
			RectTransform rectTran = NotificationPanelContent.GetComponent<RectTransform>();
			rectTran.localScale = new Vector3(1, 1, 1);


			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(webViewButtonEvent.PushClose);
		}
		
		/// <summary>
		/// 利用規約がWebView で開きます
		/// </summary>
		public void StartTerms()
		{
			WebViewButtonEvent.FirstPageName = "/terms";
			OpenWebView();
		}
		
		/// <summary>
		/// HowToPlayがWebView で開きます
		/// </summary>
		public void StartHowToPlay()
		{
			WebViewButtonEvent.FirstPageName = "/help";
			OpenWebView();
		}
		
		/// <summary>
		/// ContectUsがWebView で開きます
		/// </summary>
		public void StartContactUs()
		{
			WebViewButtonEvent.FirstPageName = "/contact_us";
			OpenWebView();
		}
	}
}
