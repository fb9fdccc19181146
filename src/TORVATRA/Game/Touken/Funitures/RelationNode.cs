/*
 * Coordinates the furniture screen's two tabs, setting (0) and shop (1), all indexed by
 * viewingTab. Each tab has its own ListScroll, arrow pair, page-number display and content panel.
 * Tab switches and page changes reset or update the current page (mSelectPage and the scroll's
 * NodeCount), store the first entry of that page in FurnitureContentsManager.pushButtonNo, and ask
 * FurnitureName or FurnitureShopName to redraw their slots. PopUp calls ResetNombreAndArrow after
 * a confirmed action to rebuild the shop tab from page 0.
 */
using UnityEngine;
using UnityEngine.UI;
using Toggle = UnityEngine.UI.Toggle;
using Image = UnityEngine.UI.Image;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Funitures
{
	public class RelationNode : TORVATRAMonoBehaviour
	{
		public const int SET_TAB_ = 0;
		public const int SHOP_TAB_ = 1;
		public GameObject[] arrow;
		public GameObject[] nombre;
		public Sprite[] nombreSprite;
		public ListScroll[] scrollObj;
		public GameObject[] tabContent;
		public ButtonEvent[] tabButton;
		public int viewingTab;
        private SwordInfoSprite mSwordInfo;
        public Text[] mPageNo;
        public Image[] mPageNoBack;
        public Text[] mShopPageNo;
        public Image[] mShopPageNoBack;
        public int mSelectPage;
        private AudioClip tapSE;
        private AudioClip pagerSE;
        /// <summary>
        /// Disables the setting-tab button up front, the same state SettingTab leaves it in.
        /// </summary>
        private void Awake()
		{
            mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;
            tabButton[0].interactable = false;
		}
		public void SettingTab()
		{
			
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.GetComponent<FurnitureContentsManager>().clipTapSE);
			this.GetComponent<FurnitureContentsManager>().pushButtonNo = 0;
			// Resets the page of the tab being left, because viewingTab still holds the old tab at
			// this point.
			scrollObj[viewingTab].NodeCount = 0;
            mSelectPage = 0;
			viewingTab = 0;
            // NodeMaxCount is the last page index, so +1 gives the page total: 12 entries give 2 +
            // 1 = 3 pages.
            SwordScrollList.SetDispPageNo(scrollObj[0].NodeCount, scrollObj[0].NodeMaxCount + 1, 3, mPageNo, mPageNoBack, mSwordInfo);
            this.GetComponent<FurnitureName>().InitName();
			this.GetComponent<FurnitureName>().SetName();
			this.GetComponent<FurnitureContentsManager>().ChangeThumbnailAndTitle();
			this.Init();
			this.DrawArrow();
			// The shown tab's button is disabled so it cannot be tapped again.
			tabButton[0].interactable = false;
			tabButton[1].interactable = true;
			tabContent[0].SetActive(true);
			tabContent[1].SetActive(false);
			this.CanMoveScroll();
		}
		
		public void ShoppingTab()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.GetComponent<FurnitureContentsManager>().clipTapSE);
			this.GetComponent<FurnitureContentsManager>().pushButtonNo = 0;
			scrollObj[viewingTab].NodeCount = 0;
            mSelectPage = 0;
			viewingTab = 1;
            SwordScrollList.SetDispPageNo(scrollObj[1].NodeCount, scrollObj[1].NodeMaxCount + 1, 3, mShopPageNo, mShopPageNoBack, mSwordInfo);
            this.GetComponent<FurnitureShopName>().InitName();
			this.GetComponent<FurnitureShopName>().SetName();
			this.GetComponent<FurnitureContentsManager>().ChangeThumbnailAndTitle();
			this.Init();
			this.DrawArrow();
			tabButton[0].interactable = true;
			tabButton[1].interactable = false;
			tabContent[0].SetActive(false);
			tabContent[1].SetActive(true);
			this.CanMoveScroll();
		}

		public void Init()
		{
			this.InitNode();
		}

		public void AddFuncUpdatePageNo()
		{	
            // Clears the first toggled-on slot in the ObjRetain at child 1 of the current tab's
            // scroll.
            for (int i = 0; i < scrollObj[viewingTab].transform.GetChild(1).GetComponent<ObjRetain>().mButton.Length; i++)
            {
                if (scrollObj[viewingTab].transform.GetChild(1).GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().isOn)
                {
                    scrollObj[viewingTab].transform.GetChild(1).GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().isOn = false;
                    break;
                }
            }
            // If the scroll is still on the same page, nothing else changes and no pager sound
            // plays.
            if (mSelectPage == scrollObj[viewingTab].NodeCount)
			{
				return;
			}
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GetComponent<FurnitureContentsManager>().clipPagerSE);

            mSelectPage = scrollObj[viewingTab].NodeCount;
			this.DrawArrow();
			// Selects the first entry of the new page, so page 2 gives index 10.
			this.GetComponent<FurnitureContentsManager>().pushButtonNo = mSelectPage * 5;
			this.GetComponent<FurnitureContentsManager>().ChangeThumbnailAndTitle();
			switch (viewingTab)
			{
			case 0:
				this.GetComponent<FurnitureName>().SetName();
                SwordScrollList.SetDispPageNo(scrollObj[viewingTab].NodeCount, scrollObj[viewingTab].NodeMaxCount + 1, 3, mPageNo, mPageNoBack, mSwordInfo);
				break;
			case 1:
				this.GetComponent<FurnitureShopName>().SetName();
                SwordScrollList.SetDispPageNo(scrollObj[viewingTab].NodeCount, scrollObj[viewingTab].NodeMaxCount + 1, 3, mShopPageNo, mShopPageNoBack, mSwordInfo);
                break;
			}
		}

		/// <summary>
		/// Shows child 0 whenever a later page exists and child 1 whenever an earlier page exists,
		/// judged from mSelectPage and the last page index. A single page hides both.
		/// </summary>
		public void DrawArrow()
		{
			if (mSelectPage == 0 && scrollObj[viewingTab].NodeMaxCount == 0)
			{
				arrow[viewingTab].transform.GetChild(0).gameObject.SetActive(false);
				arrow[viewingTab].transform.GetChild(1).gameObject.SetActive(false);
			}
			else if (mSelectPage == 0)
			{
				arrow[viewingTab].transform.GetChild(0).gameObject.SetActive(true);
				arrow[viewingTab].transform.GetChild(1).gameObject.SetActive(false);
			}
			else if (mSelectPage == scrollObj[viewingTab].NodeMaxCount)
			{
				arrow[viewingTab].transform.GetChild(0).gameObject.SetActive(false);
				arrow[viewingTab].transform.GetChild(1).gameObject.SetActive(true);
			}
			else
			{
				arrow[viewingTab].transform.GetChild(0).gameObject.SetActive(true);
				arrow[viewingTab].transform.GetChild(1).gameObject.SetActive(true);
			}
		}
		
		/// <summary>
		/// Redraws both tabs' slots, then puts each tab's arrow pair in its first-page state,
		/// hiding the whole arrow object when that tab has only one page.
		/// </summary>
		private void InitNode()
		{
			this.GetComponent<FurnitureName>().SetName();
			this.GetComponent<FurnitureShopName>().SetName();
			SwordScrollList.SetDispPageNo(scrollObj[viewingTab].NodeCount, scrollObj[viewingTab].NodeMaxCount + 1, 3, mPageNo, mPageNoBack, mSwordInfo);
            for (int i = 0; i < 2; i++)
			{
				if (scrollObj[i].NodeMaxCount == 0)
				{
					arrow[i].gameObject.SetActive(false);
				}
				else
				{
					arrow[i].gameObject.SetActive(true);
					arrow[i].transform.GetChild(0).gameObject.SetActive(true);
					arrow[i].transform.GetChild(1).gameObject.SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// FixationScroll and CanMoveScroll lock and unlock dragging on the current tab's scroll
		/// only.
		/// </summary>
		public void FixationScroll()
		{
			scrollObj[viewingTab].GetComponent<ListScroll>().CanMoveFlag = false;
		}
		
		public void CanMoveScroll()
		{
			scrollObj[viewingTab].GetComponent<ListScroll>().CanMoveFlag = true;
		}
		
		/// <summary>
		/// Always works on the shop tab; InitName recomputes the last page index from the current
		/// list length before the redraw.
		/// </summary>
		public void ResetNombreAndArrow()
		{
			this.GetComponent<FurnitureContentsManager>().pushButtonNo = 0;
			this.scrollObj[1].NodeCount = 0;
            mSelectPage = 0;
            this.GetComponent<FurnitureShopName>().InitName();
			this.GetComponent<FurnitureShopName>().SetName();
			this.Init();
            SwordScrollList.SetDispPageNo(scrollObj[1].NodeCount, scrollObj[1].NodeMaxCount + 1, 3, mShopPageNo, mShopPageNoBack, mSwordInfo);
            DrawArrow();
		}
	}
}
