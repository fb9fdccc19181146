/*
 * Runs the sword-list page of party formation. Tapping one of six list entries opens a detail
 * panel and decides whether the swap button shows. The lock toggle flips a sword's lock through
 * the server, and the swap call writes the selected sword into the party slot being edited. Party
 * membership lives in the static FormationParty.mJsonParty (four parties of six serial ids, empty
 * string for a free slot), and sword data lives in mJsonSword keyed by serial id. SwordSelectBtn
 * fills mSwordSerialId, mSelectId, mPartyNo and mExpedition, which the swap and equip handlers
 * read afterwards. Every screen change rebuilds the back-key callbacks.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Error;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Util;

namespace TORVATRA.Game.Touken.Formation
{
    public class FormationSword : TORVATRAMonoBehaviour
    {
        private delegate void VOID_FUNC();

        public SwordScrollList mScrollList = null;			// 刀のリストボックス(スクロールリスト)

        public GameObject mSwordDetail = null;				// 刀の詳細表示画面(カード除く)
        public Toggle mSwordDetailCloseBtn = null;			// 刀の詳細表示画面を閉じるボタン
        public Toggle mSwordChangeBtn = null;					// 刀の詳細表示画面の「入れ替え」ボタン
        public Toggle mSwordEquipBtn = null;					// 刀の詳細表示画面の「装備」ボタン
        public GameObject mDetailCard = null;					// 刀の詳細表示画面に表示するカード

        public GameObject mSortPop = null;						// 刀のソートポップアップ
        public GameObject mLockWarningPop = null;			// ロック外す警告ポップアップ
        public Sprite[] mLockBtnIcon = null;					// ロックボタンアイコン用スプライト
        public Sprite[] mLockBtnBack = null;					// ロックボタン背景用スプライト
        /// <summary>
        /// Party badge sprites indexed by the 0-based party number, used by SetSwordDisp.
        /// </summary>
        public Sprite[] mPartyNum = null;

        //選択中の刀の情報格納用
        private String mSwordSerialId = null;			// 刀のシリアルID
        /// <summary>
        /// Index 0 to 5 of the chosen entry on the visible list page; static, so every instance
        /// shares it.
        /// </summary>
        public static int mSelectId = 0;						// 選択されているオブジェクトのタブ番号
        private int mPartyNo = 0;							// 刀剣の所属部隊 (0:無所属, 1-4:前衛-後衞)
        private bool mExpedition = false;					// 遠征に出ているか

        /// <summary>
        /// Lock state per serial id. 1 makes LockBtn show the warning popup first, and 0 sends the
        /// request at once. The value also indexes mLockBtnIcon and mLockBtnBack, so both arrays
        /// need entries 0 and 1.
        /// </summary>
        public static Dictionary<string, int> mLockStateList = new Dictionary<string, int>();
        /// <summary>
        /// Filled by SetSwordIdList with every serial id in mJsonSword except the one already in
        /// the slot being edited.
        /// </summary>
        public static List<string> mSwordIdList = new List<string>();
        /// <summary>
        /// Sword JSON keyed by serial id; this class reads its serial_id, sword_id, status, hp and
        /// hp_max fields.
        /// </summary>
        public static Dictionary<string, JsonData> mJsonSword = new Dictionary<string, JsonData>();
        // 初期化
        public void Initialize()
        {
        }

        //戻るボタン
        public void ReturnBtn()
        {
            // Switches from the sword list back to the party page; the back key is only reset
            // here, with no new callback registered.
            GetComponent<FormationParty>().mSwordUI.SetActive(false);
            GetComponent<FormationParty>().mPartyUI.SetActive(true);
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
        }


        //ソートボタン
        public void SortBtn()
        {
            mSortPop.SetActive(true);
            //ポップアップ表示状態に
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            // While the popup is open, the back key closes it; SortCloseBtn then restores
            // ReturnBtn, so a second press leaves the list.
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(SortCloseBtn);
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(PlaySeSelect);
        }

        //ソートのΧボタン
        public void SortCloseBtn()
        {
            mSortPop.SetActive(false);
            //通常操作モードに戻る
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            // Back to list mode: the back key leaves the list through ReturnBtn and plays the
            // cancel sound.
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(ReturnBtn);
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(PlaySeCancel);
        }

        //表示ステータス切り替えボタン
        public void StatusChangeBtn()
        {
            GetComponent<SwordScrollList>().StatusChange();
        }

        // SwordScrollList 選択
        public void SwordSelectBtn()
        {
            // Scans the six entries of the current page. The entry whose select toggle is on
            // becomes the selection, and every toggle is switched off at the end of its pass.
            for (var i = 0; i < 6; ++i)
            {
                if (mScrollList.GetSwordObj(i).mSelectBtn.isOn)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GetComponent<FormationParty>().mSelectSe);
                    mSelectId = i;
                    mSwordSerialId = GetComponent<SwordScrollList>().
                        GetSelectSwordSerialId(mSelectId);

                    // mPartyNo is rebuilt from scratch. It stays 0 when no party holds the id;
                    // otherwise it is the 1-based party number. Example: an id found at
                    // mJsonParty[2][4] gives 3. The break leaves only the slot loop, so when
                    // several parties hold the id, the last one wins.
                    mPartyNo = 0;

                    for (var j = 0; j < 4; ++j)
                    {

                        for (var k = 0; k < 6; ++k)
                        {
                            if (mSwordSerialId == FormationParty.mJsonParty[j][k]) {
                                mPartyNo = j + 1;
                                break;
                            }
                        }
                    }

                    // Copies the tapped entry's displayed values into the detail panel's
                    // FormationStatus before the panel is shown.
                    GetComponent<FormationParty>().DetailStatusCopy(
                        GetStatus(mSwordDetail), mScrollList.GetSwordObj(mSelectId));
                    mSwordDetail.SetActive(true);

                    // Party status passed to the card: 1 when the sword is in no party, else its
                    // party's status from mJsonStatus. That table is keyed by the party number as
                    // a string, "1" to "4".
                    var status = 1;
                    if (mPartyNo != 0)
                    {
                        status = int.Parse(FormationParty.mJsonStatus[mPartyNo.ToString()]["status"].ToString());
                    }

                    // The card receives the list entry, the sword's JSON and the party status
                    // computed above.
                    GetComponent<FormationEquip>().SetSwordCard(mDetailCard, mScrollList.GetSwordObj(mSelectId),
                        mJsonSword[mSwordSerialId], status);
                    // The card art loads in a coroutine, so the panel becomes visible before the
                    // image is ready.
                    StartCoroutine(GetComponent<FormationParty>().SetCardImageAssetBundle(mDetailCard,
                        int.Parse(mJsonSword[mSwordSerialId]["sword_id"].ToString()),
                        mJsonSword[mSwordSerialId]));

                    //チェックを入れるたびに表示を更新
                    mSwordChangeBtn.gameObject.SetActive(true);

                    //共通処理追加
                    var swordSerialId = FormationParty.mJsonParty[FormationParty.mPartyId][FormationParty.mMemberId].ToString();

                    //入れ替えボタンを常に有りの状態にしておく
                    if (mSwordSerialId == swordSerialId)
                    {
                        //装備中の要素がリストの中から
                        mSwordChangeBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        //パーティ変更中の場合
                        //変更中パーティの中に該当する刀剣情報があった場合は交換ボタンを非表示にする
                        //ただしロックで交換できない刀剣であった場合は、その限りではない。

                        for (var j = 0; j < 6; ++j)
                        {
                            //各パーティの中に指定の刀剣情報があるかどうか
                            if (mSwordSerialId == FormationParty.mJsonParty[FormationParty.mPartyId][j])
                            {
                                //パーティ下部の表示オンのみ表示
                                mSwordChangeBtn.gameObject.SetActive(true);
                                // The selected sword already sitting in the edited party turns the
                                // button back on and ends the scan, so later slots are not
                                // checked.
                                break;
                            }
                            else if (FormationParty.mJsonParty[FormationParty.mPartyId][j] != string.Empty)
                            {
                                // Any other occupied slot of the edited party whose sword shares
                                // the selected sword's base id hides the button, unless that slot
                                // is the one being edited. Example: editing slot 2 while slot 4
                                // matches hides it; a match only in slot 2 itself leaves it shown.
                                if (SwordMasterTable.IsSameBaseId(mJsonSword[mSwordSerialId]["sword_id"].ToString(), mJsonSword[FormationParty.mJsonParty[FormationParty.mPartyId][j]]["sword_id"].ToString()))
                                {
                                    if (FormationParty.mMemberId != j)
                                        mSwordChangeBtn.gameObject.SetActive(false);
                                }
                            }
                        }
                    }

                    //交換を押した場合だが同じ本体がないか
                    var strChange_swordSerialId = swordSerialId;

                    // Becomes true when the sword now in the edited slot and the selected sword
                    // share a base id; stays false when the edited slot is empty.
                    var result_findChangeBaseId = false;

                    if (!string.IsNullOrEmpty(strChange_swordSerialId))
                    {
                        string changeSerialId = strChange_swordSerialId.ToString();
                        int change_swordId = int.Parse(mJsonSword[changeSerialId]["sword_id"].ToString());
                        // Base_id groups sword ids: two different sword_id values with the same
                        // Base_id are treated as matching by every check in this method.
                        int change_baseId = SwordMasterTable.getData(change_swordId).Base_id;

                        int won_swordId = int.Parse(mJsonSword[mSwordSerialId]["sword_id"].ToString());
                        int won_baseId = SwordMasterTable.getData(won_swordId).Base_id;

                        result_findChangeBaseId = (change_baseId == won_baseId) ? true : false;
                    }

                    //入れ替えのパーティ配置にする
                    if (mPartyNo != 0 &&
                        !string.IsNullOrEmpty(strChange_swordSerialId) && !result_findChangeBaseId)
                    {
                        //遠征部隊入れ替える場合のみデータ比較
                        for (var j = 0; j < 6; ++j)
                        {
                            //刀剣ロックで変更できない場合あり
                            if (FormationParty.mJsonParty[mPartyNo - 1][j] == string.Empty) continue;

                            //パーティ下部の表示オンのみ表示
                            if (mSwordSerialId == FormationParty.mJsonParty[FormationParty.mPartyId][j])
                            {
                                //遠征で出す選択されたパーティ
                                //入れ替えるのボタンは交換では無く、並び替え(交換時のみ2種がけのチェックが必要なため)
                                mSwordChangeBtn.gameObject.SetActive(true);
                                // Reached when slot j of the edited party holds the selected
                                // sword; the scan stops there and leaves the button on.
                                break;
                            }
                            else//2種がけ実装
                            {
                                //貼りつけをしようとしてる方のチェック
                                int base_winSwordId = int.Parse(mJsonSword[strChange_swordSerialId]["sword_id"].ToString());
                                // This block runs only when the selected sword is in a party, the
                                // edited slot is occupied and the two base ids differ. It compares
                                // the edited slot's current sword with each occupied slot of the
                                // selected sword's party and hides the button on any base-id
                                // match. Example: the edited slot holds base 10 and that party
                                // holds another base-10 sword.
                                int baseId_win = SwordMasterTable.getData(base_winSwordId).Base_id;
                                //ターゲットのチェック
                                int base_targetSwordId = int.Parse(mJsonSword[FormationParty.mJsonParty[mPartyNo - 1][j]]["sword_id"].ToString());
                                int baseId_target = SwordMasterTable.getData(base_targetSwordId).Base_id;

                                if (baseId_win == baseId_target)
                                {
                                    mSwordChangeBtn.gameObject.SetActive(false);
                                }
                            }
                        }
                    }

                    //出陣から何かしらを入れ替える場合は、入れ替えの表示はオンにする
                    //出陣から秘書を外すケースの声掛け

                    //パーティボタンへの反映
                    string member = FormationParty.mJsonParty[FormationParty.mPartyId][0];
                    bool isMemberEdit = (member.Length > 0);

                    //荷物持ちになっている刀剣さんが別の部隊にし付けする場合のフック
                    bool isSubjectPike = false;
                    // isSubjectPike is set when the selected sword occupies slot 0 of any of the
                    // four parties.
                    for (int elm = 0; elm < 4; ++elm)
                    {
                        if (mSwordSerialId == FormationParty.mJsonParty[elm][0])
                        {
                            isSubjectPike = true;
                        }
                    }

                    //より分けパーティ変更が同じかどうか
                    if (mPartyNo != 0)
                    {
                        // True when the selected sword's party is the one being edited. mPartyNo
                        // is 1-based and mPartyId is 0-based, so party number 2 matches mPartyId
                        // 1.
                        bool isSubjectParty = ((mPartyNo - 1) == FormationParty.mPartyId);

                        //交換ボタン表示 *項目に交換データがない場合表示しない and 交換対象がリーダー格のときには表示する
                        //*p3から外すケース
                        if (swordSerialId.Length <= 0)
                        {
                            //荷物持ちは外れないか
                            if (isSubjectPike)
                            {
                                // Only for a slot-0 sword going into an empty edited slot. The
                                // button goes off if the sword is from the same party, or if its
                                // own party still has members beyond slot 0.
                                if (isSubjectParty)
                                {
                                    mSwordChangeBtn.gameObject.SetActive(false);
                                }

                                if (!IsAloneLeader(mPartyNo - 1))
                                {
                                    mSwordChangeBtn.gameObject.SetActive(false);
                                }

                                //p1->p1へのL
                                if (mPartyNo == 1)
                                {
                                    // Together with the check above, a slot-0 sword of party 1
                                    // never gets the button here: its party is either alone-leader
                                    // or not, and both branches hide it.
                                    if (IsAloneLeader(mPartyNo - 1))
                                    {
                                        mSwordChangeBtn.gameObject.SetActive(false);
                                    }
                                }
                            }
                        }
                    }

                    //遠征のチェック
                    mExpedition = false;
                    // Any party holding the sword whose status is 2 marks it as on expedition and
                    // hides the button; 2 is the status value this class treats as expedition.
                    for (int partyNum = 0; partyNum < 4; ++partyNum)
                    {
                        for (int slotNum = 0; slotNum < 6; ++slotNum)
                        {

                            if (mSwordSerialId == FormationParty.mJsonParty[partyNum][slotNum])
                            {
                                if (int.Parse(FormationParty.mJsonStatus[(partyNum + 1).ToString()]["status"].ToString()) == 2)
                                {
                                    mExpedition = true;
                                    mSwordChangeBtn.gameObject.SetActive(false);
                                }
                            }

                        }
                    }

                    //単体での遠征チェック
                    status = int.Parse(mJsonSword[mSwordSerialId]["status"].ToString());

                    // The sword's own status is checked as well, so status 2 on the sword hides
                    // the button even when no party status is 2.
                    if (status == 2)
                    {
                        mSwordChangeBtn.gameObject.SetActive(false);
                        //装備タブ以外行かせないよう
                        //装備では遠征中とのタブのみで警告文を表示する処理
                        mExpedition = true;
                    }
                }

                // Runs for every entry, selected or not, so no select toggle stays on after the
                // scan.
                mScrollList.GetSwordObj(i).mSelectBtn.isOn = false;
            }

            //戻るボタン
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            // Registered even when no entry was on, so after any call the back key targets the
            // detail panel.
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(SwordDetailCloseBtn);
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(PlaySeSelect);
        }

        //パーティメンバーはリーダー格だけか
        //荷物持ちになる刀剣さんが見つかれば
        bool IsAloneLeader(int partyNum)
        {
            //リーダー格以外が居たらfalse
            for (int slotNum = 1; slotNum < 6; ++slotNum)
            {
                // Only slots 1 to 5 are checked and slot 0 is ignored, so an entirely empty party
                // also returns true.
                string member = FormationParty.mJsonParty[partyNum][slotNum];
                if (!string.IsNullOrEmpty(member))
                {
                    return false;
                }
            }
            return true;
        }

        //ロックボタン
        public void LockBtn()
        {
            // Like SwordSelectBtn, this finds the entry whose lock toggle is on, records it as the
            // selection and turns every lock toggle off afterwards.
            for (var i = 0; i < 6; ++i)
            {
                if (mScrollList.GetSwordObj(i).GetComponent<FormationPartyStatus>().mLockBtn.GetComponent<Toggle>().isOn)
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GetComponent<FormationParty>().mSelectSe);

                    mSelectId = i;
                    mSwordSerialId = GetComponent<SwordScrollList>().GetSelectSwordSerialId(i);

                    // The dictionary indexer is used, so a serial id missing from mLockStateList
                    // throws here instead of defaulting.
                    if (mLockStateList[mSwordSerialId] == 1)
                    {
                        mLockWarningPop.SetActive(true);
                        //ポップアップ表示状態に
                        SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
                        // Only the No handler is registered, so the back key cancels the unlock.
                        SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(LockWarningPopNoBtn);
                    }
                    else
                    {
                        StartCoroutine(LockSword());
                    }
                }
                mScrollList.GetSwordObj(i).GetComponent<FormationPartyStatus>().mLockBtn.GetComponent<Toggle>().isOn = false;
            }
        }

        //刀剣込みのAPIたたき
        private IEnumerator LockSword()
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("serial_id", mSwordSerialId);

            ToukenAppServerRequest req = new ToukenAppServerRequest(this);
            // Calls /sword/protect with the serial id; the local state changes only after the
            // response has been received and passed to ErrorCheck.
            yield return StartCoroutine(req.api("/sword/protect", param, false));
            ErrorCheck.ErrorStatusCheck(req.getReceiveJsonData());

            // Toggles 0 to 1 and 1 to 0, leaving any other value alone; the entry at mSelectId
            // then gets sprites for the new value.
            if (mLockStateList[mSwordSerialId] == 0)
            {
                mLockStateList[mSwordSerialId] = 1;
            }
            else if (mLockStateList[mSwordSerialId] == 1)
            {
                mLockStateList[mSwordSerialId] = 0;
            }
            mScrollList.GetSwordObj(mSelectId).GetComponent<FormationPartyStatus>().mLockBtnIcon.sprite = mLockBtnIcon[mLockStateList[mSwordSerialId]];
            mScrollList.GetSwordObj(mSelectId).GetComponent<FormationPartyStatus>().mLockBtnBack.sprite = mLockBtnBack[mLockStateList[mSwordSerialId]];
        }

        //ロックポップアップのはい
        public void LockWarningPopYesBtn()
        {
            // The request keeps running in its coroutine while the popup is hidden at once and the
            // back key returns to list mode.
            StartCoroutine(LockSword());
            mLockWarningPop.SetActive(false);

            //通常操作モードに戻る
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(ReturnBtn);
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(PlaySeCancel);
        }

        //ロックポップアップのいいえ
        public void LockWarningPopNoBtn()
        {
            mLockWarningPop.SetActive(false);

            //通常操作モードに戻る
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(ReturnBtn);
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(PlaySeCancel);
        }

        //閉じるボタン
        public void SwordDetailCloseBtn()
        {
            mSwordDetail.SetActive(false);
            // The list is looked up on the object named ScriptObj and reloaded on every close of
            // the detail panel.
            GameObject.Find("ScriptObj").GetComponent<SwordScrollList>().Reload();

            //通常操作モードに戻る
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(ReturnBtn);
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(PlaySeCancel);
        }

        // 刀を変更する
        public void SwordChangeBtn()
        {
            StartCoroutine(ChangeSword());
        }

        // 刀を変更する
        private IEnumerator ChangeSword()
        {
            // The mask stays up across the server call and the voice load, and is lowered only at
            // the end of the coroutine.
            SceneManager.Instance.Mask.SetActive(true);
            Dictionary<string, string> param = new Dictionary<string, string>();
            // The server takes 1-based party and slot numbers, so mPartyId 0 and mMemberId 2 are
            // sent as 1 and 3.
            param.Add("party_no", (FormationParty.mPartyId + 1).ToString());
            param.Add("order", (FormationParty.mMemberId + 1).ToString());
            param.Add("serial_id", mSwordSerialId);
            ToukenAppServerRequest req = new ToukenAppServerRequest(this);
            JsonData json;

            // Until the equip tutorial step is complete, the swap goes through /tutorial/party and
            // the returned tutorial progress is stored in PlayerData.
            if (!Tutorial.Tutorial.isCompelte((uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial,Tutorial.Tutorial.TUTORIAL_EQUIP))
            {
                yield return StartCoroutine(req.api("/tutorial/party", param, false));
                json = req.getReceiveJsonData();

                SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial = int.Parse(json["tutorial"].ToString());
            }
            else
            {
                yield return StartCoroutine(req.api("/party/setsword", param, false));
                json = req.getReceiveJsonData();
            }

            ErrorCheck.ErrorStatusCheck(json);

            // The edited slot is written locally first, then every slot of all four parties is
            // rebuilt from the response.
            FormationParty.mJsonParty[FormationParty.mPartyId][FormationParty.mMemberId] = mSwordSerialId;

            for (int i = 1; i <= 4; ++i)
            {
                for (int j = 1; j <= 6; ++j)
                {
                    FormationParty.mJsonParty[i - 1][j - 1] = string.Empty;
                    // The response is an array of four parties whose slot objects are keyed "1" to
                    // "6"; a null serial_id leaves the slot as an empty string. Example:
                    // json[1]["slot"]["3"]["serial_id"] fills mJsonParty[1][2].
                    if (json[i - 1]["slot"][j.ToString()]["serial_id"] != null)
                    {
                        FormationParty.mJsonParty[i - 1][j - 1] = json[i - 1]["slot"][j.ToString()]["serial_id"].ToString();
                    }
                }
            }

            // Redraws the edited party using its status entry from mJsonStatus.
            GetComponent<FormationParty>().SetPartyInfo(FormationParty.mJsonStatus[(FormationParty.mPartyId + 1).ToString()]);

            //秘書刀剣情報更新
            GetComponent<FormationParty>().mConfPlayer.secretary_serial_id = int.Parse(FormationParty.mJsonParty[0][0]);
            // Party 1's slot 0 serial id is also the key for the sword id and hp values copied
            // into the player config here.
            GetComponent<FormationParty>().mConfPlayer.secretary = int.Parse(mJsonSword[FormationParty.mJsonParty[0][0]]["sword_id"].ToString());
            GetComponent<FormationParty>().mConfPlayer.secretary_hp = int.Parse(mJsonSword[FormationParty.mJsonParty[0][0]]["hp"].ToString());
            GetComponent<FormationParty>().mConfPlayer.secretary_hp_max = int.Parse(mJsonSword[FormationParty.mJsonParty[0][0]]["hp_max"].ToString());

            var page_no = GetComponent<SwordScrollList>().GetPageNo();
            // mSelectPage is set to -1 before SetPageNo is called with the page just read, so the
            // stored page differs from the requested one at that call.
            GetComponent<SwordScrollList>().mSelectPage = -1;
            GetComponent<SwordScrollList>().SetPageNo(page_no);

            // ReturnBtn switches back to the party page; SwordDetailCloseBtn then hides the detail
            // panel, reloads the list and leaves ReturnBtn and PlaySeCancel as the back-key
            // callbacks.
            ReturnBtn();
            SwordDetailCloseBtn();

            //刀剣セリフ再生
            int swordId = int.Parse(mJsonSword[mSwordSerialId]["sword_id"].ToString());
            var voice_path = VoicePathUtil.GetVoicePath("Formation", swordId, 18); //18 装備
            if (FormationParty.mMemberId == 0)
            {
                //部隊長への装備時
                voice_path = VoicePathUtil.GetVoicePath("Formation", swordId, 19); //19 装備(部隊長)
            }

            List<string> BundleList = new List<string>();
            BundleList.Add(voice_path);

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));

            // The clip is fetched by the same path that was requested and plays before the mask is
            // lowered.
            var voice = Assets[voice_path] as AudioClip;
            SoundManager.Instance.PlayVoice(voice);

            SceneManager.Instance.Mask.SetActive(false);
        }

        // 装備ボタンを押した
        public void SwordEquipBtn()
        {
            GetComponent<FormationEquip>().Initialize();

            // Same rule as in SwordSelectBtn: status 1 outside any party, else the status of the
            // sword's party.
            var status = 1;
            if (mPartyNo != 0)
            {
                status = int.Parse(FormationParty.mJsonStatus[mPartyNo.ToString()]["status"].ToString());
            }

            GetComponent<FormationEquip>().EquipStatusCopy(mScrollList.GetSwordObj(mSelectId),
                mJsonSword[mSwordSerialId], status);

            // mExpedition is only raised here, never cleared, so it keeps SwordSelectBtn's result
            // and also picks up the sword's own status 2.
            status = int.Parse((mJsonSword[mSwordSerialId]["status"].ToString()));
            if (status == 2)
            {
                mExpedition = true;
            }
            GetComponent<FormationEquip>().SetNotEquipAction(mExpedition);

            GetComponent<FormationParty>().mEquipUI.SetActive(true);

            StartCoroutine(GetComponent<FormationParty>().SetCardImageAssetBundle(
                GetComponent<FormationEquip>().mEquipChara,
                int.Parse(mJsonSword[mSwordSerialId]["sword_id"].ToString()),
                mJsonSword[mSwordSerialId]));

            //戻るボタン
            SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
            // The back key now closes the equip view through FormationEquip.CloseBtn.
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(GetComponent<FormationEquip>().CloseBtn);
            SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(PlaySeCancel);
        }

        // 刀のIDリストを作る
        private void SetSwordIdList()
        {
            // Cleared first so repeated calls do not pile up; ids follow the dictionary's
            // enumeration order.
            mSwordIdList.Clear();

            foreach (var j in mJsonSword.Values)
            {
                if (j["serial_id"].ToString() == FormationParty.mJsonParty[FormationParty.mPartyId][FormationParty.mMemberId])
                {
                    continue;
                }
                mSwordIdList.Add(j["serial_id"].ToString());
            }
        }

        //刀に関する見栄え更新処理
        public void SetSwordDisp(GameObject member, JsonData json)
        {
            //ロック周りの見栄えのセット
            member.GetComponent<FormationPartyStatus>().mLockBtnIcon.sprite = mLockBtnIcon[mLockStateList[json["serial_id"].ToString()]];
            // Both lock sprites are picked by this sword's lock state, 0 or 1.
            member.GetComponent<FormationPartyStatus>().mLockBtnBack.sprite = mLockBtnBack[mLockStateList[json["serial_id"].ToString()]];

            //編成画面での所属を示すパーティ番号周りの見栄えのセット
            GetStatus(member).mPartyNumObj.SetActive(false);
            // The badge stays hidden unless some party holds the id. mPartyNum is indexed by the
            // 0-based party, and with several matches the last party's sprite remains.
            for (int i = 0; i < 4; ++i)
            {
                for (int j = 0; j < 6; ++j)
                {
                    if (json["serial_id"].ToString() == FormationParty.mJsonParty[i][j])
                    {
                        GetStatus(member).mPartyNum.sprite = mPartyNum[i];
                        GetStatus(member).mPartyNumObj.SetActive(true);
                    }
                }
            }
        }

        private FormationStatus GetStatus(GameObject obj)
        {
            return obj.GetComponent<FormationStatus>();
        }

        private SwordInfoSprite SwordInfo()
        {
            return GetComponent<FormationParty>().mSwordInfo;
        }

        //決定音
        public void PlaySeSelect()
        {
            GetComponent<FormationParty>().PlaySeSelect();
        }

        //キャンセル音
        public void PlaySeCancel()
        {
            GetComponent<FormationParty>().PlaySeCancel();
        }
    }
}
