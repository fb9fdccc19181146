/*
 * Calls static methods on the Java class unityplugin.PF.PFPlugin. OnEnable looks up that class and
 * the current Unity activity. OpenPFHeader and ClosePFHeader then pass the activity to the Java
 * methods "Open" and "Close". Because those methods use fields set in OnEnable, OnEnable must have
 * run first.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Shop
{
	/// <summary>
	/// プレイファブのスクリプトを管理するクラス
	/// </summary>
	public class PFPluginManager : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// アプリケーションの大きさ
		/// </summary>
		public int Height;

		/// <summary>
		/// jarファイルの取得
		/// </summary>
		private AndroidJavaClass plugin;
		private AndroidJavaClass unityPlayer;
		private AndroidJavaObject activity;

		/// <summary>
		/// 移動する前のプレイファブの大きさを度所得しておく
		/// </summary>
		private int beforeMoveHeight;

		void OnEnable()
		{
			//javaに用意したメソッドを呼ぶため、指定する
			plugin = new AndroidJavaClass("unityplugin.PF.PFPlugin");
			//unityからAndroidを呼ぶのに必要な定型文
			unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			Height = 40;

			beforeMoveHeight = 40;
		}
		
		/// <summary>
		/// プレイファブヘッダーを表示する
		/// </summary>
		public void OpenPFHeader()
		{
			plugin.CallStatic("Open", new object[]{activity});
		}

		/// <summary>
		/// プレイファブヘッダーを非表示にする
		/// </summary>
		public void ClosePFHeader()
		{
			plugin.CallStatic("Close", new object[]{activity});
		}

		void Update()
		{
			
		}
	}
}
