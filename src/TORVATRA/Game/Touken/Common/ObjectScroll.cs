/*
 * Slides a page object and a dummy copy one page width as a coroutine, reads the swipe direction
 * from the mouse press state and cursor offsets, and renumbers the page buttons. The movement
 * relies on ObjectMove and finishes only when both objects have arrived. CheckSwipe measures from
 * the position last given to SetSwipeStartPos, so that must be set first. SetDispPageNo picks a
 * five-number window of page numbers and highlights the current page.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Conf;

namespace TORVATRA.Game.Touken.Common
{
    //独自ロジック用
    public class ObjectScroll : TORVATRAMonoBehaviour {

		/// <summary>
		/// mScrollObj slides into mBasePosX while mScrollObjDummy slides out. mMoveSpeedX must be
		/// positive, because MoveLeft negates it, and with the wrong sign or zero the loops never
		/// end.
		/// </summary>
		public GameObject mScrollObj;
		public GameObject mScrollObjDummy;
		public float mBasePosX;
		public float mBasePosY;
		public float mMoveDistX;
		public float mMoveDistY;
		public float mMoveSpeedX;
		public float mMoveSpeedY;

		private bool mTapFlg; //Mousedownを取っているかを判定
		private Vector3 mFirstCursorPos; //SwipeのStart

		public const int SWIPE_UP_ = 1;
		public const int SWIPE_DOWN_ = 2;
		public const int SWIPE_LEFT_ = 3;
		public const int SWIPE_RIGHT_ = 4;
		private const float SWIPE_THRESHOLD_ = 15.0f;
		/// <summary>
		/// Last result of CheckSwipe: 0 for no swipe, otherwise one of the SWIPE_ constants.
		/// </summary>
		private int FinishNum;

		public IEnumerator MoveRight()
		{
			Vector3 pos = mScrollObj.transform.localPosition;
			// mScrollObj starts one width left of base and the dummy at base. Both then move right
			// each frame until mScrollObj is at base and the dummy is one width to the right.
			mScrollObj.transform.localPosition = new Vector3(mBasePosX - mMoveDistX,pos.y ,pos.z);
			pos = mScrollObjDummy.transform.localPosition;
			mScrollObjDummy.transform.localPosition = new Vector3(mBasePosX,pos.y ,pos.z);
			mScrollObjDummy.SetActive(true);

			while (true){
				bool ret = true;
				// &= does not short-circuit, so both objects step every frame. An object that has
				// already arrived is stepped and snapped back each frame, so the loop ends only
				// when both have arrived.
				ret &= ObjectMove.MoveObjectX (mScrollObj, mBasePosX - mMoveDistX, mMoveDistX, mMoveSpeedX);
				ret &= ObjectMove.MoveObjectX (mScrollObjDummy, mBasePosX, mMoveDistX, mMoveSpeedX);

				//ダミーが基準位置についたら完了
				if (ret == false){
                    yield return null;
                }
				else{
					mScrollObjDummy.SetActive (false);
					yield break;
				}
			}
		}

		public IEnumerator MoveLeft()
		{
			Vector3 pos = mScrollObj.transform.localPosition;
			// Mirror of MoveRight with negated distance and speed: mScrollObj comes in from the
			// right and the dummy leaves to the left.
			mScrollObj.transform.localPosition = new Vector3(mBasePosX + mMoveDistX,pos.y ,pos.z);
			pos = mScrollObjDummy.transform.localPosition;
			mScrollObjDummy.transform.localPosition = new Vector3(mBasePosX,pos.y ,pos.z);
			mScrollObjDummy.SetActive(true);

			while (true){
				bool ret = true;
				ret &= ObjectMove.MoveObjectX (mScrollObj, mBasePosX + mMoveDistX, -mMoveDistX, -mMoveSpeedX);
				ret &= ObjectMove.MoveObjectX (mScrollObjDummy, mBasePosX, -mMoveDistX, -mMoveSpeedX);
				
				if (ret == false){
                    yield return null;
                }
				else{
					mScrollObjDummy.SetActive (false);
					yield break;
				}
			}
		}

		/// <summary>
        /// Swipeの開始判定
		/// </summary>
		void OnMouseDown()
		{
			// Unity calls these for presses on this object's collider. mTapFlg stays set until
			// release, and CheckStartSwipe just reports it.
			mTapFlg = true;
		}

        /// <summary>
        /// Swipe終了判定
        /// </summary>
        void OnMouseUp()
		{
			mTapFlg = false;
		}

        /// <summary>
        /// SwipeがStart出来るかを判定
        /// </summary>
        /// <returns>The start swipe.</returns>
        public bool CheckStartSwipe()
		{
			return mTapFlg; //マウスを下しているかを返す
		}
		
		/// <summary>
		/// Swipの始点をセット
		/// </summary>
		/// <returns>The swipe start position.</returns>
		/// <param name="pos">Position.</param>
		public void SetSwipeStartPos(Vector3 pos)
		{
			mFirstCursorPos = pos;
		}

		/// <summary>
		/// 現在のタッチ座標を取得して、始点からどっち方向にスライドしたかを判定して返す
		/// </summary>
		/// <returns>The swipe.</returns>
		/// <param name="pos">Position.</param>
		public int CheckSwipe(Vector3 pos)
		{
			// dist[0] stays 0 as the no-swipe value, and dist[1..4] map to SWIPE_UP_ through
			// SWIPE_RIGHT_. A direction gets its signed offset only when that offset passes
			// SWIPE_THRESHOLD_.
			float[] dist = new float[5];
			bool[] distFlag = new bool[4];
			float[] distNum = new float[4];
			Vector3 distCursor = pos - mFirstCursorPos;
			bool distFlg = false;

			distFlag[0] = distCursor.y > SWIPE_THRESHOLD_;
			distFlag[1] = distCursor.y < -SWIPE_THRESHOLD_;
			distFlag[2] = distCursor.x < -SWIPE_THRESHOLD_;
			distFlag[3] = distCursor.x > SWIPE_THRESHOLD_;
			distNum[0] = distCursor.y;
			distNum[1] = distCursor.y;
			distNum[2] = distCursor.x;
			distNum[3] = distCursor.x;
			
			//始点からどっち方向にスワイプしたかを取得
			for (int i=0; i<4; ++i)
			{
				if (distFlag [i])
				{
					dist [i + 1] = distNum [i];
					distFlg = true;
				}
            }

			if (distFlg == false) {
				FinishNum = 0;
			}
			
			//結果から方向を判定
			float DirMin = dist.Min();
			float DirMax = dist.Max();
			if (Mathf.Abs(DirMin) > DirMax)
			{
				var P = dist.Select((item, index) => new { Value = item, Index = index }).Where(item => item.Value == DirMin).Select(item => item.Index);
				FinishNum = P.First ();
			}
			else
			{
				var P = dist.Select((item, index) => new { Value = item, Index = index }).Where(item => item.Value == DirMax).Select(item => item.Index);
				FinishNum = P.First ();
            }

            return FinishNum;
		}

		//ページ表示を更新
		public void SetDispPageNo(int page_select, int page_max, int page_center, Text[] page_no, Image[] page_no_back, SwordInfoSprite info)
		{
			//何ページ目を基準に番号を並び替えるか
			int[,] arry = new int [,] {
				{1, 2,3,4,5},
				{page_select - 1, page_select, page_select + 1,  page_select + 2, page_select + 3},
				{page_max - 4,page_max - 3, page_max - 2,page_max - 1,page_max}
			};
			// In arry, row 0 is pages 1-5, row 1 puts the current page (page_select + 1, since
			// page_select is zero-based) in the middle slot, and row 2 is the last five pages.
			// There are only five columns, so page_no can hold at most five entries.
			int next = 0;

			//ページ数が表示最大数より大きければ
			if (page_max > page_no.Length)
			{
				// Row 1 applies once the current page reaches page_center, and row 2 applies,
				// overriding it, once page_select + page_center reaches page_max. With 10 pages, 5
				// buttons and page_center 3, page_select 4 shows 3-7 and page_select 8 shows 6-10.
				if ((page_select + 1) >= page_center)
				{
					next = 1;
				}
				
				if ((page_select + page_center) >= page_max)
				{
					next = 2;
				}
			}

			//ページ番号の色、背景色変更
			for (int i=0; i<page_no.Length; i++)
			{
				//ページに存在しない番号は非表示
				if (i >= page_max) {
					page_no_back [i].enabled = false;
					page_no [i].enabled = false;
				}
				else
				{
					page_no_back [i].enabled = true;
					page_no [i].enabled = true;
					page_no [i].text = arry [next, i].ToString ();
					// Every visible button is first reset to white text and sprite 0. The button
					// whose 1-based number minus 1 equals page_select then gets black text and
					// sprite 1.
					page_no [i].color = new Color (1.0f, 1.0f, 1.0f);
                    page_no_back[i].sprite = info.mSwordListPageNo[0];


                    //現在ページの色を反転表示に
                    if ((arry [next, i] - 1) == page_select) {

						page_no [i].color = new Color (0.0f, 0.0f, 0.0f);
                        page_no_back[i].sprite = info.mSwordListPageNo[1];
                    }
				}
		    }
        }
	}
}
