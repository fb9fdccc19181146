/*
 * Pages a list of present records, four per page, over three scroll nodes and a row of page-number
 * labels. The three nodes hold the page before, the shown page and the page after. InitData and
 * ReloadPage load a list and reset to the first page. Paging calls move listScroll.NodeCount, then
 * SetPagePresentInfo refills the nodes and SetDispPageNo redraws the labels and arrows. selectPage
 * records the page last drawn, and GetPresent and GetPresentAll read that page. Slot text and
 * icons come from the PresentStatus component on this GameObject, and the tab set by ChangeTab
 * decides between expiry text and the received marker.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;
using UniRx;
using UniLinq;

namespace TORVATRA.Game.Touken.Home
{
	public class PresentScrollList : TORVATRAMonoBehaviour
	{
		public const int NODE_LEFT = 0;	//左下
		public const int NODE_MAIN = 1;	//メイン
		public const int NODE_RIGHT = 2;//右下
		public const int PAGE_MEMBER_MAX = 4;	//1ページの人数
		public const int PAGE_NUM_MAX = 5;	//5ページまで表示する
		public const int PAGE_NUM_CENTER = 3;	//3ページ目が中央に表示される
		private const int PAGE_NO_BG_NORMAL = 0;//非選択時 BG
		private const int PAGE_NO_BG_SELECT = 1;//選択時 BG
		//新規or履歴Tabの状態
		public const int PRESENT_LIST = 1;
		public const int PRESENT_HISTORY = 2;

		//Insp側で設定する内容
		public GameObject[] listParent;	 //メイン、左、右のParentElement
		public ListScroll listScroll;	   //リストスクロールスクリプト
		public Text[] pageNoText;		   //ページ番号テキスト(6つ)
		public Image[] pageNoBG;		   //ページ番号背景(6つ)
		public Sprite[] pageNoBGSprite;	   //ページ番号背景画像(2種 非選択、選択)

		private List<Dictionary<string, object>> presentList = new List<Dictionary<string, object>>();		//プレゼント内容
		/// <summary>
		/// Slot cache indexed [node, slot]. Entries are overwritten but never cleared, so a slot
		/// past the end of the list keeps the record it held before.
		/// </summary>
		private Dictionary<string, object>[,] presentListObj = new Dictionary<string, object>[3, 4];			//使用するプレゼントオブジェクト
		public bool IsLoading { get; set; }			//データロードしているかどうか
		private int selectPage = 0;					//選択時のページ
		/// <summary>
		/// Starts at 0, which matches neither tab constant, so until ChangeTab runs
		/// ShowPresentStatus leaves the expiry text and both markers untouched.
		/// </summary>
		private int currentTab = 0;

		public GameObject nextArrowContent;
		public GameObject prevArrowContent;

		//ショートカットを使用したメッセージから開いた場合受け取りタブに移動する
		public void ChangeTab(int mode)
		{
			currentTab = mode;
		}

		/// <summary>
		/// プレゼントリスト初期データ
		/// </summary>
		/// <param name="presentList">プレゼントリスト</param>
		public void InitData(List<Dictionary<string, object>> presentList)
		{
			IsLoading = true;
			int presentItemCount = 0;

			// Pre-fills slots from the passed list, node i slot j taking entry i*4+j. The running
			// count stops filling once it reaches the list size, so 6 entries fill only the first
			// 5 slots visited.
			for (int i = 0; i < listParent.Length; i++)
			{
				for (int j = 0; j < listParent[i].transform.childCount; j++)
				{
					presentItemCount++;
					//全キャラリストの数+1までにする
					if (presentItemCount >= presentList.Count) continue;

					presentListObj[i, j] = presentList[i * PAGE_MEMBER_MAX + j];
				}
			}
			listScroll.InitScroll();
			listScroll.NodeCount = 0;
			selectPage = listScroll.NodeCount;

			this.presentList = presentList;
			SetIdList();
		}

		//PresentリストのIDリスト格納
		public void SetIdList()
		{
			SetDispIdList();
			SetPagePresentInfo();
		}

		//ページ番号表示用リスト
		private void SetDispIdList()
		{
			if (presentList.Count == 0)
			{
				listScroll.NodeMaxCount = 0;
			}
			else
			{
				// Last 0-based page index: 4 entries give (4-1)/4 = 0, one page, and 5 entries
				// give 1. Callers pass NodeMaxCount + 1 as the page total.
				listScroll.NodeMaxCount = (presentList.Count - 1) / PAGE_MEMBER_MAX;
			}

			listScroll.NodeCount = 0;
			SetDispPageNo(listScroll.NodeCount, listScroll.NodeMaxCount + 1, PAGE_NUM_CENTER, pageNoText, pageNoBG);
		}

		/// <summary>
		/// ページ更新し、情報更新
		/// </summary>
		public void AddFuncUpdatePageNo()
		{
			if (selectPage == listScroll.NodeCount) return;

			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<HomeContentsManager>.Instance.pagerClickSe);
			selectPage = listScroll.NodeCount;

			SetPagePresentInfo();
			SetDispPageNo(listScroll.NodeCount, listScroll.NodeMaxCount + 1, PAGE_NUM_CENTER, pageNoText, pageNoBG);
		}

		public void SetPageNo(int pageNo)
		{
			listScroll.NodeCount = pageNo;
			// Clamps to the last page, so 7 with NodeMaxCount 2 becomes 2. selectPage and the
			// labels are not updated here.
			if (listScroll.NodeCount >= listScroll.NodeMaxCount)
				listScroll.NodeCount = listScroll.NodeMaxCount;
			SetPagePresentInfo();
		}

		public void SetPagePresentInfo()
		{
			//現在ページ前後が存在するかどうか
			int[] selectNo = new int[3];
			// With NodeCount 2, the left, main and right nodes get pages 1, 2 and 3.
			selectNo[0] = listScroll.NodeCount - 1;	// 表示ページ番号
			selectNo[1] = listScroll.NodeCount;		// 表示ページ番号
			selectNo[2] = listScroll.NodeCount + 1;	// 表示ページ番号

			// A page outside 0..NodeMaxCount gets no data. Instead the left node's children are
			// hidden when the page is below 0 and the right node's when it is past the end, and
			// the other side is shown.
			for (int listParentId = 0; listParentId < presentListObj.GetLength(0); listParentId++)
			{
				//現在ページ番号前後がListScrollに用意されてなかったら
				if (selectNo[listParentId] < 0 || selectNo[listParentId] > listScroll.NodeMaxCount)
				{
					// 左側のスクロールノードに配置されたNodePrefab を停止状態に
					for (int presentListId = 0; presentListId < listScroll.NodeList[0].transform.childCount; presentListId++)
						listScroll.NodeList[0].transform.GetChild(presentListId).gameObject.SetActive(selectNo[listParentId] >= 0);

					// 右側のスクロールノードに配置されたNodePrefab を停止状態に
					for (int presentListId = 0; presentListId < listScroll.NodeList[2].transform.childCount; presentListId++)
						listScroll.NodeList[2].transform.GetChild(presentListId).gameObject.SetActive(selectNo[listParentId] <= listScroll.NodeMaxCount);
				}
				else
				{
					//存在するページであることがわかったので、当該ページで表示する
					for (int presentListId = 0; presentListId < listScroll.NodeList[listParentId].transform.childCount; presentListId++)
						listScroll.NodeList[listParentId].transform.GetChild(presentListId).gameObject.SetActive(true);

					//ページ番号から4ずつ進めていく
					for (int j = 0; j < listScroll.NodeList[listParentId].transform.GetChild(0).childCount; j++)
					{
						GameObject BaseObj = listScroll.NodeList[listParentId].transform.GetChild(0).gameObject;
						// Slot j shows entry page*4 + j. With 6 entries, page 1 shows entries 4
						// and 5 and hides slots 2 and 3.
						if ((selectNo[listParentId] * PAGE_MEMBER_MAX + j) >= presentList.Count)
						{
							BaseObj.transform.GetChild(j).gameObject.SetActive(false);//非アクティブ
						}
						else
						{
							BaseObj.transform.GetChild(j).gameObject.SetActive(true);//アクティブ
							presentListObj[listParentId, j] = presentList[selectNo[listParentId] * PAGE_MEMBER_MAX + j];
						}
					}

					//プレゼント内容とステータス
					for (int k = 0; k < presentListObj.GetLength(1); k++)
					ShowPresentStatus(listParentId, k);
				}
			}
		}

		/// <summary>
		/// プレゼントステータスを表示
		/// </summary>
		/// <param name="nodeNo">メイン、左右のどれか</param>
		/// <param name="itemNo">自分がNodeの何番目にいるか</param>
		private void ShowPresentStatus(int nodeNo, int itemNo)
		{
			// Under the slot's first child, child indices 1 to 6 are the icon, name, message,
			// expiry text and the two tab markers.
			GameObject baseObj = listScroll.NodeList[nodeNo].transform.GetChild(0).transform.GetChild(itemNo).gameObject;
			for (int itemCnt = 0; itemCnt < baseObj.transform.childCount; itemCnt++)
				baseObj.transform.GetChild(itemCnt).gameObject.SetActive(true);

			// SetPresentStatus returns the same shared component and overwrites it on each call,
			// so its fields are copied out at once.
			PresentStatus status = gameObject.GetComponent<PresentStatus>().SetPresentStatus(presentListObj[nodeNo, itemNo]);

			//アイコン割り当て
			baseObj.transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().sprite = status.icon;
			//プレゼント名＋数
			baseObj.transform.GetChild(0).transform.GetChild(2).GetComponent<Text>().text = status.name;
			//メッセージ
			baseObj.transform.GetChild(0).transform.GetChild(3).GetComponent<Text>().text = status.message;

			//新規で受け取る場合は期限があるので表示
			if (currentTab == PRESENT_LIST)
			{
				baseObj.transform.GetChild(0).transform.GetChild(4).GetComponent<Text>().text = status.timeLimt;
				baseObj.transform.GetChild(0).transform.GetChild(5).gameObject.SetActive(true);
				baseObj.transform.GetChild(0).transform.GetChild(6).gameObject.SetActive(false);
			}
			//履歴の場合は受け取ったことを表示
			else if (currentTab == PRESENT_HISTORY)
			{
				baseObj.transform.GetChild(0).transform.GetChild(4).GetComponent<Text>().text = string.Empty;
				baseObj.transform.GetChild(0).transform.GetChild(5).gameObject.SetActive(false);
				baseObj.transform.GetChild(0).transform.GetChild(6).gameObject.SetActive(true);
			}

			IsLoading = false;
		}

		/// <summary>
		/// ページ番号の表示状態を変えていく。
		/// example：pageSelect12 12,13,14,15,16だが後ろが3つないから12,13,14,15,16のページ番号を表示するようにする
		/// </summary>
		/// <param name="pageSelect">現在選択しているページ</param>
		/// <param name="pageMax">ページ最大数</param>
		/// <param name="pageCenter">3番目を表示する</param>
		/// <param name="pageNoText">ページ番号テキスト(6つ)</param>
		/// <param name="pageNoBG">ページ番号背景(6つ)</param>
		public void SetDispPageNo(int pageSelect, int pageMax, int pageCenter, Text[] pageNoText, Image[] pageNoBG)
		{
			// The rows of labels are a fixed 1..5, a window starting one before the selected page,
			// and the last five pages. The window moves only when pages outnumber labels. With 10
			// pages, index 0 or 1 uses 1..5, index 5 uses 4..8 with label 6 in the middle, and
			// index 7 or later uses 6..10.
			int[,] PageNum =
			{
				{ 1, 2, 3, 4, 5 },
				{ pageSelect -1, pageSelect, pageSelect + 1, pageSelect + 2, pageSelect + 3 },
				{ pageMax - 4, pageMax - 3, pageMax - 2, pageMax - 1, pageMax }
			};
			int pageSW = 0;

			//最大ページ数
			if (pageMax > pageNoText.Length)
			{
				//3Pを超えたら、最小基準
				if ((pageSelect + 1) >= pageCenter)
				{
					pageSW = 1;
				}
				//最小基準にすると、MAXに届かないから
				if ((pageSelect + pageCenter) >= pageMax)
				{
					//最大基準
					pageSW = 2;
				}
			}

			// Hides labels past the page total. Only the label whose number minus 1 equals
			// pageSelect gets the selected sprite and black text.
			for (int pageNo = 0; pageNo < pageNoText.Length; pageNo++)
			{
				//最大ページ数を超えたら、非アクティブまで下げる
				if (pageNo >= pageMax)
				{
					pageNoBG[pageNo].gameObject.SetActive(false);//非アクティブ
					pageNoText[pageNo].enabled = false;//非アクティブ
				}
				else
				{
					pageNoBG[pageNo].gameObject.SetActive(true);//アクティブ
					pageNoText[pageNo].enabled = true;//アクティブ
					pageNoText[pageNo].text = PageNum[pageSW, pageNo].ToString();//ページ番号
					pageNoText[pageNo].color = new Color(1f, 1f, 1f);//文字色、非選択色
					pageNoBG[pageNo].sprite = pageNoBGSprite[PAGE_NO_BG_NORMAL];//非選択背景

					//選択しているページなら
					if ((PageNum[pageSW, pageNo] - 1) == pageSelect)
					{
						pageNoText[pageNo].color = new Color(0f, 0f, 0f);//文字色、選択色
						pageNoBG[pageNo].sprite = pageNoBGSprite[PAGE_NO_BG_SELECT];//選択背景
					}
				}
			}

			CheckFlickArrowContent(pageSelect);
		}


		/// <summary>
		/// 見切れている左右の矢印↑を隠すか
		/// </summary>
		private void CheckFlickArrowContent(int pageSelect)
		{
				// 先頭(全部で2ページ以上)
			if (pageSelect == 0 && pageSelect != listScroll.NodeMaxCount)
			{
				// The four branches cover every first/last combination: next shows unless on the
				// last page, and previous shows unless on the first.
				nextArrowContent.SetActive(true);
				prevArrowContent.SetActive(false);
			}

				// 真ん中(全部で3ページ以上)
			else if (pageSelect != 0 && pageSelect != listScroll.NodeMaxCount)
			{
				nextArrowContent.SetActive(true);
				prevArrowContent.SetActive(true);
			}

				// 最後(全部で2ページ以上)
			else if (pageSelect != 0 && pageSelect == listScroll.NodeMaxCount)
			{
				nextArrowContent.SetActive(false);
				prevArrowContent.SetActive(true);
			}

				// ページ数が一つかゼロ
			else if (pageSelect == 0 && pageSelect == listScroll.NodeMaxCount)
			{
				nextArrowContent.SetActive(false);
				prevArrowContent.SetActive(false);
			}
		}

		public List<Dictionary<string, object>> GetPresent(GameObject item)
		{
			// The item's tag must hold its 0-based slot as text, because int.Parse throws
			// otherwise. Page 2 slot 1 gives entry 9.
			var nodeNum = selectPage;
			var nullNum = int.Parse(item.transform.tag);

			List<Dictionary<string, object>> selectPresent = new List<Dictionary<string, object>>();
			selectPresent.Add(this.presentList[nodeNum * PAGE_MEMBER_MAX + nullNum]);
			return selectPresent;
		}

		public List<Dictionary<string, object>> GetPresentAll()
		{
			if (presentList.Count == 0) return null;

			List<Dictionary<string, object>> selectPresent = new List<Dictionary<string, object>>();

			int pageCnt = 0;
			int nodeCnt = 0;

			// Counts pages in steps of 4 and keeps the entries on selectPage. 10 entries with
			// selectPage 2 give entries 8 and 9.
			foreach (var item in this.presentList)
			{
				if (nodeCnt != 0 && (nodeCnt % PAGE_MEMBER_MAX == 0))
				{
					pageCnt++;
					nodeCnt = 0;
				}

				if (pageCnt == selectPage)
				{
					selectPresent.Add(this.presentList[pageCnt * PAGE_MEMBER_MAX + nodeCnt]);
				}

				nodeCnt++;
			}

			return selectPresent;
		}

		public void JumpPage(Text pageNum)
		{
			if ((selectPage) == (int.Parse(pageNum.text) - 1)) return;

			// Both selectPage and NodeCount store the 0-based index.
			selectPage = int.Parse(pageNum.text) - 1;
			listScroll.NodeCount = int.Parse(pageNum.text) - 1;
			// Reinitialises the scroll at the new page. The slots are not refilled in this method.
			listScroll.InitScroll();
			SetDispPageNo(listScroll.NodeCount, listScroll.NodeMaxCount + 1, PAGE_NUM_CENTER, pageNoText, pageNoBG);
		}

		public void ReloadPage(List<Dictionary<string, object>> presentList)
		{
			// InitData resets to page 0, so the old page and old last index are saved first. If
			// the user was on the last page and the page count changed, it steps back one: on page
			// 2 of 0..2, a new list of 8 makes the last index 1, so page 1 is shown.
			int lastPage = selectPage;
			var maxpage = listScroll.NodeMaxCount;

			InitData(presentList);

			if (lastPage == maxpage && maxpage != listScroll.NodeMaxCount)
				lastPage -= 1;

			JumpPage(lastPage);
		}

		public void JumpPage(int pageNum)
		{
			// After InitData, selectPage is 0, so a jump to page 0 returns here; that page was
			// already drawn.
			if ((selectPage) == pageNum) return;

			selectPage = pageNum;
			listScroll.NodeCount = pageNum;

			SetPagePresentInfo();
			SetDispPageNo(listScroll.NodeCount, listScroll.NodeMaxCount + 1, PAGE_NUM_CENTER, pageNoText, pageNoBG);
		}
	}
}
