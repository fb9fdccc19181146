/*
 * Drives a recovery popup for a formation party. Initialize fills two item rows from the player's
 * item counts. UseBtn takes the toggled row, closes the popup and starts RecoveryAnime, which
 * posts the use to the server and writes the returned item count, swords and party info back into
 * shared formation state. All player and party data is read through the FormationParty component
 * on the same GameObject. Initialize must run before UseBtn, because Initialize is what fills
 * mItemObj.
 */
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Error;
using TORVATRA.Game.Touken.Shop;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Formation
{
	public class FormationRecovery : TORVATRAMonoBehaviour
	{
		private const string ANIME_NAME_RECOVERY_ = "Base Layer.FatigueRecoAnim";

		public ShopItemData mShopItemData;

		public GameObject mItemParent;

		/// <summary>
		/// Holds one entry per id in Initialize's itemIds; it stays null until Initialize has run.
		/// </summary>
		private FormationRecoveryItemInfo[] mItemObj;

		/// <summary>
		/// Static, so it keeps its value across instances; ShopBtn sets it to true and nothing in
		/// this class resets it.
		/// </summary>
		public static bool convenientTool = false;

		public void Initialize()
		{
			base.GetComponent<FormationParty>().mItemUse.SetActive(value: false);
			int[] itemIds = new int[2] { 3, 17 };
			mItemObj = new FormationRecoveryItemInfo[itemIds.Length];
			for (int i = 0; i < itemIds.Length; i++)
			{
				// Child i of mItemParent is paired with itemIds[i], so the children must be
				// ordered to match and there must be at least two of them.
				mItemObj[i] = mItemParent.transform.GetChild(i).gameObject.GetComponent<FormationRecoveryItemInfo>();
				Text mNum = mItemObj[i].mNum;
				int count = this.GetComponent<FormationParty>().mConfPlayer.item[itemIds[i]];
				string countText = count.ToString();
				// mNumAfter previews the count after one use: a count of 5 shows 5 and 4, while a
				// count of 0 shows 0 and 0 and the toggle below is made non-interactive.
				mItemObj[i].mNumAfter.text = countText;
				mNum.text = countText;
				if (this.GetComponent<FormationParty>().mConfPlayer.item[itemIds[i]] > 0)
				{
					mItemObj[i].mNumAfter.text = (this.GetComponent<FormationParty>().mConfPlayer.item[itemIds[i]] - 1).ToString();
				}
				mItemObj[i].mUseBtn.interactable = (this.GetComponent<FormationParty>().mConfPlayer.item[itemIds[i]] > 0);
				mItemObj[i].mItemId = itemIds[i];
			}
		}

		public void CloseBtn()
		{
			this.GetComponent<FormationParty>().mRecoveryPop.SetActive(value: false);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		public void UseBtn()
		{
			int selectedItemId = -1;
			// If several toggles are on, each one plays the sound and is reset, and the last one
			// in array order decides which item is used.
			for (int i = 0; i < mItemObj.Length; i++)
			{
				if (mItemObj[i].mUseBtn.isOn)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.GetComponent<FormationParty>().mSelectSe);
					selectedItemId = mItemObj[i].mItemId;
					mItemObj[i].mUseBtn.isOn = false;
				}
			}
			// Nothing happens when no toggle is on, since -1 is not one of the listed item ids.
			if (selectedItemId >= 0)
			{
				CloseBtn();
				StartCoroutine(RecoveryAnime(selectedItemId));
			}
		}

		private IEnumerator RecoveryAnime(int item_id)
		{
			Dictionary<string, string> param = new Dictionary<string, string>();
			// mPartyId is zero-based, while the server parameter and the mJsonStatus keys use the
			// number plus one, so party 0 is sent as "1".
			param.Add("party_no", (FormationParty.mPartyId + 1).ToString());
			param.Add("consumable_id", item_id.ToString());
			ToukenAppServerRequest req = new ToukenAppServerRequest(this);
			yield return StartCoroutine(req.api("/item/recover", param, false));
			JsonData json = req.getReceiveJsonData();
			// The response goes through ErrorStatusCheck before any of its fields are read.
			ErrorCheck.ErrorStatusCheck(json);
			this.GetComponent<FormationParty>().mConfPlayer.item[item_id] = int.Parse(json["item"][item_id.ToString()]["num"].ToString());
			// Each sword in the response replaces the entry under its serial_id, so swords that
			// are not returned keep their old data.
			for (int i = 0; i < json["sword"].Count; i++)
			{
				FormationSword.mJsonSword[json["sword"][i]["serial_id"].ToString()] = json["sword"][i];
			}
			this.GetComponent<FormationParty>().SetPartyInfo(FormationParty.mJsonStatus[(FormationParty.mPartyId + 1).ToString()]);
			// The tag of the second node in the party scroll is parsed as an index into
			// mListParent; a non-numeric tag makes int.Parse throw.
			int list_no = int.Parse(this.GetComponent<FormationParty>().mScrollParty.NodeList[1].transform.tag);
			// Only item 17 plays the recovery animation; any other item just refreshes the data
			// above.
			if (item_id == 17)
			{
				GameObject[] soundObjs = GameObject.FindGameObjectsWithTag("PlaySound");
				foreach (GameObject soundObj in soundObjs)
				{
					if (soundObj.name.Contains("GetSword_Bgm"))
					{
						soundObj.GetComponent<AudioSource>().Stop();
						StartCoroutine(soundObj.GetComponent<PlayOneShot>().Destroy());
					}
				}
				this.GetComponent<FormationParty>().mItemUse.SetActive(value: true);
				Animator anime = this.GetComponent<FormationParty>().mListParent[list_no].GetComponent<Animator>();
				anime.enabled = true;
				anime.Play("Base Layer.FatigueRecoAnim", 0, 0f);
				// One frame is yielded so the Animator reports the newly played state before
				// normalizedTime is polled; the loop ends once it reaches 1, and then the Animator
				// is switched off again.
				yield return null;
				while (anime.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
				{
					yield return null;
				}
				anime.enabled = false;
			}
		}

		public void ShopBtn()
		{
			// Sets the item the shop should target and raises the static flag before opening the
			// Shop UI view.
			mShopItemData.WantedItemId = 3;
			convenientTool = true;
			SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("Shop", false);
		}
	}
}
