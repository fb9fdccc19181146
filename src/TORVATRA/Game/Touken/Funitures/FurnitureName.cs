/*
 * Fills three pages of the owned furniture list: the previous page (left), the current page (main)
 * and the next page (right), with five names each. InitName works out the last page index from the
 * manager's owned list length and caches the list references. SetName then reads the current page
 * from RelationNode and shows or hides the side panels. For each of the five slots it fills in a
 * name or blanks and disables the slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Funitures
{
	/// <summary>
	/// 家具リスト画面の家具の
	/// 画像(場所変更用)、ボタンのテキスト
	/// を配置している。
	/// </summary>
	public class FurnitureName : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
	{
		/// <summary>
		/// These are the child indices of scrollContent for the left, current and right pages.
		/// </summary>
		public const int NODE_LEFT_ = 0;
		public const int NODE_MAIN_	= 1;
		public const int NODE_RIGHT_= 2;



		//表示する総数がPAGE_NODE_COUNT以下の場合の処理を作成するのに必要。
		public const int PAGE_MEMBER_MAX_ = 5;

		public GameObject scrollContent;			//スクロールバーのコンテンツ

		/// <summary>
		/// Cached references taken in InitName. InitName must run again after the manager reloads,
		/// because the manager puts new list objects in place.
		/// </summary>
		List<Dictionary<string, int>> furnitureList;
		List<Dictionary<string, string>> furnitureListStr;
		int furnitureListLength;

		/// <summary>
		///  家具リストの家具名をセットする
		/// </summary>
		public void InitName()
		{
			// Gives a zero-based last page index. For example, 7 items gives 1, 3 items gives 0,
			// and 0 items gives 0.
			scrollContent.GetComponent<ListScroll>().NodeMaxCount = 
				(GetComponent<FurnitureContentsManager>().getFurnitureListLength()) / PAGE_MEMBER_MAX_;
			
			if (scrollContent.GetComponent<ListScroll>().NodeMaxCount != 0 &&
				GetComponent<FurnitureContentsManager>().getFurnitureListLength() % PAGE_MEMBER_MAX_ == 0)
			{
				// For an exact multiple of five, the division overshoots by one page. For example,
				// 10 items gives 2, which becomes 1 (pages 0 and 1), and 5 items gives 0.
				scrollContent.GetComponent<ListScroll>().NodeMaxCount -= 1;
			}

			furnitureList     = GetComponent<FurnitureContentsManager>().getFurnitureList();
			furnitureListStr  = GetComponent<FurnitureContentsManager>().getFurnitureListStr();
			furnitureListLength = GetComponent<FurnitureContentsManager>().getFurnitureListLength();

			//家具配置
			SetName();
		}


		/// <summary>
		/// 家具リスト表示
		/// </summary>
		public void SetName()
		{
			// This is a zero-based page index. The left panel is hidden on page 0, and the right
			// panel is hidden once count reaches maxCount.
			int count    = GetComponent<RelationNode>().scrollObj[0].NodeCount;		//現在のページ数取得
			// Read from RelationNode's first scroll object. InitName sets the value on
			// scrollContent's ListScroll.
			int maxCount = GetComponent<RelationNode>().scrollObj[0].NodeMaxCount;		//最大ページ数取得

			//このif文を掲載しなければ、リストのページを切り替えるたびに左のスクロールバーのコンテンツに灰色の家具が表示される
			if (count > 0)
			{
				//家具を配置するスクロールバーのコンテンツを表示する
				scrollContent.transform.GetChild(0).GetComponent<ObjRetain>().mPanel.SetActive(true);
			}
			else
			{
				//家具を配置するスクロールバーのコンテンツを非表示にする
				scrollContent.transform.GetChild(0).GetComponent<ObjRetain>().mPanel.SetActive(false);
			}

			//家具を配置するスクロールバーのコンテンツを表示する
			scrollContent.transform.GetChild(1).GetComponent<ObjRetain>().mPanel.SetActive(true);

			if (count < maxCount)
			{
				//家具を配置するスクロールバーのコンテンツを表示する
				scrollContent.transform.GetChild(2).GetComponent<ObjRetain>().mPanel.SetActive(true);
			}
			else
			{
				//家具を配置するスクロールバーのコンテンツを非表示にする
				scrollContent.transform.GetChild(2).GetComponent<ObjRetain>().mPanel.SetActive(false);
			}

			//PAGE_MEMBER_MAX_家具数分の家具をリストに配置する
			for (int i = 0; i < 5; i++)
			{
				//ボタンコンポーネントに格納されているトグルをfalseにする
				scrollContent.transform.GetChild(1).GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().isOn = false;

				//注意:PAGE_MEMBER_MAX_は5で固定している。しかし、リストの最後のページに家具が5件以下のリストの場合で、
				//ページをマックスいかじゃないとき、PAGE_MEMBER_MAX_の部分に家具数を代入して最大のページ数を取得できるようにしている。
				//一箇所だけ場合わけしていて、最大のページ数-1でPAGE_MEMBER_MAX_を割っていたら、nodeMaxCountを１減らしている。
				//これは、家具数が10を越えたとき、2ページ目に家具が何も表示できない問題が起きているから対応した。

				if (i + ((count - 1) * PAGE_MEMBER_MAX_) < furnitureListLength && count > 0)
				{
					//左側家具リストSpriteのタイトル
					scrollContent.transform.GetChild(
						NODE_LEFT_).GetComponent<ObjRetain>().mGardenName[i].text = furnitureListStr[i + ((count - 1) * PAGE_MEMBER_MAX_)]["Furniture_name"];
					// The left page shows entries (count-1)*5 to (count-1)*5+4. For example, on
					// page 2 slot 0 shows index 5.
					scrollContent.transform.GetChild(NODE_LEFT_).GetComponent<ObjRetain>().mDisabled[i].SetActive(false);
				}

				// For example, with 7 items on page 1, slots 0 and 1 show indices 5 and 6. Slots 2
				// to 4 are blanked and disabled, and cannot be pressed.
				if (i + (count * PAGE_MEMBER_MAX_) < furnitureListLength)
				{
					//中央家具リストSpriteのタイトル
					scrollContent.transform.GetChild(
						NODE_MAIN_).GetComponent<ObjRetain>().mGardenName[i].text = furnitureListStr[i + (count * PAGE_MEMBER_MAX_)]["Furniture_name"];
					scrollContent.transform.GetChild(NODE_MAIN_).GetComponent<ObjRetain>().mDisabled[i].SetActive(false);
					scrollContent.transform.GetChild(NODE_MAIN_).GetComponent<ObjRetain>().mButton[i].GetComponent<ButtonEvent>().interactable = true;
					scrollContent.transform.GetChild(NODE_MAIN_).GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().interactable = true;
				}
				else
				{
					//中央家具リストSpriteのタイトル
					scrollContent.transform.GetChild(NODE_MAIN_).GetComponent<ObjRetain>().mGardenName[i].text = null;
					scrollContent.transform.GetChild(NODE_MAIN_).GetComponent<ObjRetain>().mDisabled[i].SetActive(true);
					scrollContent.transform.GetChild(NODE_MAIN_).GetComponent<ObjRetain>().mButton[i].GetComponent<ButtonEvent>().interactable = false;
					scrollContent.transform.GetChild(NODE_MAIN_).GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().interactable = false;
				}
				// The next page's index is i+(count+1)*5. For example, with 12 items on page 0,
				// slots 0 and 1 show indices 5 and 6. Slots with no entry are blanked and
				// disabled.
				if (i + ((count + 1) * PAGE_MEMBER_MAX_) < furnitureListLength)
				{
					if (count < maxCount)
					{
						//右側家具リストSpriteのタイトル
						scrollContent.transform.GetChild(NODE_RIGHT_).GetComponent<ObjRetain>().mGardenName[i].text = furnitureListStr[i + ((count + 1) * PAGE_MEMBER_MAX_)]["Furniture_name"];
						scrollContent.transform.GetChild(NODE_RIGHT_).GetComponent<ObjRetain>().mDisabled[i].SetActive(false);
						scrollContent.transform.GetChild(NODE_RIGHT_).GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().interactable = true;
					}
				}
				else
				{
					//右側家具リストの空き枠を無効表示にする
					scrollContent.transform.GetChild(NODE_RIGHT_).GetComponent<ObjRetain>().mGardenName[i].text = null;
					scrollContent.transform.GetChild(NODE_RIGHT_).GetComponent<ObjRetain>().mDisabled[i].SetActive(true);
					scrollContent.transform.GetChild(NODE_RIGHT_).GetComponent<ObjRetain>().mButton[i].GetComponent<Toggle>().interactable = false;
				}
			}
		}
	}
}
