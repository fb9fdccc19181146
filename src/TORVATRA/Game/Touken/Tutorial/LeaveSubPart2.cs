/*
 * Second sub-part: a coroutine fades the screen out, swaps the black layer for the confirm
 * selection and clears the bubble. It then fades back in, loads three lines and fades the navi in.
 * NaviFadeComplete fires twice, after the navi fade-in and after the fade-out, and _fadeIn tells
 * the two apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Tutorial {
	public class LeaveSubPart2 : AbstractTutorialSubPart {

		//黒幕オブジェクト
		public GameObject BackBlackLayer;
		//選択肢オブジェクト
		public GameObject ConfrimSelect;

		//フェードインしたかどうか
		private bool _fadeIn = false;

		public override void tutorialStart(){
			StartCoroutine (ScreenChange());
		}

		private IEnumerator ScreenChange(){
			//フェードアウト開始、完了まで待つ
			yield return StartCoroutine (SceneManager.Instance.FadeOutStart (null, "FadeFlag"));

			//黒幕非表示
			BackBlackLayer.SetActive (false);
			//選択肢表示
			ConfrimSelect.SetActive(true);

			//ナビのフキダシ非表示
			TypeScriptObj.OnDisable ();
			// The previous part's line is cleared here so that it is not visible while the screen
			// fades back in.
			TypeScriptObj.TextFild.text = string.Empty;

			//フェードイン開始、完了まで待つ
			yield return StartCoroutine (SceneManager.Instance.FadeInStart (null, "FadeFlag"));

			//フェードインしていない状態にする
			_fadeIn = false;

			//ナビのフキダシで表示するメッセージを格納
			texts = new List<string> ();
			texts.Add("まずは刀剣男士を\n修行に「行かせる」場合を\nご説明します");
			texts.Add("「はい」を選択すると\n手紙一式・旅装束・旅道具が\n1つずつ消費されます");
			texts.Add("この時、刀装・馬・お守りは\n装備から自動的に外れます\nので、ご注意ください");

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
