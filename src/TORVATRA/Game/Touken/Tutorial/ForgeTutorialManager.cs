/*
 * Runs the forge tutorial's overlay layers and navi from the player's tutorial bit flags. Awake
 * raises backLayer when forge start is complete but forge end and equip forge are not.
 * forgeInitialize, which is called from outside, wires the layers from the ForgeLayer on
 * CheckTutorial's instance, registers this object with Forge_1, subscribes the button listeners
 * and locks the global menu toggle. Depending on progress, it then moves Forge_1 straight to a
 * later step. Forge_1 calls the layer methods by name through SendMessage. Update reopens the navi
 * when the sword content closes or adventure playback ends.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Forge;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Tutorial {
	public class ForgeTutorialManager : TORVATRAMonoBehaviour {
		/// <summary>
		/// Assigned in forgeInitialize from this same GameObject, and its instance supplies the
		/// ForgeLayer with all the numbered layers.
		/// </summary>
		private CheckTutorial checkTutorial;

		private GameObject firstLayer;
		private GameObject secondLayer;
		private GameObject thirdLayer;
		private GameObject fourthLayer;
		private GameObject fifthLayer;
		private GameObject globalMenuBackLayer;
		public  GameObject backLayer;
		public  GameObject createSwordContent;
		public  UnityEngine.UI.Toggle selectCreateBtn;
		public  UnityEngine.UI.Button createStartBtn;
		public  UnityEngine.UI.Toggle helperBtn;
		public  UnityEngine.UI.Toggle useHelpBtn;

		public ForgeStatus forgeStatus;
		private Forge_1 forge_1;

		/// <summary>
		/// These hold the previous frame's values, so that Update can detect a true-to-false change
		/// instead of reacting to a steady state.
		/// </summary>
		private bool beforeCreateSwordContentActive = false;
		private bool beforeIsAdvPlay = false;

		/// <summary>
		/// This starts true, so Update does nothing until forgeInitialize has wired every field
		/// that Update reads.
		/// </summary>
		private bool forgeTutorialEnd = true;
		private ForgeLayer forgeLayer;

		private GameObject globalMenuActionBtn;

		void Awake(){
			// The condition is: forge start done, forge end not done, equip forge not done.
			// backLayer covers the screen before forgeInitialize runs. forgeInitialize lowers it
			// again under the same test.
			if (Tutorial.isCompelte ((uint)ConfManager.Instance.PlayerData.tutorial, Tutorial.TUTORIAL_FORGE_START)
				&&!Tutorial.isCompelte ((uint)ConfManager.Instance.PlayerData.tutorial, Tutorial.TUTORIAL_FORGE_END)
				&&!Tutorial.isCompelte ((uint)ConfManager.Instance.PlayerData.tutorial, Tutorial.TUTORIAL_EQUIP_FORGE)) {
				backLayer.SetActive (true);
			}
		}

		public void forgeInitialize(){
			// The body runs when any of the three flags is incomplete. If all three are complete,
			// nothing is wired and forgeTutorialEnd stays true.
			if(!Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial,Tutorial.TUTORIAL_FORGE_START)
				||!Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial,Tutorial.TUTORIAL_FORGE_END)
				||!Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial,Tutorial.TUTORIAL_EQUIP_FORGE)){
				checkTutorial = GetComponent<CheckTutorial> ();
				forgeLayer = checkTutorial.instance.GetComponent<ForgeLayer> ();
				forge_1 = checkTutorial.instance.GetComponent<ForgeLayer> ().forge_1;
				// Forge_1 sends its step methods to this object, so this registration must come
				// before setForgeTutorialEnd or setEquipForge below.
				forge_1.setForgeTutorialManager (gameObject);
				firstLayer = forgeLayer.boxBackLayer;
				secondLayer = forgeLayer.startBackLayer;
				thirdLayer = forgeLayer.helperBackLayer;
				fourthLayer = forgeLayer.useHelpSelectBackLayer;
				fifthLayer = forgeLayer.menuSelectBlackLayer;
				globalMenuBackLayer = forgeLayer.globalMenuBackLayer;

				//作成ボタンをクリックした時にナビ非表示
				selectCreateBtn.onValueChanged.AddListener (forge_1.setActive);

				//作成ボタンをクリックした時のバックレイヤーを用意
				createStartBtn.onClick.AddListener (()=> {
					nonActiveSecondLayer(true);
				});

				//ヘルパー札を持っていなかったor使用しないを選択した時にナビ表示
				helperBtn.onValueChanged.AddListener (setActiveFourthLayer);
				useHelpBtn.onValueChanged.AddListener (nonActiveFourthLayer);

				// checkTutorial comes from this GameObject, so this resolves to this component's
				// own forgeStatus. That object must also carry a HeaderContentsManager.
				GameObject test = checkTutorial.gameObject.GetComponent<ForgeTutorialManager> ().forgeStatus.gameObject;
				HeaderButton hb = test.GetComponent<HeaderContentsManager> ().headerButton;
				globalMenuActionBtn = hb.GetComponent<HeaderButton> ().ToggleButton;

				//グローバルメニューのアクションボタンをクリックした時にナビ非表示
				globalMenuActionBtn.GetComponent<UnityEngine.UI.Toggle> ().onValueChanged.AddListener (OnGlobalMenuActionBtn);

				forgeTutorialEnd = false;

				//アクションボタン押下不可
				globalMenuActionBtn.GetComponent<UnityEngine.UI.Toggle> ().interactable = false;

				// Resumes a forge step that was already started. Forge_1 jumps to comment 9 and
				// shows the navi, and the start-button layer is hidden.
				if(Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial,Tutorial.TUTORIAL_FORGE_START)
					&&!Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial,Tutorial.TUTORIAL_FORGE_END)
					&&!Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial,Tutorial.TUTORIAL_EQUIP_FORGE)){
					backLayer.SetActive (false);
					forge_1.setForgeTutorialEnd ();
					secondLayer.SetActive(false);
				}

				// Forge is done but equip is pending. Forge_1 jumps to comment 16 with
				// setActiveFifthLayer queued, and the action toggle is unlocked and focused.
				if(Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial,Tutorial.TUTORIAL_FORGE_START)
					&&Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial,Tutorial.TUTORIAL_FORGE_END)
					&&!Tutorial.isCompelte((uint)ConfManager.Instance.PlayerData.tutorial,Tutorial.TUTORIAL_EQUIP_FORGE)){
					forge_1.setEquipForge ();
					globalMenuActionBtn.GetComponent<UnityEngine.UI.Toggle> ().interactable = true;
					forge_1.fox.SetActive(false);
					TutorialManager.FocusObject (globalMenuActionBtn, 11);
				}
			}
		}
		/// <summary>
		/// Forge_1.SendMessage calls this method and the other parameterless layer methods by their
		/// string names, so renaming any of them breaks that call.
		/// </summary>
		public void setActiveFirstLayer(){
			firstLayer.SetActive (true);
			forge_1.fox.SetActive (false);
		}

		public void nonActiveFirstLayer(){
			firstLayer.SetActive (false);
		}

		public void setActiveSecondLayer(){
			firstLayer.SetActive (false);
			secondLayer.SetActive (true);
			forge_1.fox.SetActive (false);
		}

		public void nonActiveSecondLayer(bool b){
			secondLayer.SetActive (false);
		}

		public void setActiveThirdLayer(){
			thirdLayer.SetActive (true);
			forge_1.fox.SetActive (false);
		}

		/// <summary>
		/// This is subscribed to helperBtn's onValueChanged, so it runs on every change of the
		/// toggle, whether it turns on or off.
		/// </summary>
		public void setActiveFourthLayer(bool b){
			thirdLayer.SetActive (false);
			fourthLayer.SetActive (true);
		}

		public void nonActiveFourthLayer(bool b){
			fourthLayer.SetActive (false);
		}

		public void setActiveFifthLayer(){
			fifthLayer.SetActive (true);
			TutorialManager.FocusObject (globalMenuActionBtn, 11);
			globalMenuActionBtn.GetComponent<UnityEngine.UI.Toggle> ().interactable = true;
			forge_1.fox.SetActive(false);
		}

		/// <summary>
		/// Hides the fifth layer and focuses menuBts[4] of the header's global menu. It then shows
		/// globalMenuBackLayer, which waits for that menu choice.
		/// </summary>
		public void OnGlobalMenuActionBtn(bool active){
			fifthLayer.SetActive(false);
			GameObject contentsManager = checkTutorial.gameObject.GetComponent<ForgeTutorialManager> ().forgeStatus.gameObject;
			GameObject globalMenu = contentsManager.GetComponent<HeaderContentsManager> ().globalMenu.gameObject;
			GameObject menuMissionQuest = globalMenu.GetComponent<GlobalMenuContentScript>().menuBts[4].gameObject;
			TutorialManager.ChangeOrder (globalMenuActionBtn, 5);
			TutorialManager.FocusObject (menuMissionQuest, 11);
			globalMenuBackLayer.SetActive(true);
		}

		void Update(){
			if(!forgeTutorialEnd){
				// Example: if createSwordContent was active last frame and is inactive now, the
				// navi reopens. The same happens when isAdvPlay goes from true to false.
				if((beforeCreateSwordContentActive && !createSwordContent.activeInHierarchy)
					|| (beforeIsAdvPlay && !forgeStatus.isAdvPlay)){
					forge_1.setActive (true);
					// Whenever no adventure is playing at that moment, setActiveFifthLayer is
					// stored in funcName for Forge_1's next SetNext.
					if(!forgeStatus.isAdvPlay){
						forge_1.funcName = "setActiveFifthLayer";
					}
				}
				// These are refreshed every frame after the check, so each transition fires only
				// once.
				beforeCreateSwordContentActive = createSwordContent.activeInHierarchy;
				beforeIsAdvPlay = forgeStatus.isAdvPlay;
			}
		}

	}
}
