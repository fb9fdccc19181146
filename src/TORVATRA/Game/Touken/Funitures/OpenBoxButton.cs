/*
 * Opens the same confirmation popup as the purchase button, but routes it to the OpenBox path. It
 * plays the tap sound, freezes the list scroll, flags the popup open on the manager and sends the
 * Android back key to PopUp.NoButton.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Funitures
{
	public class OpenBoxButton : TORVATRAMonoBehaviour
	{
		public GameObject popUp;
		public GameObject scrollContent;
		public GameObject manager;
		public GameObject viewText;
		public void ButtonPush()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.manager.GetComponent<FurnitureContentsManager>().clipTapSE);
			scrollContent.GetComponent<ListScroll>().enabled = false;
			popUp.SetActive(true);
			manager.GetComponent<FurnitureContentsManager>().popUp = true;
			viewText.SetActive(true);
			// Value 0 makes PopUp.YesButton call OpenBox instead of buying.
			manager.GetComponent<FurnitureContentsManager>().buttonForPurchase = 0;
			AndroidBackKeyControl backKey = SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl;
            backKey.SetBackKeyCallBack(new AndroidBackKeyControl.BackKeyActionCallBack((this.manager.GetComponent<PopUp>().NoButton)));
		}
	}
}
