/*
 * Guides the home-screen tutorial toward the global menu. Start finds the header's toggle button
 * and subscribes MenuBtn to its value changes. The SetActiveStatus methods raise the menu back
 * layer, focus that toggle through TutorialManager and hide the navi. When the toggle changes,
 * MenuBtn swaps the back layer for globalMenuQuestPos and focuses a global menu button chosen from
 * the player's tutorial flags.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Tutorial;

namespace TORVATRA.Game.Touken.Home {
	public class Home_1 : MonoBehaviour {

		public GameObject navi;
		public GameObject menuSelectBackLayer;
		public GameObject globalMenuQuestPos;

		private GameObject globalMenuActionBtn;

		/// <summary>
		/// Start must run before either SetActiveStatus method, because both focus
		/// globalMenuActionBtn, which is only assigned here.
		/// </summary>
		void Start(){
			HeaderButton hb = HomeContentsManager.Instance.GetComponent<HeaderContentsManager> ().headerButton;
			globalMenuActionBtn = hb.GetComponent<HeaderButton> ().ToggleButton;

			//グローバルメニューのアクションボタンをクリックした時にナビ表示
			globalMenuActionBtn.GetComponent<UnityEngine.UI.Toggle> ().onValueChanged.AddListener (MenuBtn);
		}

		public void SetActiveStatusBattle(){
			menuSelectBackLayer.SetActive (true);
			TutorialManager.FocusObject (globalMenuActionBtn, 11);
			navi.SetActive (false);
		}

		public void SetActiveStatusRepair(){
			menuSelectBackLayer.SetActive (true);
			TutorialManager.FocusObject (globalMenuActionBtn, 11);
			navi.SetActive (false);
		}

		public void MenuBtn(bool active){
			menuSelectBackLayer.SetActive (false);
			GameObject globalMenuPos = HomeContentsManager.Instance.globalMenuPos.transform.GetChild(0).gameObject;
			// The quest entry is menuBts[1] by default, but once the battle tutorial bit is
			// complete in the player's tutorial flags, menuBts[5] is focused instead.
			GameObject menuMissionQuest = globalMenuPos.GetComponent<GlobalMenuContentScript>().menuBts[1].gameObject;
			uint flag = ( uint )ConfManager.Instance.PlayerData.tutorial;
			if(Tutorial.Tutorial.isCompelte( flag , Tutorial.Tutorial.TUTORIAL_BATTLE )){
				menuMissionQuest = globalMenuPos.GetComponent<GlobalMenuContentScript>().menuBts[5].gameObject;
			}
			TutorialManager.ChangeOrder (globalMenuActionBtn, 5);
			TutorialManager.FocusObject (menuMissionQuest, 11);
			globalMenuQuestPos.SetActive(true);
		}

		public void PlayClickSe(){
			SoundManager.Instance.PlaySE(HomeContentsManager.Instance.selectionSe);
		}
	}
}
