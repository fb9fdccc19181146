/*
 * Controls the fox navigator in the first tutorial battle. SetNext pauses the tutorial, hides the
 * next button, and refills FoxText with the lines for the current CommentCounter step. setActive
 * resumes the tutorial, shows the first line and the back layer, toggles the fox object off and
 * on, and calls NaviInFunction. foxNavi is fetched in OnEnable, so the component must be enabled
 * before either method runs.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class QuestMap_1 : TORVATRAMonoBehaviour
	{
		FoxNavi foxNavi;
		/// <summary>
		/// Starts true. SetNext clears it, setActive sets it again, and QuestMapManager reads it.
		/// </summary>
		public bool isPlayingTutorial = true;
        public GameObject fox;
        public GameObject nextBtn;

		void OnEnable()
		{
			foxNavi = GetComponent<FoxNavi>();
		}

		public void SetNext()
		{
			isPlayingTutorial = false;
			nextBtn.SetActive(false);
			foxNavi.FoxText.Clear();
			// Only counters 4, 7, 9 and 14 add lines. Any other value leaves FoxText empty, and
			// setActive needs at least one line to read FoxText[0].
			switch(foxNavi.CommentCounter)
				{
				case 4:
					foxNavi.FoxText.Add("敵部隊との交戦になりましたね");
					foxNavi.FoxText.Add("先程の行為は偵察行為となり\n成功すると相手の陣形が判明し\n有利な陣形を選ぶ事ができます");
					foxNavi.FoxText.Add("有利な陣形を選択して\n戦闘を開始しましょう");
					break;
				case 7:
					foxNavi.FoxText.Add("戦闘は機動力の高い順に\n攻撃を行います");
					foxNavi.FoxText.Add("お互いに攻撃を行い\n全滅しなかった場合は多くのダメージを\n与えた方の勝利となります");
					break;
				case 9:
					foxNavi.FoxText.Add("おおお！\n真剣必殺が発動しました！");
					foxNavi.FoxText.Add("初めての戦闘で発動するとは\n流石です！！");
					foxNavi.FoxText.Add("真剣必殺に突入すると\n戦闘終了まで打撃力が\n大幅にアップします");
					foxNavi.FoxText.Add("真剣必殺は\nダメージを受けた時に確率で発動し");
					foxNavi.FoxText.Add("1人が真剣必殺に入ると\n他の刀剣も続けて\n発動することもありますよ");
					break;
				case 14:
					foxNavi.FoxText.Add("むう…\n残念ながら敗北してしまいましたね");
					foxNavi.FoxText.Add("戦闘で敗北すると\n合戦場から強制的に退陣となります");
					foxNavi.FoxText.Add("本丸に帰還して\n傷付いた刀剣を癒やしましょう");
					break;
				}
			foxNavi.SelectBackLayerObj.SetActive(false);
		}
		public void setActive()
		{
			this.isPlayingTutorial = true;
			nextBtn.SetActive(true);
			foxNavi.TypeScriptObj.Intext = foxNavi.FoxText[0];
			foxNavi.SelectBackLayerObj.SetActive(true);
			fox.SetActive(false);
			fox.SetActive(true);
			foxNavi.NaviInFunction();
		}

	}
}
