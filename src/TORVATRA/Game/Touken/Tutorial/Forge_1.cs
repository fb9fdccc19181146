/*
 * Runs the fox navigator for the forge tutorial. SetNext loads the lines for the current
 * FoxNavi.CommentCounter, picks the ForgeTutorialManager method to run, and sends it with
 * SendMessage. setActive reopens the navi on the first line. forgeTutorialManager must be set
 * through setForgeTutorialManager before either method runs.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Tutorial {
	public class Forge_1 : TORVATRAMonoBehaviour {
		private FoxNavi foxNavi;
		public GameObject fox;
		public GameObject nextBtn;
		public GameObject forgeTutorialManager;
		public Toggle headerButton;
		public string funcName;
		public bool isPlayingTutorial = true;

		/// <summary>
		/// foxNavi is only fetched here, so this object must be enabled before the manager calls
		/// setForgeTutorialEnd or setEquipForge.
		/// </summary>
		void OnEnable () {
			foxNavi = GetComponent<FoxNavi>();
		}

		public void setForgeTutorialEnd(){
			foxNavi.CommentCounter = 9;
			SetNext ();
			setActive (true);
		}

		public void setEquipForge(){
			foxNavi.CommentCounter = 16;
			funcName = "setActiveFifthLayer";
			SetNext ();
			foxNavi.NaviOutFunction ();
		}

		public void setForgeTutorialManager(GameObject obj){
			forgeTutorialManager = obj;
		}

		public void SetNext(){
			isPlayingTutorial = false;
			nextBtn.SetActive(false);
			foxNavi.FoxText.Clear();
			// Counters other than 6, 9 and 13 leave FoxText empty and funcName unchanged. For
			// example, setEquipForge sets 16 and presets funcName, so the fifth layer still opens.
			switch(foxNavi.CommentCounter){
			case 6:
				foxNavi.FoxText.Add("こちらは消費する資源を決定する\n画面になります");
				foxNavi.FoxText.Add("各資源の数字を\nタップ、フリック、スワイプなどをして\n資源量を調整できます");
				foxNavi.FoxText.Add("今回はこの状態のまま\n作成してみましょう");
				funcName = "setActiveFirstLayer";
				break;
			case 9:
				foxNavi.FoxText.Add("刀剣の作成が開始されましたね");
				foxNavi.FoxText.Add("本来なら\n残り時間が経過しないといけませんが\nな、な、なんと！");
				foxNavi.FoxText.Add("手伝い札を使用すると残り時間0で\n作成が完了します！");
				foxNavi.FoxText.Add("今回は特別に\n私が手伝い札を用意しましたので\n使ってみてください");
				funcName = "setActiveSecondLayer";
				break;
			case 13:
				foxNavi.FoxText.Add("刀剣の作成が完了しましたね");
				foxNavi.FoxText.Add("続いて刀剣に装備させる\n兵士を作成しましょう");
				foxNavi.FoxText.Add("兵士は【刀装】で\n作成することができますので\n刀装画面に移動しましょう");
				funcName = "setActiveThirdLayer";
				break;
			}
			forgeTutorialManager.SendMessage (funcName);
			foxNavi.SelectBackLayerObj.SetActive(false);
		}

		public void setActive(bool b){
			forgeTutorialManager.GetComponent<ForgeTutorialManager> ().nonActiveFirstLayer ();
			isPlayingTutorial = true;
			nextBtn.SetActive(true);
			// This reads FoxText[0], which only cases 6, 9 and 13 of SetNext fill.
			foxNavi.TypeScriptObj.Intext = foxNavi.FoxText [0];
			foxNavi.SelectBackLayerObj.SetActive(true);
			fox.SetActive(true);
			foxNavi.NaviInFunction ();
		}

	}
}
