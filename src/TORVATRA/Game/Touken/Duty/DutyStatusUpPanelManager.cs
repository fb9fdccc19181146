/*
 * Fills the expedition result view. Each slot, in horse, field and bout pair order, shows its
 * sword and its stat increase from the result JSON. A slot with no sword hides its background and
 * all of its stat markers.
 */
using UnityEngine;
using UnityEngine.UI;

using LitJson;

using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Duty;
using TORVATRA.Game.Touken.Formation;

/*!
	@brief		遠征結果
	
	@date		2014/01/08
	@version	1.0
*/
namespace TORVATRA.Game.Touken.Duty
{
public class DutyStatusUpPanelManager : TORVATRAMonoBehaviour {
	
	public TORVATRA.Game.Touken.Conf.SwordInfoSprite mSwordInfo;
	public GameObject[] mStatus;

	public void SetDispInfo (JsonData json)
	{
		mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;

		// Keys follow slot order, so mStatus must hold at most six entries; each value is a serial
		// id used to look up json["sword"] and json["param"].
		string[] key_tbl = { "horse_id1", "horse_id2", "field_id1", "field_id2", "bout_id1", "bout_id2" };
		for (int stage_id = 0; stage_id < mStatus.Length; ++stage_id) {
			if (json [key_tbl [stage_id]] == null) {
				mStatus [stage_id].GetComponent<FormationStatus> ().mCharaBack.gameObject.SetActive (false);
				for (int index = 0; index < mStatus[stage_id].GetComponent<DutyStatusUpPanel>().mMax.Length; ++index) {
					mStatus[stage_id].GetComponent<DutyStatusUpPanel>().mMax[index].SetActive(false);
					mStatus[stage_id].GetComponent<DutyStatusUpPanel>().mPlus[index].gameObject.SetActive(false);
					mStatus[stage_id].GetComponent<DutyStatusUpPanel>().mUpStatus[index].gameObject.SetActive(false);
				}
				continue;
			}

			mStatus [stage_id].GetComponent<FormationStatus> ().mCharaBack.gameObject.SetActive (true);
			for (int index = 0; index < mStatus[stage_id].GetComponent<DutyStatusUpPanel>().mMax.Length; ++index) {
				mStatus[stage_id].GetComponent<DutyStatusUpPanel>().mMax[index].SetActive(true);
				mStatus[stage_id].GetComponent<DutyStatusUpPanel>().mPlus[index].gameObject.SetActive(true);
				mStatus[stage_id].GetComponent<DutyStatusUpPanel>().mUpStatus[index].gameObject.SetActive(true);
			}
			// The sword entry is looked up by the slot's serial id.
			mSwordInfo.SetSwordInfo(mStatus[stage_id], -1, json["sword"][json[key_tbl [stage_id]].ToString()], null, true);

			DutyStatusUpPanel panel = mStatus [stage_id].GetComponent<DutyStatusUpPanel> ();
			for (int index = 0; index < panel.mMax.Length; ++index) {
				// A row is flagged when up_type equals stage_id / mMax.Length * 2 + index + 1,
				// using integer division. With two rows, stage 3 gives 3 / 2 * 2 = 2, so rows 0
				// and 1 match up_type 3 and 4. A flagged row shows the max marker when is_max is
				// true, and otherwise the plus mark and the value.
				bool flg = int.Parse (json ["param"] [json [key_tbl [stage_id]].ToString ()] ["up_type"].ToString ()) == stage_id / panel.mMax.Length * 2 + index + 1;
				panel.mUpStatus [index].text = json ["param"] [json [key_tbl [stage_id]].ToString ()] ["up_value"].ToString ();
				panel.mMax [index].SetActive (bool.Parse (json ["param"] [json [key_tbl [stage_id]].ToString ()] ["is_max"].ToString ()) ? flg : false);
				panel.mPlus [index].gameObject.SetActive (flg && panel.mMax [index].activeSelf == false);
				panel.mUpStatus [index].gameObject.SetActive (flg && panel.mMax [index].activeSelf == false);
			}
		}
	}
}
}
