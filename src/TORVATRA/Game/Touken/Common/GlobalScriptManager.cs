using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Common
{
    public class GlobalScriptManager : TORVATRAMonoBehaviour
    {
		/// <summary>
		/// グローバルナビゲーションメニューの座標
		/// </summary>
		public RectTransform GlobalMenuRect;

		/// <summary>
		/// グローバルナビゲーションメニューをもつボタン
		/// </summary>
		public Toggle GlobalMenuBtn;

		/// <summary>
		/// グローバルナビゲーションメニュー内ない
		/// とじるボタン
		/// </summary>
		public Toggle GlobalMenuCloseBtn;

		/// <summary>
		/// グローバルナビゲーションメニュー背景レイヤー
		/// </summary>
		public Toggle GlobalMenuBackLayer;

		/// <summary>
		/// オプションボタンのオブジェクト
		/// </summary>
		public GameObject OptionBtnObj;

		/// <summary>
		/// オプションポップアップのオブジェクト
		/// </summary>
		public GameObject OptionPopupContensObj;

		/// <summary>
		/// 上記のCanvasGroup
		/// </summary>
		public CanvasGroup OptionPopupContens;

		/// <summary>
		/// オプションボタこのオブジェクトのトグル
		/// </summary>
		public Toggle OptionBtn;

		/// <summary>
		/// トグルのループを止めるためのフラグ
		/// </summary>
		public bool OptionPopupLoopFlg = true;

        // Use this for initialization
        void Start()
        {
        }

		#region 大刀下ナビゲーションメニュー
		/// <summary>
		/// グローバルナビゲーションメニュー開く
		/// </summary>
		public void GlobalMenuOpen()
		{
			// A time of 0 makes the tween jump straight to its end value, so the menu appears at
			// full scale with no visible animation.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time",0,
				"easetype", iTween.EaseType.linear,
				"onupdate", "iTweenBackGlobalMenuOpen"));
		}

		/// <summary>
		/// ItweenBack内でのグローバルナビゲーションメニュー拡大
		/// </summary>
		/// <param name="value">追加のサイズ</param>
		public void iTweenBackGlobalMenuOpen(float value)
		{
			GlobalMenuRect.localScale = new Vector3(value, value, value);
		}

		/// <summary>
		/// グローバルナビゲーションメニュー閉じる
		/// </summary>
		public void GlobalMenuClose()
		{
			// Same zero-time tween as opening, so the menu is hidden at scale 0 at once.
			iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time",0,
				"easetype", iTween.EaseType.linear,
				"onupdate", "iTweenBackGlobalMenuClose"));
		}

		/// <summary>
		/// ItweenBack内でのグローバルナビゲーションメニュー縮小
		/// </summary>
		/// <param name="value">減らすサイズ</param>
		public void iTweenBackGlobalMenuClose(float value)
		{
			GlobalMenuRect.localScale = new Vector3(value, value, value);
		}
		#endregion
    }
}
