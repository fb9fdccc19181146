/*
 * Third sub-part: behind a screen fade, it replaces the confirm selection with the screenshot and
 * moves the navi down. It then loads six lines and fades the navi in. NaviFadeComplete hooks
 * NextBtn after the fade-in and ends the part after the navi fades out, using _fadeIn to tell
 * which.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Tutorial {
	public class LeaveSubPart3 : AbstractTutorialSubPart {

		//選択肢オブジェクト
		public GameObject ConfrimSelect;
		//刀帳オブジェクト
		public GameObject ScreenShot;

		//フェードインしたかどうか
		public bool _fadeIn = false;

		public override void tutorialStart(){
			StartCoroutine (ScreenChange());
		}

		private IEnumerator ScreenChange(){
			//フェードアウト開始、完了まで待つ
			yield return StartCoroutine (SceneManager.Instance.FadeOutStart (null, "FadeFlag"));

			//選択肢非表示
			ConfrimSelect.SetActive(false);
			//刀帳オブジェクト表示
			ScreenShot.SetActive(true);
			// Both rects move 300 units down while the screenshot is visible. LeaveSubPart4 adds
			// 300 back, e.g. y 0 becomes -300 here and 0 again there, so the two offsets must stay
			// equal.
			NaviTextContentRect.anchoredPosition = new Vector2 (NaviTextContentRect.anchoredPosition.x, NaviTextContentRect.anchoredPosition.y - 300f);
			NaviRect.anchoredPosition = new Vector2 (NaviRect.anchoredPosition.x, NaviRect.anchoredPosition.y - 300f);

			//フェードイン開始、完了まで待つ
			yield return StartCoroutine (SceneManager.Instance.FadeInStart (null, "FadeFlag"));
		
			//フェードインしていない状態にする
			_fadeIn = false;

			//ナビのフキダシで表示するメッセージを格納
			texts = new List<string> ();
			texts.Add("修行に旅立った刀剣男士は\n96時間後に極になって\n帰還します");
			texts.Add("なお万屋で販売している\n「修行呼び戻し鳩」を\n使用すると");
			texts.Add("96時間を待つことなく\n帰還させることができます");
			texts.Add("また刀剣男士に持たせた\n手紙一式は修行先からの\nメッセージ送信装置となっております");
			texts.Add("これを通して\n修行中24時間ごとに計3回\n刀剣男士からの便りが届きます");
			texts.Add("修行呼び戻し鳩を使用\nした場合でも手紙の内容は\n全て刀帳で確認できます");

			//ナビのフキダシ表示
			TypeScriptObj.Intext = GetText ();
			NaviFadeInFunction ();
		}

		//ホーム画面で「次へ」ボタンが押された時
		private void next(){
			//フキダシ非表示
			TypeScriptObj.OnDisable ();

			if(texts.Count == 0){
				//ナビのテキストボタンを無効化
				NextBtn.onClick.RemoveListener (next);

				//フェードアウトリストに自分を追加
				NaviFadeOutFunction ();

				return;
			}

			TypeScriptObj.Intext = GetText ();
		}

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

		public override void end(){
			gameObject.GetComponent<TutorialLeaveSelect> ().nextPart ();
		}
	}
}
