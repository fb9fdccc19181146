/*
 * First sub-part of TutorialLeaveSelect. tutorialStart shows the first of six lines, and each
 * NextBtn click shows the next one. Once the lines run out, the navi fades out, and on fade
 * completion the select object advances to its next part.
 */
using UnityEngine;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Tutorial {
	public class LeaveSubPart1 : AbstractTutorialSubPart {

		public override void tutorialStart(){
			texts = new List<string> ();
			texts.Add("早速ですが修行について\nご説明いたします");
			texts.Add("刀剣男士が「極(きわめ)」に\nなるためには修行に旅立つ\n必要があります");
			texts.Add("修行に旅立つには\n手紙一式・旅装束・旅道具の\n3つの道具が必要です");
			texts.Add("この道具は\nステージ6・池田屋の記憶\n「池田屋一階」の");
			texts.Add("初回クリア報酬として\n１つずつ入手できます");
			texts.Add("また、任務やイベント、\n新ステージなどの\n報酬として入手もできます");

			//ナビのテキストボタン
			NextBtn.onClick.AddListener (next);

			//最初のフキダシ表示
			TypeScriptObj.Intext = GetText ();
		}

		//ホーム画面で「次へ」ボタンが押された時
		private void next(){
			//フキダシ非表示
			TypeScriptObj.OnDisable ();

			// An empty texts means every line has been shown. Removing the listener stops later
			// clicks from starting a second fade-out.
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
			end ();
		}

		public override void end(){
			gameObject.GetComponent<TutorialLeaveSelect> ().nextPart ();
		}
	}
}
