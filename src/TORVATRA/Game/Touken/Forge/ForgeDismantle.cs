/*
 * Runs the dismantle screen. InitSwordIdList collects the swords that may be dismantled into a
 * static list and hands it to SwordScrollList. SelectBtn finds the tapped row among the six shown,
 * fills its popup and remembers the row index and serial id. DismantleStartBtn uses those
 * remembered values, asking for confirmation first for higher-level swords. DismantleStart sends
 * the request and copies the returned resources into the player data. It then waits for the popup
 * to go away and rebuilds the list on the same page. sortFixTap clears the remembered selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Error;

namespace TORVATRA.Game.Touken.Forge
{
	public class ForgeDismantle : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// Static, so the list outlives each instance and each re-enable. InitSwordIdList rebuilds
		/// it, and each finished dismantle removes one id from it.
		/// </summary>
		public static List<string> mSwordIdList = new List<string>();		//クラスベリファイ済みの刀剣ID管理用
		public ForgeData mForgeData;

		public GameObject mLvWarningPop;			// レベル分解の際に出現するポップアップ
		public GameObject mDisStartBtn;

		//戦線配置済みの配列番号
		int mSelectId;
		//分解対象の刀ID(serial_id)
		string mSwordSerialId;

		/// <summary>
		/// The start button stays hidden until a sword is selected, and SetSwordDisp becomes the
		/// scroll list's display callback.
		/// </summary>
		private void OnEnable()
		{
			mDisStartBtn.SetActive(false);
			GetComponent<SwordScrollList>().mSetSwordInfo = new SwordScrollList.SET_SWORD_DISP_FUNC(SetSwordDisp);
		}

		//戻るボタン
		public void ReturnBtn()
		{

		}

		//ステータス変更ボタン
		public void StatusChangeBtn()
		{
			GetComponent<SwordScrollList>().StatusChange();
		}

		//並べ替え
		public void SortBtn()
		{

		}

		//刀選択ボタン
		public void SelectBtn()
		{
			// A row whose toggle is on is the tapped one. Each such row is handled and its toggle
			// is then turned off, so if several were on, the last one sets mSelectId.
			for (int i = 0; i < 6; ++i)
			{
				GameObject objWk = GetComponent<SwordScrollList>().GetSwordObj(i).gameObject;

				if (objWk.GetComponent<FormationStatus>().mSelectBtn.isOn)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GetComponent<ForgeStatus>().mSelectSe);
					for (int j = 0; j < 6; ++j)
					{
						// Closes the open popups of the other rows. The tapped row is skipped here
						// because its toggle is still on.
						if (!GetComponent<SwordScrollList>().GetSwordObj(j).mSelectBtn.isOn && GetComponent<SwordScrollList>().GetSwordObj(j).GetComponent<ForgeDisStatus>().mDisStatus.DisSelectFlg)
						{
							//既にポップアップが開いてるなら閉じる
							GetComponent<SwordScrollList>().GetSwordObj(j).GetComponent<ForgeDisStatus>().mDisStatus.SwordDetailClose();
						}
					}
					mSelectId = i;
					mSwordSerialId = GetComponent<SwordScrollList>().GetSelectSwordSerialId(mSelectId);
					mDisStartBtn.SetActive(true);

					// Throws if the serial id is missing from the forge data or its sword_id is
					// not numeric.
					int sword_id = int.Parse(mForgeData.Forge.sword[mSwordSerialId].sword_id);
					//消費鋼材コスト設定
					objWk.GetComponent<ForgeDisStatus>().mDisPopMaterial[0].text = Master.SwordMasterTable.getData(sword_id).Get_charcoal.ToString();
					// The costs shown are the master table's charcoal, steel, coolant and file
					// values for this sword_id, in slots 0 to 3.
					objWk.GetComponent<ForgeDisStatus>().mDisPopMaterial[1].text = Master.SwordMasterTable.getData(sword_id).Get_steel.ToString();
					objWk.GetComponent<ForgeDisStatus>().mDisPopMaterial[2].text = Master.SwordMasterTable.getData(sword_id).Get_coolant.ToString();
					objWk.GetComponent<ForgeDisStatus>().mDisPopMaterial[3].text = Master.SwordMasterTable.getData(sword_id).Get_file.ToString();
					objWk.GetComponent<ForgeDisStatus>().mDisPopGrayMaterial[0].text = objWk.GetComponent<ForgeDisStatus>().mDisPopMaterial[0].text;
					objWk.GetComponent<ForgeDisStatus>().mDisPopGrayMaterial[1].text = objWk.GetComponent<ForgeDisStatus>().mDisPopMaterial[1].text;
					objWk.GetComponent<ForgeDisStatus>().mDisPopGrayMaterial[2].text = objWk.GetComponent<ForgeDisStatus>().mDisPopMaterial[2].text;
					objWk.GetComponent<ForgeDisStatus>().mDisPopGrayMaterial[3].text = objWk.GetComponent<ForgeDisStatus>().mDisPopMaterial[3].text;

					//objにデータを格納
					//キャラフェイス
					objWk.GetComponent<ForgeDisStatus>().mCharaFace.enabled = objWk.GetComponent<FormationStatus>().mCharaFace.GetComponent<Image>().enabled;
					objWk.GetComponent<ForgeDisStatus>().mCharaFace.sprite = objWk.GetComponent<FormationStatus>().mCharaFace.GetComponent<Image>().sprite;
					//刀種アイコン背景
					objWk.GetComponent<ForgeDisStatus>().mSwordTypeBack.sprite = objWk.GetComponent<FormationStatus>().mSwordTypeBack.GetComponent<Image>().sprite;
					//刀種アイコン名
					objWk.GetComponent<ForgeDisStatus>().mSwordTypeName.sprite = objWk.GetComponent<FormationStatus>().mSwordTypeName.GetComponent<Image>().sprite;
					//キャラ背景
					objWk.GetComponent<ForgeDisStatus>().mCharaBack.sprite = objWk.GetComponent<FormationStatus>().mCharaBack.GetComponent<Image>().sprite;

					objWk.GetComponent<ForgeDisStatus>().mCharaName.text = objWk.GetComponent<FormationStatus>().mCharaName.text;
					objWk.GetComponent<ForgeDisStatus>().mSwordTypeNameText.text = objWk.GetComponent<FormationStatus>().mSwordTypeNameText.text;
					objWk.GetComponent<ForgeDisStatus>().mLv.text = objWk.GetComponent<FormationStatus>().mLv.text;
					//hp
					objWk.GetComponent<ForgeDisStatus>().mHpText.text = objWk.GetComponent<FormationStatus>().mHpText.text;
					objWk.GetComponent<ForgeDisStatus>().mHpGauge.GetComponent<Image>().fillAmount = objWk.GetComponent<FormationStatus>().mHpGauge.GetComponent<Image>().fillAmount;
					//exp
					objWk.GetComponent<ForgeDisStatus>().mExpGauge.GetComponent<Image>().fillAmount = objWk.GetComponent<FormationStatus>().mExpGauge.GetComponent<Image>().fillAmount;

					// The bound is the popup's rarity count, so FormationStatus.mRarity needs at
					// least that many entries.
					for (int k = 0; k < objWk.GetComponent<ForgeDisStatus>().mRarity.Length; k++)
					{
						objWk.GetComponent<ForgeDisStatus>().mRarity[k].gameObject.SetActive(objWk.GetComponent<FormationStatus>().mRarity[k].gameObject.activeSelf);
					}
					objWk.GetComponent<ForgeDisStatus>().mRankUp.SetActive(objWk.GetComponent<FormationStatus>().mRankUp.activeSelf);

					objWk.GetComponent<ForgeDisStatus>().mDisStatus.DisDetailPopCheck();

					// Turning the toggle off keeps a later SelectBtn from treating this row as
					// tapped again.
					objWk.GetComponent<FormationStatus>().mSelectBtn.isOn = false;

					// After clearing, two callbacks are registered: closing the start button, then
					// closing this row's popup.
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(DisPopCloseBtn);
					SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(objWk.GetComponent<ForgeDisStatus>().mDisStatus.SwordDetailClose);

				}
			}
		}

		//解体ボタン
		public void DismantleStartBtn()
		{
			// Level 2 or above must pass the warning popup first; level "5" gives 5 >= 2, so the
			// popup opens, while level "1" dismantles at once.
			if (int.Parse(mForgeData.Forge.sword[mSwordSerialId].level) >= 2)
			{
				mLvWarningPop.SetActive(true);
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(LvWarningPopNoBtn);
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(GetComponent<ForgeStatus>().PlaySeSelect);
			}
			else {
				StartCoroutine(DismantleStart());
			}
		}

		IEnumerator DismantleStart()
		{
			// The lock layer stays active from here until the popup has gone, near the end of this
			// coroutine.
			GetComponent<ForgeStatus>().mForge.CreateStartLockLayerObj.SetActive(true);
			GetComponent<SwordScrollList>().GetSwordObj(mSelectId).GetComponent<ForgeDisStatus>().mDisStatus.DisStartBtnFunc();
			mDisStartBtn.SetActive(false);

			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("serial_id", mSwordSerialId);
			ToukenAppServerRequest req = new TORVATRA.Game.Touken.Common.ToukenAppServerRequest(this);
			// Only serial_id is sent; the coroutine waits here until the request finishes.
			yield return StartCoroutine(req.api("/sword/dismantle", param, false));
			JsonData json = req.getReceiveJsonData();
			ErrorCheck.ErrorStatusCheck(req.getReceiveJsonData());
			// The player's four totals are replaced by the response's resource values, parsed as
			// ints.
			GetComponent<ForgeStatus>().mConfPlayer.charcoal = int.Parse(json["resource"]["charcoal"].ToString());
			GetComponent<ForgeStatus>().mConfPlayer.steel = int.Parse(json["resource"]["steel"].ToString());
			GetComponent<ForgeStatus>().mConfPlayer.coolant = int.Parse(json["resource"]["coolant"].ToString());
			GetComponent<ForgeStatus>().mConfPlayer.file = int.Parse(json["resource"]["file"].ToString());
			// A non-empty item_id indexes the player's item counts and adds one; item_id "3" makes
			// item[3] one larger.
			if (mForgeData.Forge.sword[mSwordSerialId].item_id != null && mForgeData.Forge.sword[mSwordSerialId].item_id != string.Empty)
			{
				GetComponent<ForgeStatus>().mConfPlayer.item[int.Parse(mForgeData.Forge.sword[mSwordSerialId].item_id)] = GetComponent<ForgeStatus>().mConfPlayer.item[int.Parse(mForgeData.Forge.sword[mSwordSerialId].item_id)] + 1;
			}
			GetComponent<HeaderContentsManager>().UpdateContents();

			// Polls once per frame until the popup's Oya object is no longer active in the
			// hierarchy. The list is therefore rebuilt only after the popup is gone.
			while (GetComponent<SwordScrollList>().GetSwordObj(mSelectId).GetComponent<ForgeDisStatus>().mDisStatus.Oya.activeInHierarchy)
			{
				yield return null;
			}
			GetComponent<ForgeStatus>().mForge.CreateStartLockLayerObj.SetActive(false);
			GetComponent<ForgeStatus>().mForge.CharaNum--;

			mSwordIdList.Remove(mSwordSerialId);
			// The page number is saved before SetIdList and restored after it, so the player stays
			// on the same page.
			int page_no = GetComponent<SwordScrollList>().GetPageNo();
			GetComponent<SwordScrollList>().SetIdList(mSwordIdList);
			GetComponent<SwordScrollList>().SetPageNo(page_no);

			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		/// <summary>
		/// Hides the start button and clears all back-key callbacks.
		/// </summary>
		public void DisPopCloseBtn()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GetComponent<ForgeStatus>().mSelectSe);
			mDisStartBtn.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		/// <summary>
		/// Confirming closes the warning, clears the back key and runs the same coroutine as a
		/// low-level dismantle.
		/// </summary>
		public void LvWarningPopYesBtn()
		{
			mLvWarningPop.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			StartCoroutine(DismantleStart());
		}

		/// <summary>
		/// Declining restores the same two back-key callbacks that SelectBtn set, so the back key
		/// again closes the start button and popup.
		/// </summary>
		public void LvWarningPopNoBtn()
		{
			mLvWarningPop.SetActive(false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();

			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(DisPopCloseBtn);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(GetComponent<SwordScrollList>().GetSwordObj(mSelectId).GetComponent<ForgeDisStatus>().mDisStatus.SwordDetailClose);
		}

		/// <summary>
		/// A sword is kept unless its serial_id is in any party slot or in any of the six duty ids,
		/// or its status is not "0", or protect is "1". Setting check_id to the id marks it as left
		/// out, and kept ids stay in JSON order. Example: a sword "12" in a slot gets check_id "12"
		/// and is skipped. A sword "13" with status "0" and protect "0" that is found nowhere keeps
		/// check_id "" and is added.
		/// </summary>
		public void InitSwordIdList(JsonData json)
        {

            mSwordIdList.Clear();
            for (int i = 0; i < json["sword"].Count; i++)
            {
                string id = json["sword"][i]["serial_id"].ToString();
                string check_id = "";

                foreach (string key in mForgeData.Forge.party.Keys)
                {
                    foreach (string key02 in mForgeData.Forge.party[key].slot.Keys)
                    {
                        if (mForgeData.Forge.party[key].slot[key02].serial_id == id)
                        {
                            check_id = id;
                        }
                    }
                }

				string[] dutys = { mForgeData.Forge.duty.horse_id1, mForgeData.Forge.duty.horse_id2,
								mForgeData.Forge.duty.field_id1, mForgeData.Forge.duty.field_id2,
								mForgeData.Forge.duty.bout_id1, mForgeData.Forge.duty.bout_id2 };
                for (int ii = 0; ii < dutys.Length; ii++ )
                {
                    if (dutys[ii] != null && dutys[ii] == id)
                    {
                        check_id = id;
                    }
                }

                // Needs an entry in Forge.sword for every serial id the JSON lists, and a non-null
                // duty above.
                if (mForgeData.Forge.sword[id].status != "0")
                {
                    check_id = id;
                }

                if (mForgeData.Forge.sword[id].protect == "1")
                {
                    check_id = id;
                }
            
                //クラスベリファイされていないならば追加する
                if (check_id != id)
                {
                    mSwordIdList.Add(id);
                }
            }
            GetComponent<SwordScrollList>().SetIdList(mSwordIdList);
        }

		//ステータス画面に渡すjosnデータ用メソッド
		public void SetSwordDisp(GameObject member, JsonData json)
		{
			//戦線配置ステータスを、縦を小さくして表示させないようにする
			GetComponent<SwordScrollList>().GetSwordObj(mSelectId).GetComponent<ForgeDisStatus>().mDisStatus.DisDetailPopRect.localScale = new Vector3(1, 0, 1);

			// Called by the scroll list when a row is displayed. The member and json arguments are
			// not used. It flattens the popup of the row at mSelectId to zero height and hides the
			// start button.
			mDisStartBtn.SetActive(false);
		}

		/// <summary>
		/// Resets the selection to row 0 with no serial id. It then closes, without animation, any
		/// open popup on a row whose toggle is off. It returns early without a SwordScrollList and
		/// skips empty rows.
		/// </summary>
		public void sortFixTap()
		{
			mDisStartBtn.SetActive(false);
			mSelectId = 0;
			mSwordSerialId = null;

			if (GetComponent<SwordScrollList>() == null) return;

			for (int i = 0; i < 6; ++i)
			{
				if (GetComponent<SwordScrollList>().GetSwordObj(i) == null) continue;
				if (!GetComponent<SwordScrollList>().GetSwordObj(i).mSelectBtn.isOn && GetComponent<SwordScrollList>().GetSwordObj(i).GetComponent<ForgeDisStatus>().mDisStatus.DisSelectFlg)
				{
					//既にポップアップが開いてるなら閉じる
					GetComponent<SwordScrollList>().GetSwordObj(i).GetComponent<ForgeDisStatus>().mDisStatus.SwordDetailCloseNoAnim();
				}
			}
		}
	}
}
