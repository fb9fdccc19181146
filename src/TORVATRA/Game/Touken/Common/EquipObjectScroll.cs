/*
 * Drives a horizontally sliding category strip, swipe detection and a row of page numbers.
 * MoveRight and MoveLeft are coroutines that reposition the main object and a dummy copy, then
 * step both through ObjectMove.MoveObjectX each frame until both calls return true. A swipe takes
 * three calls from the caller: CheckStartSwipe reads a tap flag set by Unity's mouse callbacks,
 * SetSwipeStartPos records the start point, and CheckSwipe turns the later displacement into a
 * SWIPE_ code. SetDispPageNo labels the page slots from a windowed table and highlights the
 * selected page.
 */
using System.Collections.Generic;
using System.Collections;
using UniLinq;
using UnityEngine;
using UnityEngine.UI;

using LitJson;

using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Produce;

namespace TORVATRA.Game.Touken.Common
{
    public class EquipObjectScroll : TORVATRAMonoBehaviour
    {
        public const int SWIPE_UP_ = 1;
        public const int SWIPE_DOWN_ = 2;
        public const int SWIPE_LEFT_ = 3;
        public const int SWIPE_RIGHT_ = 4;

        /// <summary>
        /// Minimum displacement along one axis, in the units of the positions given to
        /// SetSwipeStartPos and CheckSwipe, before that direction counts.
        /// </summary>
        private const float SWIPE_THRESHOLD_ = 15f;

        public GameObject mScrollObj;
        public GameObject mScrollObjDummy;
        public float mBasePosX;
        public float mBasePosY;
        public float mMoveDistX;
        public float mMoveDistY;
        public float mMoveSpeedX;
        public float mMoveSpeedY;

        //タッチ情報
        private bool mTapFlg;
        private Vector3 mFirstCursorPos;
        private int FinishNum;

        /// <summary>
        /// カテゴリーを右へスクロールさせる
        /// </summary>
        /// <returns>The right.</returns>
        public IEnumerator MoveRight()
        {
            // The main object starts at mBasePosX minus mMoveDistX and the dummy at mBasePosX,
            // both keeping their y and z, and the dummy is shown for the move.
            Vector3 pos = mScrollObj.transform.localPosition;
            mScrollObj.transform.localPosition = new Vector3(mBasePosX - mMoveDistX, pos.y, pos.z);
            pos = mScrollObjDummy.transform.localPosition;
            mScrollObjDummy.transform.localPosition = new Vector3(mBasePosX, pos.y, pos.z);
            mScrollObjDummy.SetActive(true);

            while (true)
            {
                bool ret = true;
                // The non-short-circuit &= runs both MoveObjectX calls every frame; the loop waits
                // one frame at a time until both return true, then hides the dummy.
                ret &= ObjectMove.MoveObjectX(mScrollObj, mBasePosX - mMoveDistX, mMoveDistX, mMoveSpeedX);
                ret &= ObjectMove.MoveObjectX(mScrollObjDummy, mBasePosX, mMoveDistX, mMoveSpeedX);

                if (!ret)
                {
                    yield return null;
                    continue;
                }
                mScrollObjDummy.SetActive(false);
                yield break;
            }
        }

        /// <summary>
        /// カテゴリーを左へスクロールさせる
        /// </summary>
        /// <returns>The left.</returns>
        public IEnumerator MoveLeft()
        {
            // Mirror of MoveRight: the main object starts at mBasePosX plus mMoveDistX, and both
            // distance and speed are negated.
            Vector3 pos = mScrollObj.transform.localPosition;
            mScrollObj.transform.localPosition = new Vector3(mBasePosX + mMoveDistX, pos.y, pos.z);
            pos = mScrollObjDummy.transform.localPosition;
            mScrollObjDummy.transform.localPosition = new Vector3(mBasePosX, pos.y, pos.z);
            mScrollObjDummy.SetActive(true);

            while (true)
            {
                bool ret = true;
                ret &= ObjectMove.MoveObjectX(mScrollObj, mBasePosX + mMoveDistX, -mMoveDistX, -mMoveSpeedX);
                ret &= ObjectMove.MoveObjectX(mScrollObjDummy, mBasePosX, -mMoveDistX, -mMoveSpeedX);

                if (!ret)
                {
                    yield return null;
                    continue;
                }
                mScrollObjDummy.SetActive(false);
                yield break;
            }
        }

        //タップ開始
        private void OnMouseDown()
        {
            // Set while a press that started on this object's collider is held; CheckStartSwipe
            // reports it to the caller.
            mTapFlg = true;
        }

        //タップ終了
        private void OnMouseUp()
        {
            mTapFlg = false;
        }

        /// <summary>
        /// スワイプ可能か判断するフラグのGetter
        /// </summary>
        /// <returns></returns>
        public bool CheckStartSwipe()
        {
            return mTapFlg;
        }

