/*
 * Opens the furniture confirmation popup for a purchase: it plays the tap sound, freezes the list
 * scroll, marks the popup as open on the manager, shows the selected shop entry's name, and points
 * the Android back key at PopUp.NoButton.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Funitures
{
	public class FurniturePurchaseButton : TORVATRAMonoBehaviour
	{
		public GameObject manager;
		public GameObject popUp;
		public GameObject scrollContent;
		public GameObject viewText;
		public void ButtonPush()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(manager.GetComponent<FurnitureContentsManager>().clipTapSE);
			scrollContent.GetComponent<ListScroll>().enabled = false;
			popUp.SetActive(true);
			manager.GetComponent<FurnitureContentsManager>().popUp = true;
			viewText.SetActive(true);
			viewText.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = manager.GetComponent<FurnitureContentsManager>().getPushFurnitureShopListName();
			// Value 1 makes PopUp.YesButton take the purchase path.
			manager.GetComponent<FurnitureContentsManager>().buttonForPurchase = 1;
			AndroidBackKeyControl backKey = SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl;
            backKey.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack((this.manager.GetComponent<PopUp>().NoButton)));
		}
	}
}
