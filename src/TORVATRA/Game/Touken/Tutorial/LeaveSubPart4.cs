/*
 * Fourth sub-part: behind a screen fade, it hides the screenshot, shows the cancel selection and
 * restores the navi position. It then loads two lines and fades the navi in. NaviFadeComplete
 * first hooks NextBtn, and on its second call, after the navi fades out, it hands over to
 * TutorialLeaveSelect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Tutorial {
	public class LeaveSubPart4 : AbstractTutorialSubPart {

		//刀帳オブジェクト
		public GameObject ScreenShot;
		//選択肢オブジェクト
		public GameObject CancelSelect;

		//フェードインしたかどうか
		public bool _fadeIn = false;

		public override void tutorialStart(){
			StartCoroutine (ScreenChange());
		}

		private IEnumerator ScreenChange(){
			//フェードアウト開始、完了まで待つ
			yield return StartCoroutine (SceneManager.Instance.FadeOutStart (null, "FadeFlag"));

			//刀帳オブジェクト非表示
			ScreenShot.SetActive(false);
			//選択肢表示
			CancelSelect.SetActive(true);
			// Adds back the 300 units that LeaveSubPart3 subtracted from both rects, e.g. y -300
			// returns to 0.
			NaviTextContentRect.anchoredPosition = new Vector2 (NaviTextContentRect.anchoredPosition.x, NaviTextContentRect.anchoredPosition.y + 300f);
			NaviRect.anchoredPosition = new Vector2 (NaviRect.anchoredPosition.x, NaviRect.anchoredPosition.y + 300f);

			//フェードイン開始、完了まで待つ
			yield return StartCoroutine (SceneManager.Instance.FadeInStart (null, "FadeFlag"));

			//フェードインしていない状態にする
			_fadeIn = false;

			//ナビのフキダシで表示するメッセージを格納
			texts = new List<string> ();
			texts.Add("次に修行に「行かせない」\n場合をご説明します");
			texts.Add("「いいえ」を選択すると\n刀剣男士の修行を\n中止することができます");

			//ナビのフキダシ表示
			TypeScriptObj.Intext = GetText ();
			NaviFadeInFunction ();
		}

		//フェードインした時
		public override void NaviFadeComplete(){
			//フェードインした時
			if(_fadeIn){
				end ();
				return;
			}

			//ナビのテキストボタンを有効化
			NextBtn.onClick.AddListener (next);
			_fadeIn = true;
		}

		//ホーム画面で「次へ」ボタンが押された時
		private void next(){
			//フキダシ非表示
			TypeScriptObj.OnDisable ();

			// With both lines shown, the listener is removed before fading out, so no further
			// click can show text.
			if(texts.Count == 0){
				//ナビのテキストボタンを無効化
				NextBtn.onClick.RemoveListener (next);

				//フェードアウトリストに自分を追加
				NaviFadeOutFunction ();

				return;
			}

			TypeScriptObj.Intext = GetText ();
		}

		public override void end(){
			gameObject.GetComponent<TutorialLeaveSelect> ().nextPart ();
		}
	}
}