        /// <summary>
        /// スワイプ開始時の座標をセットする
        /// </summary>
        /// <param name="pos"></param>
        public void SetSwipeStartPos(Vector3 pos)
        {
            mFirstCursorPos = pos;
        }

        /// <summary>
        /// スワイプの方向を判断する
        /// </summary>
        /// <param name="pos"></param>
        /// <returns>上下左右の確認。上:1 下:2 左:3 右:4</returns>
        public int CheckSwipe(Vector3 pos)
        {
            // Index 0 stays 0; indices 1 to 4 receive the signed up, down, left and right
            // components that pass the threshold, so the array's min and max give the strongest
            // direction, and the index equals the SWIPE_ code.
            float[] comparison = new float[5];

            Vector3 cursor_vector = pos - mFirstCursorPos;

            bool[] check = new bool[4] { cursor_vector.y > SWIPE_THRESHOLD_,
                                        cursor_vector.y < -SWIPE_THRESHOLD_,
                                        cursor_vector.x < -SWIPE_THRESHOLD_,
                                        cursor_vector.x > SWIPE_THRESHOLD_ };
            float[] check_vector = new float[4] { cursor_vector.y, cursor_vector.y, cursor_vector.x, cursor_vector.x };

            bool result = false;
            for (int i = 0; i < 4; ++i)
            {
                if (check[i])
                {
                    comparison[i + 1] = check_vector[i]; // 0は不使用
                    result = true;
                }
            }

            if (!result)
            {
                FinishNum = 0;
            }

            // Example: a displacement of (-40, 20) fills [0, 20, 0, -40, 0]; 40 exceeds 20, so
            // index 3, left, wins. (30, 10) fills only index 4 and gives right. With nothing past
            // 15 the array is all zero and index 0 comes back. Ties take the max branch and the
            // lowest index, so (20, 20) and (-20, 20) both give up.
            float min_value = comparison.Min();
            float max_value = comparison.Max();

            // 動かす方向を決める
            if (Mathf.Abs(min_value) > max_value)
            {
                IEnumerable<int> min =
                comparison.Select((item, index) => new { Index = index, Value = item })
                          .Where(item => item.Value == min_value)
                          .Select(item => item.Index);
                FinishNum = min.First();
            }
            else
            {
                IEnumerable<int> max =
                    comparison.Select((item, index) => new { Index = index, Value = item })
                              .Where(item => item.Value == max_value)
                              .Select(item => item.Index);
                FinishNum = max.First();
            }

            return FinishNum;
        }

        /// <summary>
        /// ページの番号を表示する
        /// </summary>
        /// <param name="page_select">選択中のページ番号</param>
        /// <param name="page_max">ページ数</param>
        /// <param name="page_center">中心となるページのポジションID</param>
        /// <param name="page_no">使用するBg/Text</param>
        /// <param name="info">情報フレームの画像</param>
        public void SetDispPageNo(int page_select, int page_max, int page_center, Text[] page_no, Image[] page_no_back, EquipInfoSprite info)
        {
            // Row 0 lists the first five pages, row 1 a window starting one before page_select,
            // and row 2 the last five pages; page_select is zero-based while the labels are
            // one-based.
            int[,] page_id =
            {
                { 1, 2, 3, 4, 5 },
                { page_select - 1, page_select, page_select + 1, page_select + 2, page_select + 3 },
                { page_max - 4, page_max - 3, page_max - 2, page_max - 1, page_max }
            };

            int disp_type = 0;
            // With no more pages than slots, row 0 is used; otherwise the second test overrides
            // the first. Example with five slots, page_max 10 and page_center 3: page_select 4
            // gives row 1, labels 3 to 7 with 5 highlighted; page_select 8 meets 8 + 3 >= 10 and
            // gives labels 6 to 10 with 9 highlighted.
            if (page_max > page_no.Length)
            {
                // 左端
                if (page_select + 1 >= page_center)
                {
                    disp_type = 1;
                }
                // 右端
                if (page_select + page_center >= page_max)
                {
                    disp_type = 2;
                }
            }

            for (int i = 0; i < page_no.Length; ++i)
            {
                // Slots past page_max are hidden; page_no_back is indexed alongside page_no, so it
                // needs at least as many entries.
                if(i >= page_max)
                {
                    page_no_back[i].enabled = false;
                    page_no[i].enabled = false;
                }
                else
                {
                    page_no_back[i].enabled = true;
                    page_no[i].enabled = true;
                    page_no[i].text = page_id[disp_type, i].ToString();
                    // Every shown slot is reset to white text and sprite 0, then the slot whose
                    // label minus one equals page_select gets black text and sprite 1.
                    page_no[i].color = new UnityEngine.Color(1f, 1f, 1f);
                    page_no_back[i].sprite = info.mEquipListPageNo[0];
                    if (page_id[disp_type, i] - 1 == page_select)
                    {
                        page_no[i].color = new UnityEngine.Color(0f, 0f, 0f);
                        page_no_back[i].sprite = info.mEquipListPageNo[1];
                    }
                }
            }
        }
    }
}
