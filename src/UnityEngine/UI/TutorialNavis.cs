/*
 * Defines an invisible Graphic type and the navi controller for the production tutorial. On Start,
 * TutorialNavis adds listeners to the create-start button and confirm toggle found through
 * ProduceTutorialManager, and to the header menu toggle. It then shows the first or second navi
 * depending on the TutorialManager flags. The listeners and Inspector-bound methods show and hide
 * navis, back layers and the menu curtain, and lift the menu toggle and then the menu's third
 * button above the overlay with their own sorting Canvas. OnDestroy removes the listeners it
 * added.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	/// <summary>
	/// Clears the generated mesh so nothing is drawn; as a Graphic it can still act as a raycast
	/// target.
	/// </summary>
	public class GraphicCast : Graphic
	{
		protected override void OnPopulateMesh(Mesh m)
		{
			base.OnPopulateMesh(m);
			m.Clear();	
		}
	}
}

namespace TORVATRA.Game.Touken.Tutorial
{
	using Common;

	public class TutorialNavis : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// 表示するナビの配列
		/// </summary>
		public GameObject[] tutorialNavi;

		/// <summary>
		/// 作成開始ボタンの背面レイヤー
		/// </summary>
		public GameObject startBackLayerContent;

		/// <summary>
		/// 管理所メニューの暗幕
		/// </summary>
		public GameObject menuSelectBackLayer;

		/// <summary>
		/// 管理所ページの編成ボタンのゲームオブジェクト
		/// </summary>
		public GameObject globalMenuFormationPos;


		private GameObject globalMenuActionBtn;		// トグルを位置制御するために

		/// <summary>
		/// Index of the navi that NextTutorialNavi treats as current; it starts at 0.
		/// </summary>
		private int nowNaviNo;

		private Button createStartButton;
		private Toggle confirmCreatedToggle;
		private Toggle globalMenuActionToggle;
		/// <summary>
		/// Kept in a field so OnDestroy can pass the same delegate to RemoveListener; a newly
		/// created lambda would not match.
		/// </summary>
		private UnityAction createStartAction;

		void Start()
		{
			GameObject createBtn = SingletonMonoBehaviour<TutorialManager>.Instance.GetComponent<ProduceTutorialManager>().createStartBtn;
			GameObject confirmTgl = SingletonMonoBehaviour<TutorialManager>.Instance.GetComponent<ProduceTutorialManager>().confirmCreatedTgl;

			// 作成開始ボタンと確認画面チェック用のトグルボタンにイベントリスナーを追加
			createStartAction = () => OnCreateStartBtn(true);
			createStartButton = createBtn.GetComponent<Button>();
			createStartButton.onClick.AddListener(createStartAction);
			confirmCreatedToggle = confirmTgl.GetComponent<Toggle>();
			confirmCreatedToggle.onValueChanged.AddListener(OnConfirmCreatedTgl);

			// ヘッダーのメニュートグルを取得
			GameObject managerObject = SingletonMonoBehaviour<TutorialManager>.Instance.managerObject;
			HeaderButton hb = managerObject.GetComponent<HeaderContentsManager>().headerButton;
			globalMenuActionBtn = hb.GetComponent<HeaderButton>().ToggleButton;

			globalMenuActionToggle = globalMenuActionBtn.GetComponent<Toggle>();
			globalMenuActionToggle.onValueChanged.AddListener(OnGlobalMenuActionBtn);

			// isTutorial2 is checked first because TutorialManager also sets isTutorial when the
			// second stage starts.
			if (SingletonMonoBehaviour<TutorialManager> .Instance.isTutorial2)
			{
				tutorialNavi[1].SetActive(true);
			}
			else if (SingletonMonoBehaviour<TutorialManager>.Instance.isTutorial)
			{
				tutorialNavi[0].SetActive(true);
			}
		}

		/// <summary>
		/// ナビゲーションを次に送る
		/// </summary>		
		public void NextTutorialNavi()
		{
			// Once the index passes the last entry, no navi is shown, and a further call indexes
			// out of range here.
			tutorialNavi[nowNaviNo].SetActive(false);
			nowNaviNo++;
			if (nowNaviNo < tutorialNavi.Length)
				tutorialNavi[nowNaviNo].SetActive(true);
		}

		/// <summary>
		/// 作成開始ボタンをフォーカス
		/// </summary>
		public void FocusCreateStartBtn()
		{
			tutorialNavi[0].SetActive(false);
			startBackLayerContent.SetActive(true);
		}

		/// <summary>
		/// 作成開始ボタン押下時の処理
		/// </summary>
		/// <param name="active"></param>
		public void OnCreateStartBtn(bool active)
		{
			// The active argument is unused, since the stored lambda always passes true. The menu
			// toggle stays disabled until FocusGlobalMenuActionBtn makes it interactable again.
			startBackLayerContent.SetActive(false);
			globalMenuActionBtn.GetComponent<Toggle>().interactable = false;
		}

		/// <summary>
		/// 確認画面のトグルが切り替わった際にナビ表示
		/// </summary>
		/// <param name="active"></param>
		public void OnConfirmCreatedTgl(bool active)
		{
			// Runs on any value change of the confirm toggle, whether it turns on or off.
			tutorialNavi[1].SetActive(true);
		}

		/// <summary>
		/// 管理所のFocus
		/// </summary>
		public void FocusGlobalMenuActionBtn()
		{
			tutorialNavi[1].SetActive(false);

			// オブジェクトの優先度を上げる				
			TutorialManager.FocusObject(globalMenuActionBtn, 11);

			// Makes the toggle interactable again after OnCreateStartBtn disabled it.
			globalMenuActionBtn.GetComponent<Toggle>().interactable = true;

			// 管理所の暗幕表示
			menuSelectBackLayer.SetActive(true);
		}

		/// <summary>
		/// 管理所メニューの3番目である編成をフォーカス
		/// </summary>
		/// <param name="active"></param>
		public void OnGlobalMenuActionBtn(bool active)
		{
			// 管理所の暗幕を消す
			menuSelectBackLayer.SetActive(false);

			// Runs on any change of the menu toggle. ChangeOrder then drops the toggle to order 5,
			// which relies on the Canvas added in FocusGlobalMenuActionBtn, and menuBts[2] is
			// raised to 11 above it.
			GameObject managerObject = SingletonMonoBehaviour<TutorialManager>.Instance.managerObject;
			GameObject globalMenu = managerObject.GetComponent<HeaderContentsManager>().globalMenu.gameObject;

			// オブジェクトの優先度を上げる
			GameObject fotmationButton = globalMenu.GetComponent<GlobalMenuContentScript>().menuBts[2].gameObject;

			// メニューボタンは一番最初は優先度を5
			TutorialManager.ChangeOrder(globalMenuActionBtn, 5);
			TutorialManager.FocusObject(fotmationButton, 11);

			globalMenuFormationPos.SetActive(true);
		}


		void OnDestroy()
		{
			// The null checks cover the case where Start did not reach these assignments.
			if (createStartButton != null)
				createStartButton.onClick.RemoveListener(createStartAction);
			if (confirmCreatedToggle != null)
				confirmCreatedToggle.onValueChanged.RemoveListener(OnConfirmCreatedTgl);
			if (globalMenuActionToggle != null)
				globalMenuActionToggle.onValueChanged.RemoveListener(OnGlobalMenuActionBtn);
		}

		public void PushGlobalMenuButton()
		{
		}

		public void GoToFormation()
		{
		}

	}
}
