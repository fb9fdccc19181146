/*
 * Drives the sword selection panel of the duty screen. A small state machine in Update slides the
 * panel in and out, and button handlers switch states and rewire the back key. SelectBtn copies a
 * checked sword into DutyRota's current slot. mRNo indexes func_tbl, so it must stay 0, 1 or 2.
 * Initialize starts the slide-in, and RemoveBtn starts the slide-out, which ends by hiding
 * DutyRota's sword list. SetSwordDisp marks a list entry with its lock state and with the party
 * that holds it.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Formation;

namespace TORVATRA.Game.Touken.Duty
{
    public class DutySwordSelect : TORVATRAMonoBehaviour
    {
        /// <summary>
        /// Values of mRNo, each equal to its handler's index in the table built in Update.
        /// </summary>
        const int UPDATE_RNO_STAY_ = 0;
        const int UPDATE_RNO_APP_ = 1;
        const int UPDATE_RNO_EXT_ = 2;
        /// <summary>
        /// Passed to ObjectMove.MoveObjectX: the slide-in uses negative base and speed, the
        /// slide-out positive ones.
        /// </summary>
        const float MOVE_DIST_ = 532f;
        const float MOVE_SPD_ = 160f;
        const float MOVE_BASE_ = 532f;

        public GameObject mMoveObj;
        public GameObject mSortPop;
        public Toggle mRemoveBtn;
        public Toggle mSortBtn;
        public Toggle mStatusChangeBtn;

        public Sprite[] mLockBtnIcon;
        public Sprite[] mLockBtnBack;
        public Sprite[] mPartyNum;

        delegate void VOID_FUNC();
        /// <summary>
        /// Starts at 0 (stay), so nothing moves until Initialize is called.
        /// </summary>
        int mRNo = 0;
        public void Initialize()
        {
            mRNo = UPDATE_RNO_APP_;
        }
        public void Update()
        {
            VOID_FUNC[] func_tbl = {
                UpdateStay,
                UpdateApp,
                UpdateExt
            };
            func_tbl[mRNo]();
        }
        public void UpdateStay()
        {

        }
        public void UpdateApp()
        {
            /* 移動モック */
            if (!ObjectMove.MoveObjectX(mMoveObj, MOVE_DIST_, -MOVE_BASE_, -MOVE_SPD_))
            {
                // Until MoveObjectX returns true the state is kept, and the move runs again next
                // frame.
                return;
            }
            mRNo = UPDATE_RNO_STAY_;
        }
        public void UpdateExt()
        {
            /* 移動モック */
            if (!ObjectMove.MoveObjectX(mMoveObj, MOVE_DIST_, MOVE_BASE_, MOVE_SPD_))
            {
                return;
            }
            // The sword list is hidden only after the slide-out finishes, so it stays visible
            // while moving.
            GetComponent<DutyRota>().mSwordList.SetActive(false);
            mRNo = UPDATE_RNO_STAY_;
        }

        public void RemoveBtn()
        {
            // Starts the slide-out and resets the back key callbacks the open panel had set.
            mRNo = UPDATE_RNO_EXT_;

            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }
        public void SortBtn()
        {
            // While the sort popup is open, the back key closes it and plays the cancel sound.
            mSortPop.SetActive(true);
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(SortCloseBtn);
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(GetComponent<DutyRota>().PlaySeCancel);
        }
        public void SortCloseBtn()
        {
            mSortPop.SetActive(false);
            // Restores the panel's back key behaviour: remove the panel and play the cancel sound.
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(RemoveBtn);
            SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(gameObject.GetComponent<DutyRota>().PlaySeCancel);
        }
        public void SortChangeBtn()
        {
            // Only hides the popup; the back key callbacks set by SortBtn are left as they are.
            mSortPop.SetActive(false);
        }
        public void StatusChangeBtn()
        {
            /* 表示ステータス変更 */
            GetComponent<SwordScrollList>().StatusChange();
        }
        public void SelectBtn()
        {
            // Checks the first six list entries. Each checked one is written to the current slot
            // in turn, so with several checked the last one wins, and each toggle is cleared.
            for (int i = 0; i < 6; i++)
            {
                if (GetComponent<SwordScrollList>().GetSwordObj(i).mSelectBtn.isOn)
                {
                    /* 決定音 */
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GetComponent<DutyRota>().mSelectSe);
                    /* 刀剣割当 */
                    DutyRota.mSlotSwordId[DutyRota.mSlotId] = int.Parse(GetComponent<SwordScrollList>().GetSelectSwordSerialId(i));
                    /* ボックスを上げる */
                    GetComponent<DutyRota>().SetSlotDispSword(GetComponent<DutyRota>().mSlotSelect[DutyRota.mSlotId]);
                    /* データ設定 */
                    GetComponent<DutyRota>().SetDutySlotDispSword(DutyRota.mSlotId, DutyRota.mSlotSwordId[DutyRota.mSlotId].ToString());
                    /* Toggle無効化 */
                    GetComponent<SwordScrollList>().GetSwordObj(i).mSelectBtn.isOn = false;
                }
            }
            /* ボタンを有効化 */
            GetComponent<DutyRota>().SetDutyStartBtnBool();
            /* 刀装剣一覧を戻す */
            RemoveBtn();
        }

        /// <summary>
        /// The JSON protect value indexes both lock sprite arrays, so it must be a valid index into
        /// each.
        /// </summary>
        public void SetSwordDisp(GameObject member, LitJson.JsonData json)
        {
            /* ロックボタンの表示変更 */
            member.GetComponent<FormationPartyStatus>().mLockBtnIcon.sprite = (mLockBtnIcon[int.Parse(json["protect"].ToString())]);
            member.GetComponent<FormationPartyStatus>().mLockBtnBack.sprite = (mLockBtnBack[int.Parse(json["protect"].ToString())]);

            // Hidden first, so a sword found in no party shows no party badge.
            member.GetComponent<FormationStatus>().mPartyNumObj.SetActive(false);
            // Searches parties 1 to 4 and slots 1 to 6 by string key. Each key must exist, and a
            // later match overwrites the badge sprite of an earlier one.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (json["serial_id"].ToString() == GetComponent<DutyRota>().mDutyData.Duty.party[(i + 1).ToString()].slot[(j + 1).ToString()].serial_id)
                    {
                        member.GetComponent<FormationStatus>().mPartyNum.sprite = mPartyNum[i];
                        member.GetComponent<FormationStatus>().mPartyNumObj.SetActive(true);
                    }
                }
            }
        }
    }
}
