/*
 * Builds the record screen's header, header button and global menu from prefabs when the component
 * is enabled. It then wires the header toggle and the menu's close toggle to show and hide the
 * menu. ShowPlayerData later fills the header with PlayerData values and an experience bar.
 * OnEnable must run before ShowPlayerData, because OnEnable sets mConf, mHeader and ExpMeter. All
 * three created objects are added to UIViewManager.ViewChangeDestroyList.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Util;
using UnityEngine.UI;
using TORVATRA.Game.Touken.API;

namespace TORVATRA.Game.Touken.Record{
	public class RecordCreatePrefabs : TORVATRAMonoBehaviour {
		[SerializeField]
		private GameObject mScreenCanvas;
		[SerializeField]
		private GameObject mHeaderPrefab;
		[SerializeField]
		private GameObject mHeaderButtonPrefab;

		[SerializeField]
		private GameObject mGlobalMenuContents;

		/// <summary>
		/// OnEnable overwrites this with the close button of the instantiated menu, so the
		/// serialized value is replaced on every enable.
		/// </summary>
		[SerializeField]
		private GameObject mCloseButton;

		public GameObject mHeaderPos;
		public GameObject mHeaderButtonPos;
		public GameObject mGlobalMenuPos;

		[SerializeField]
		private PlayerData mConf;

		private GameObject mHeader;
		private GameObject mHeaderButton;
		private GameObject mMenuContent;

		public Image ExpMeter;

		public RecordData recordData;

		private void OnEnable(){
			mConf = ConfManager.Instance.PlayerData;

			mHeader = InstantiatePrefabToCanvas(mHeaderPos,mHeaderPrefab);
			mHeaderButton = InstantiatePrefabToCanvas(mHeaderButtonPos,mHeaderButtonPrefab);
			// Moving the header to the first sibling puts it behind later siblings, which UGUI
			// draws over it.
			mHeader.transform.SetAsFirstSibling();

			mMenuContent = InstantiatePrefabToCanvas(mGlobalMenuPos,mGlobalMenuContents);
			mCloseButton = mMenuContent.GetComponent<GlobalMenuContentScript>().CloseButton;
			// The menu starts hidden while its container is shown, so the toggles only have to
			// switch the menu object itself.
			mMenuContent.SetActive(false);
			mGlobalMenuPos.SetActive(true);

			mHeaderButton.GetComponent<HeaderButton>().ToggleButton.GetComponent<Toggle>().onValueChanged.AddListener(ShowMenu);
			mCloseButton.GetComponent<Toggle>().onValueChanged.AddListener(CloseMenu);
			UIViewManager.ViewChangeDestroyList.Add(mHeader);
			UIViewManager.ViewChangeDestroyList.Add(mHeaderButton);
			UIViewManager.ViewChangeDestroyList.Add(mMenuContent);
			// ExpMeter is replaced by the header's own image, so any value set in the inspector is
			// discarded.
			ExpMeter = mHeader.GetComponent<HeaderScript>().EXPObj;
        }

		/// <summary>
        /// キャンパスにプレハブをインスタンス化する関数
        /// </summary>
        /// <param name="Destination">格納する親のオブジェクト</param>
        /// <param name="Prefab">格納する子供のオブジェクト</param>
		private GameObject InstantiatePrefabToCanvas(GameObject Destination, GameObject Prefab){
			// Scale and anchored position are read before reparenting and written back afterwards,
			// so the copy keeps the prefab's own layout values under its new parent.
			var InstantiatePrefab = Instantiate(Prefab, Prefab.transform.position, Prefab.transform.rotation) as GameObject;
			var Scale = InstantiatePrefab.transform.localScale;
			var pos = InstantiatePrefab.GetComponent<RectTransform>().anchoredPosition;
			InstantiatePrefab.transform.SetParent(Destination.transform,false);
			InstantiatePrefab.transform.localScale = Scale;
			InstantiatePrefab.GetComponent<RectTransform>().anchoredPosition = pos;
			return InstantiatePrefab;
		}
		
		
		/// <summary>
		/// Any change of the toggle, on or off, shows the menu, because the bool is ignored;
		/// CloseMenu works the same way for hiding.
		/// </summary>
		private void ShowMenu(bool value){
			mMenuContent.SetActive(true);
		}
		
		
		private void CloseMenu(bool value){
			mMenuContent.SetActive(false);
		}

		/// <summary>
		/// Returns the fraction of the current level completed, for an Image fill. With a baseline
		/// of 100 from getExp, next_exp 250 and exp 160, it returns 60 / 150 = 0.4. A zero
		/// numerator returns 0 early.
		/// </summary>
		public float Exp(){
			float exp = getExp (recordData.Record.level);

			float bottom = recordData.Record.next_exp - exp;
			float top = recordData.Record.exp - exp;
			if (top == 0) {
				return 0;
			}
			return top / bottom;
		}

		//レベルから、次のレベルに必要な経験値を取ってくる（required）
		public int getExp(int player_level)
		{
			// Reads the level's Exp from the level master; Exp subtracts it from both exp and
			// next_exp as the start of the current level.
			Master.LevelMaster data = Master.LevelMasterTable.getData (player_level);
			return data.Exp;
		}

		public void ShowPlayerData(){
			mHeader.GetComponent<HeaderScript>().CharcoalObj.GetComponent<Text>().text = mConf.charcoal.ToString();
			mHeader.GetComponent<HeaderScript>().SteelObj.GetComponent<Text>().text = mConf.steel.ToString();
			mHeader.GetComponent<HeaderScript>().CoolantObj.GetComponent<Text>().text = mConf.coolant.ToString();
			mHeader.GetComponent<HeaderScript>().FileObj.GetComponent<Text>().text = mConf.file.ToString();
			mHeader.GetComponent<HeaderScript>().NameObj.GetComponent<Text>().text = mConf.name;
			mHeader.GetComponent<HeaderScript>().LevelObj.GetComponent<Text>().text = mConf.level.ToString();
			// The bar reads recordData rather than mConf, so it reflects the profile last stored
			// there.
			ExpMeter.fillAmount = Exp();
		}
	}
}
