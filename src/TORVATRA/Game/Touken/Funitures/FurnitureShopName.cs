/*
 * Fills a three-page view of the furniture shop list from the lists held by
 * FurnitureContentsManager: previous, current and next page, five entries each. InitName computes
 * the shop scroll's last page index, captures the lists and calls SetName. SetName reads the
 * current page from RelationNode's shop scroll and writes names, prices and enabled states into
 * each page's ObjRetain slots. Because SetName uses the lists that InitName captured, InitName has
 * to run first.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Funitures
{
	public class FurnitureShopName : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// Slots per page, so page p covers list indices p*5 through p*5+4.
		/// </summary>
		public const int PAGE_MEMBER_MAX_ = 5;
		public GameObject LeftNode;
		public GameObject MainNode;
		public GameObject RightNode;
		public GameObject scrollContent;
		private System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, int>> shopList;
		private System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> shopListStr;
		private int furnitureShopListLength;
		public void InitName()
		{
			// NodeMaxCount holds the zero-based index of the last page, not a page count: 12
			// entries give 12/5 = 2, meaning pages 0, 1 and 2.
			scrollContent.GetComponent<ListScroll>().NodeMaxCount = this.GetComponent<FurnitureContentsManager>().getFurnitureShopListLength() / PAGE_MEMBER_MAX_;
			// Without this an exact multiple of five would count an empty trailing page: 10
			// entries give 2, decremented to 1, so pages 0 and 1. With fewer than five entries the
			// quotient is 0 and stays 0.
			if (scrollContent.GetComponent<ListScroll>().NodeMaxCount != 0 && GetComponent<FurnitureContentsManager>().getFurnitureShopListLength() % PAGE_MEMBER_MAX_ == 0)
			{
				scrollContent.GetComponent<ListScroll>().NodeMaxCount--;
			}
			shopList = this.GetComponent<FurnitureContentsManager>().getFurnitureShopList();
			shopListStr = this.GetComponent<FurnitureContentsManager>().getFurnitureShopListStr();
			furnitureShopListLength = this.GetComponent<FurnitureContentsManager>().getFurnitureShopListLength();
			SetName();
		}

		public void SetName()
		{
			// NodeCount is the page currently shown on the shop scroll.
			int nodeCount = GetComponent<RelationNode>().scrollObj[1].NodeCount;
			int nodeMaxCount = GetComponent<RelationNode>().scrollObj[1].NodeMaxCount;
			furnitureShopListLength = this.GetComponent<FurnitureContentsManager>().getFurnitureShopListLength();
			GetComponent<FurnitureContentsManager>().CheckPossibleBuy();
			// The previous-page panel is shown only past page 0, and the next-page panel only
			// before the last page.
			if (nodeCount > 0)
			{
				LeftNode.GetComponent<ObjRetain>().mPanel.SetActive(true);
			}
			else
			{
				LeftNode.GetComponent<ObjRetain>().mPanel.SetActive(false);
			}
			MainNode.GetComponent<ObjRetain>().mPanel.SetActive(true);
			if (nodeCount < nodeMaxCount)
			{
				RightNode.GetComponent<ObjRetain>().mPanel.SetActive(true);
			}
			else
			{
				RightNode.GetComponent<ObjRetain>().mPanel.SetActive(false);
			}
			if (furnitureShopListLength > 0)
			{
				for (int i = 0; i < PAGE_MEMBER_MAX_; ++i)
				{
					// Every current-page toggle is cleared on each refresh so no selection carries
					// over between pages.
					MainNode.GetComponent<ObjRetain>().mButton[i].GetComponent<UnityEngine.UI.Toggle>().isOn = false;
					// Left slots show page nodeCount-1, so with nodeCount 1 slot i shows entry i.
					// Slots past the end of the list are left as they were.
					if (i + (nodeCount - 1) * PAGE_MEMBER_MAX_ < furnitureShopListLength && nodeCount > 0)
					{
						LeftNode.GetComponent<ObjRetain>().mGardenName[i].text = shopListStr[i + (nodeCount - 1) * PAGE_MEMBER_MAX_]["Furniture_shop_name"];
						LeftNode.GetComponent<ObjRetain>().mDisabled[i].SetActive(false);
					}
					if (i + nodeCount * PAGE_MEMBER_MAX_ < furnitureShopListLength)
					{
						// While the confirmation popup is open, the slot's ButtonEvent is made
						// non-interactive.
						if (GetComponent<FurnitureContentsManager>().popUp)
						{
							MainNode.GetComponent<ObjRetain>().mButton[i].GetComponent<TORVATRA.Game.Touken.Common.ButtonEvent>().interactable = false;
							MainNode.GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().interactable = false;
						}
						else
						{
							MainNode.GetComponent<ObjRetain>().mButton[i].GetComponent<TORVATRA.Game.Touken.Common.ButtonEvent>().interactable = true;
							MainNode.GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().interactable = true;
						}
						MainNode.GetComponent<ObjRetain>().mGardenName[i].text = shopListStr[i + nodeCount * PAGE_MEMBER_MAX_]["Furniture_shop_name"];
						MainNode.GetComponent<ObjRetain>().mPrice[i].text = "小判:" + shopList[i + nodeCount * PAGE_MEMBER_MAX_]["price"];
						MainNode.GetComponent<ObjRetain>().mDisabled[i].SetActive(false);
						MainNode.GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().interactable = true;
					}
					else
					{
						MainNode.GetComponent<ObjRetain>().mButton[i].GetComponent<TORVATRA.Game.Touken.Common.ButtonEvent>().interactable = false;
						MainNode.GetComponent<ObjRetain>().mGardenName[i].text = null;
						MainNode.GetComponent<ObjRetain>().mPrice[i].text = null;
						MainNode.GetComponent<ObjRetain>().mDisabled[i].SetActive(true);
						MainNode.GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().interactable = false;
					}

					// Right slots preview page nodeCount+1: with 12 entries on page 1, slots 0 and
					// 1 show entries 10 and 11 and slots 2 to 4 are blanked.
					if (i + (nodeCount + 1) * PAGE_MEMBER_MAX_ < furnitureShopListLength)
					{
						if (nodeCount < nodeMaxCount)
						{
							RightNode.GetComponent<ObjRetain>().mGardenName[i].text = shopListStr[i + (nodeCount + 1) * PAGE_MEMBER_MAX_]["Furniture_shop_name"];
							RightNode.GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().interactable = true;
						}
					}
					else
					{
						RightNode.GetComponent<ObjRetain>().mButton[i].GetComponent<TORVATRA.Game.Touken.Common.ButtonEvent>().interactable = false;
						RightNode.GetComponent<ObjRetain>().mGardenName[i].text = null;
						RightNode.GetComponent<ObjRetain>().mDisabled[i].SetActive(true);
						RightNode.GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().interactable = false;
					}
				}
			}
			else
			{
				// An empty list blanks and disables all five current-page slots; on the other
				// pages only the panels set above change.
				for (int i = 0; i < PAGE_MEMBER_MAX_; ++i)
				{
					MainNode.GetComponent<ObjRetain>().mButton[i].GetComponent<TORVATRA.Game.Touken.Common.ButtonEvent>().interactable = false;
					MainNode.GetComponent<ObjRetain>().mGardenName[i].text = null;
					MainNode.GetComponent<ObjRetain>().mPrice[i].text = null;
					MainNode.GetComponent<ObjRetain>().mDisabled[i].SetActive(true);
					MainNode.GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().interactable = false;
				}
			}
		}
	}
}
