/*
 * Handles the answers to the furniture confirmation popup. FurniturePurchaseButton and
 * OpenBoxButton open the popup and set FurnitureContentsManager.buttonForPurchase. YesButton
 * dispatches on that value to a purchase or to OpenBox, closes the popup and returns the shop tab
 * to its first page. NoButton only closes the popup and clears the back-key callback those buttons
 * registered.
 */
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Funitures
{
	public class PopUp : TORVATRAMonoBehaviour
	{
		
		public GameObject scrollContent;
		public GameObject[] popUpMessage;
		public GameObject popUp;
		public List<Dictionary<string, int>> furnitureShopList;
		public List<Dictionary<string, int>> furnitureList;
		public List<Dictionary<string, string>> furnitureListStr;
		public List<Dictionary<string, string>> furnitureShopListStr;
		private int whichButton;
		public GameObject kobanObj;
		/// <summary>
		/// Static, so every instance shares it; Start clears it and OpenBox sets it.
		/// </summary>
		public static bool possessions;
		
		private void Start()
		{
			possessions = false;
			furnitureShopList = this.GetComponent<FurnitureContentsManager>().getFurnitureShopList();
			furnitureShopListStr = this.GetComponent<FurnitureContentsManager>().getFurnitureShopListStr();
			furnitureList = this.GetComponent<FurnitureContentsManager>().getFurnitureList();
			furnitureListStr = this.GetComponent<FurnitureContentsManager>().getFurnitureListStr();
		}
		
		public void YesButton()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.GetComponent<FurnitureContentsManager>().clipTapSE);
			// Values other than 0 and 1 skip straight to closing the popup.
			switch (GetComponent<FurnitureContentsManager>().buttonForPurchase)
			{
			case 0:
				OpenBox();
				break;
			case 1:
				ButtonPush();
				break;
			}
			popUp.gameObject.SetActive(false);
			GetComponent<FurnitureContentsManager>().popUp = false;
			scrollContent.GetComponent<ListScroll>().enabled = true;
			ResetMessage();
			// A purchase may have shortened the list, so the shop pages, page numbers and arrows
			// are rebuilt from page 0.
			GetComponent<RelationNode>().ResetNombreAndArrow();
		}
		
		private void OpenBox()
		{
			possessions = true;
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("Shop", false);
		}
		
		public void NoButton()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.GetComponent<FurnitureContentsManager>().clipTapSE);
			popUp.gameObject.SetActive(false);
			GetComponent<FurnitureContentsManager>().popUp = false;
			scrollContent.GetComponent<ListScroll>().enabled = true;
			// Scrolling is re-enabled only when the shop list holds more than one page of five.
			if (this.GetComponent<FurnitureContentsManager>().getFurnitureShopListLength() > 5)
			{
				scrollContent.GetComponent<ListScroll>().CanMoveFlag = true;
			}
			ResetMessage();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}
		
		private void ResetMessage()
		{
			for (int i = 0; i < popUpMessage.Length; i++)
			{
				popUpMessage[i].SetActive(false);
			}
		}
		
		public void ButtonPush()
		{
			// pushButtonNo is an index into the whole shop list; RelationNode sets it to page*5
			// whenever the page changes.
			int button = GetComponent<FurnitureContentsManager>().pushButtonNo;
			int furniture_shop_id = furnitureShopList[button]["furniture_shop_id"];
			Dictionary<string, string> furnitureShopIDDic = new Dictionary<string, string>();
			furnitureShopIDDic.Add("furniture_shop_id", furniture_shop_id.ToString());
			this.GetComponent<FurnitureContentsManager>().InitListData("/furniture/buy", furnitureShopIDDic, false);
			furnitureShopIDDic.Clear();
			// The bought entry is removed at the same index after InitListData has been called.
			this.GetComponent<FurnitureContentsManager>().RemoveFurnitureShopList(button);
			if (this.GetComponent<FurnitureContentsManager>().getFurnitureShopListLength() > 5)
			{
				scrollContent.GetComponent<ListScroll>().CanMoveFlag = true;
			}
		}

		public void setWhichButton(int buttonNo)
		{
			whichButton = buttonNo;
		}
	}
}
