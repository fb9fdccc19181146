/*
 * Keeps four tab toggles in step with a horizontally scrolled party list driven by a CustomScroll.
 * When a tab's toggle turns on, its Check method stops scrolling and snaps the content to that
 * tab's X and node index N - 1. After ScrollScript.ScrollTime it applies the same values again and
 * turns scrolling back on. The Jump methods do the same snap, also on localPosition, only while
 * CanJumpFlg is set. They call InitScroll after a fixed second without reactivating scrolling.
 * OnEnable turns tab 1 on each time the object is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Common
{
	public class PartySelectTabScriptManager : TORVATRAMonoBehaviour
	{
		//パーティ編成のスクロールコンテンツの現在地情報を格納
		public RectTransform PartyScrollContensRect;
		//パーティ編成のスクロールスクリプトを格納
		public CustomScroll ScrollScript;
		//パーティ編成のタブ１、２、３、４を格納（トグル）
		public Toggle PartySelectTab1;
		public Toggle PartySelectTab2;
		public Toggle PartySelectTab3;
		public Toggle PartySelectTab4;
		//タブ移動フラグを格納
		public bool CanJumpFlg = true;
		//タブの切り替えで移動するX座標を格納
		public int Tab1AnchoredPositionX;
		/// <summary>
		/// Anchored content X for each tab; tab N uses its value together with NodeCount N - 1.
		/// </summary>
		public int Tab2AnchoredPositionX;
		public int Tab3AnchoredPositionX;
		public int Tab4AnchoredPositionX;


		// Use this for initialization
		void OnEnable ()
		{
			// With jumping off, all four tabs become non-interactive on each enable, and nothing
			// in this class makes them interactive again.
			if(!CanJumpFlg)
			{
				PartySelectTab1.interactable = false;
				PartySelectTab2.interactable = false;
				PartySelectTab3.interactable = false;
				PartySelectTab4.interactable = false;
			}
			//タブのトグルからチェックを入れてもう一回相手からチェックを外す動作でタブ４を使用できないのを防ぐためにタブ１のトグルからチェックを入れてどのタブを使われても処理が入るようにする
			PartySelectTab1.isOn = true;
		}

		void Start ()
		{
		}
		
		void Update ()
		{
		}

		//ディレイ
		IEnumerator PartyScrollContensUpdate1()
		{
            // Scrolling stays off for ScrollTime; then position and node are set again before
            // Active returns to true.
            yield return new WaitForSeconds (ScrollScript.ScrollTime);
			
            //位置座標を再設定
            PartyScrollContensRect.anchoredPosition = new Vector2 (Tab1AnchoredPositionX, 0);
            //現在地の番号を再設定
            ScrollScript.NodeCount = (0);
            //スクロールアクティブ
            ScrollScript.Active = (true);

			yield break;
		}

		//ディレイ
		IEnumerator PartyScrollContensUpdate2()
		{
			yield return new WaitForSeconds(ScrollScript.ScrollTime);
			
			//位置座標を再設定
			PartyScrollContensRect.anchoredPosition = new Vector2(Tab2AnchoredPositionX,0);
			//現在地の番号を再設定
			ScrollScript.NodeCount = 1;
			//スクロールアクティブ
			ScrollScript.Active = true;

			yield break;
		}

		//ディレイ
		IEnumerator PartyScrollContensUpdate3()
		{
			yield return new WaitForSeconds(ScrollScript.ScrollTime);

			//位置座標を再設定
			PartyScrollContensRect.anchoredPosition = new Vector2(Tab3AnchoredPositionX,0);
			//現在地の番号を再設定
			ScrollScript.NodeCount = 2;
			//スクロールアクティブ
			ScrollScript.Active = true;

			yield break;
		}

		//ディレイ
		IEnumerator PartyScrollContensUpdate4()
		{
			yield return new WaitForSeconds(ScrollScript.ScrollTime);

			//位置座標を再設定
			PartyScrollContensRect.anchoredPosition = new Vector2(Tab4AnchoredPositionX,0);
			//現在地の番号を再設定
			ScrollScript.NodeCount = 3;
			//スクロールアクティブ
			ScrollScript.Active = true;

			yield break;
		}
		
		//ディレイ
		IEnumerator waitMoveScroll()
		{
			// The one-second delay is fixed, regardless of ScrollTime. Active is not turned back
			// on here, so scrolling stays off after a jump unless something else enables it.
			yield return new WaitForSeconds(1.0f);
			
			//縮尺を整える
			ScrollScript.InitScroll();
			
			yield break;
		}

		//タブ1移動時
		public void Tab1Check()
		{
			// Acts only when this toggle is on, so a call made as it switches off changes nothing.
			if(PartySelectTab1.isOn)
			{
				//スクロールを停止
				ScrollScript.Active = false;

				//位置座標の初期値を再設定
				PartyScrollContensRect.anchoredPosition = new Vector2(Tab1AnchoredPositionX,0);

				//０番へ
				ScrollScript.NodeCount = 0;

				// An earlier delayed update from another tab is not stopped. Tapping tab 1 and
				// then tab 2 within ScrollTime runs both, and tab 2's, started last, writes last.
				StartCoroutine(PartyScrollContensUpdate1());

			}
		}

		//タブ2移動時
		public void Tab2Check()
		{
			if(PartySelectTab2.isOn)
			{
				//スクロールを停止
				ScrollScript.Active = false;

				//位置座標の初期値を再設定
				PartyScrollContensRect.anchoredPosition = new Vector2(Tab2AnchoredPositionX,0);

				//１番へ
				ScrollScript.NodeCount = 1;

				StartCoroutine(PartyScrollContensUpdate2());
			}
		}

		//タブ3移動時
		public void Tab3Check()
		{
			if(PartySelectTab3.isOn)
			{
				//スクロールを停止
				ScrollScript.Active = false;
				
				//位置座標の初期値を再設定
				PartyScrollContensRect.anchoredPosition = new Vector2(Tab3AnchoredPositionX,0);

				//２番へ
				ScrollScript.NodeCount = 2;

				StartCoroutine(PartyScrollContensUpdate3());
			}
		}

		//タブ4移動時
		public void Tab4Check()
		{
			if(PartySelectTab4.isOn)
			{
				//スクロールを停止
				ScrollScript.Active = false;
				//位置座標の初期値を再設定
				PartyScrollContensRect.anchoredPosition = new Vector2(Tab4AnchoredPositionX,0);
				//３番へ
				ScrollScript.NodeCount = 3;

				StartCoroutine(PartyScrollContensUpdate4());
			}
		}

		//タブ1ジャンプ処理
		public void Tab1Jump()
		{
			// Unlike Tab1Check, this also writes localPosition.x, keeping the current y and z,
			// while anchoredPosition gets y 0.
			if (CanJumpFlg)
			{
				//スクロールを停止
				ScrollScript.Active = false;

				//位置座標の初期値を再設定
				PartyScrollContensRect.anchoredPosition = new Vector2(Tab1AnchoredPositionX,0);
				//ローカル値を再設定
				PartyScrollContensRect.localPosition = new Vector3(Tab1AnchoredPositionX,PartyScrollContensRect.localPosition.y,PartyScrollContensRect.localPosition.z);

				//０番へ
				ScrollScript.NodeCount = 0;

				StartCoroutine(waitMoveScroll());
			}
		}

		//タブ２ジャンプ処理
		public void Tab2Jump()
		{
			if (CanJumpFlg)
			{
				//スクロールを停止
				ScrollScript.Active = false;
				
				//位置座標の初期値を再設定
				PartyScrollContensRect.anchoredPosition = new Vector2(Tab2AnchoredPositionX,0);
				//ローカル値を再設定
				PartyScrollContensRect.localPosition = new Vector3(Tab2AnchoredPositionX,PartyScrollContensRect.localPosition.y,PartyScrollContensRect.localPosition.z);

				//１番へ
				ScrollScript.NodeCount = 1;

				StartCoroutine(waitMoveScroll());
			}
		}

		//タブ３ジャンプ処理
		public void Tab3Jump()
		{
			if (CanJumpFlg)
			{
				//スクロールを停止
				ScrollScript.Active = false;
				
				//位置座標の初期値を再設定
				PartyScrollContensRect.anchoredPosition = new Vector2(Tab3AnchoredPositionX,0);
				//ローカル値を再設定
				PartyScrollContensRect.localPosition = new Vector3(Tab3AnchoredPositionX,PartyScrollContensRect.localPosition.y,PartyScrollContensRect.localPosition.z);

				//２番へ
				ScrollScript.NodeCount=2;

				StartCoroutine(waitMoveScroll());
			}
		}

		//タブ４ジャンプ処理
		public void Tab4Jump()
		{
			if (CanJumpFlg)
			{
				//スクロールを停止
				ScrollScript.Active = false;
				
				//位置座標の初期値を再設定
				PartyScrollContensRect.anchoredPosition = new Vector2(Tab4AnchoredPositionX,0);
				//ローカル値を再設定
				PartyScrollContensRect.localPosition = new Vector3(Tab4AnchoredPositionX,PartyScrollContensRect.localPosition.y,PartyScrollContensRect.localPosition.z);

				//３番へ
				ScrollScript.NodeCount=3;

				StartCoroutine(waitMoveScroll());
			}
		}
		
	}
}
