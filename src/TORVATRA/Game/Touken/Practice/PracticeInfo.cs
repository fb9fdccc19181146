/*
 * Shows the chosen opponent's party for practice. Each slot of the offer's enemy party "1" fills
 * one mOppSword view, and the members are summed into nine totals that animate nine gauges.
 * Initialize must run first: it fetches the sword info helper and zeroes the gauges that the
 * animation starts from. PartySelectBtn hands over to PracticeParty on the same object and
 * registers back-key callbacks for leaving party selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ViewHelper;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Formation;

namespace TORVATRA.Game.Touken.Practice
{
	public class PracticeInfo : TORVATRAMonoBehaviour {
		private const float GAUGE_VALUE_MAX_ = 500f;
		private const float GAUGE_VALUE_HANI_MAX_ = 50f;
		private const float GAUGE_VALUE_HEI_MAX_ = 200f;

		public Touken.API.PracticeData mPracticeData; //データコンテナ

		public Conf.SwordInfoSprite mSwordInfo;
		public FormationStatus[] mOppSword; //敵刀剣
		
		public Text[] mTotalStatus; //総合力表示
		public Image[] mTotalStatusGauge; //隊員状態表示
		private float[] mTotalStatusGaugeValue = new float[9];

		public void Initialize() {
			mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>
				.Instance.swordInfoSprite;
			// total status ゲージ非表示
			for(int i_ = 0; i_ < mTotalStatus.Length; ++i_) {
				mTotalStatusGauge[i_].fillAmount = 0.0f;
			}
		}

		/// <summary>
		/// 部隊一覧表示ボタン
		/// </summary>
		public void PartySelectBtn() {
			GetComponent<PracticeParty>().Initialize();
			GetComponent<PracticeParty>().SetDispParty();
			GetComponent<PracticeParty> ().PartySelectTab ();

			// Back key
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			// Two callbacks are registered after the reset: the formation select check on the
			// practice script, and the cancel sound from PracticeSelect.
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(GetComponent<PracticeParty>().mPracticeObj.GetComponent<PracticeScript>().FormationSelectOutCheck);
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(GetComponent<PracticeSelect>().PlaySeCancel);
		}
		
		/// <summary>
		/// 相手表示設定
		/// </summary>
		public void SetDispOppSword() {
			// There is one total per mTotalStatus text, and indices 0 to 8 are written below, so
			// at least nine texts are needed to match the nine gauge values.
			int[] total_status_value_list_ = new int[mTotalStatus.Length];
			// 敵部隊			
			for(int i_ = 0; i_ < mOppSword.Length; ++i_) {
				//中身がなくても追加されているので、serial_id==nullで判断
				if(mPracticeData.Offer.enemy_party["1"].slot[(i_ + 1).ToString()].serial_id == null) {
					// An empty slot hides its view's children and adds nothing to the totals.
					for(int j_ = 0; j_ < mOppSword[i_].gameObject.transform.childCount; ++j_) {
						mOppSword[i_].gameObject.transform.GetChild(j_).gameObject.SetActive(false);
					}
					continue;
				}
				for(int j_ = 0; j_ < mOppSword[i_].gameObject.transform.childCount; ++j_) {
					mOppSword[i_].gameObject.transform.GetChild(j_).gameObject.SetActive(true);
				}

				string serial_id = mPracticeData.Offer.enemy_party["1"].slot[(i_ + 1).ToString()].serial_id;
				API.Practice.cSword sword_data = mPracticeData.Offer.enemy_sword[serial_id];
				// The enemy's HP is shown as full, because hp is overwritten with hp_max before it
				// is displayed and before it is added to total 0.
				sword_data.hp = sword_data.hp_max; //偽装HP

				// SetSwordInfo takes JSON, so the typed sword is round-tripped through LitJson.
				// Here -1 and null are passed where the own-party view passes the party status and
				// the equip data.
				LitJson.JsonData json_data = LitJson.JsonMapper.ToObject(LitJson.JsonMapper.ToJson(sword_data));

				mSwordInfo.SetSwordInfo(mOppSword[i_].gameObject, -1, json_data, null);
				
				// total status加算
				// 機動・帰陣・索敵（・隠蔽）は素の値なので計算不要
				// 衝力値は　type・hp・体力
				int[] TYPE_PARAM = { 1, 1, 1, 1, 3, 1, 6 }; //刀種による衝力値の補正

				int sword_id_ = int.Parse(sword_data.sword_id);
				total_status_value_list_[0] += int.Parse(sword_data.hp);
				total_status_value_list_[1] += int.Parse(sword_data.atk);
				total_status_value_list_[2] += int.Parse(sword_data.mobile);
				total_status_value_list_[3] += int.Parse(sword_data.back);
				// Total 4 adds a weight per sword type, looked up at the master Type minus one.
				// For example, type 5 adds 3 and type 7 adds 6, and a type outside 1 to 7 throws.
				total_status_value_list_[4] += TYPE_PARAM[SwordMasterTable.getData(sword_id_).Type - 1];
				total_status_value_list_[5] += int.Parse(sword_data.loyalties);
				total_status_value_list_[6] += int.Parse(sword_data.scout);
				total_status_value_list_[7] += int.Parse(sword_data.hide);
				
				//装備反映 equip_serial_id [0-2]+horse
				string[] equip_serial_list_ = {
					mPracticeData.Offer.enemy_sword[serial_id].equip_serial_id1,
					mPracticeData.Offer.enemy_sword[serial_id].equip_serial_id2,
					mPracticeData.Offer.enemy_sword[serial_id].equip_serial_id3,
					mPracticeData.Offer.enemy_sword[serial_id].horse_serial_id,
				};
				for(int i__ = 0; i__ < equip_serial_list_.Length; ++i__) {
					// Null equipment or horse ids are skipped; each present one adds its master
					// Soldier value to total 8.
					if(equip_serial_list_[i__] == null) {
						continue;
					}
					int equip_id_ = int.Parse(mPracticeData.Offer.enemy_equip[equip_serial_list_[i__]].equip_id);
					total_status_value_list_[8]	+= EquipMasterTable.getData(equip_id_).Soldier;
				}
			}
			for(int i_ = 0; i_ < total_status_value_list_.Length; ++i_) {
				mTotalStatus[i_].text = total_status_value_list_[i_].ToString();
				// Each gauge target is its total divided by 500, so an HP total of 250 fills half
				// the gauge.
				mTotalStatusGaugeValue[i_] = total_status_value_list_[i_] / GAUGE_VALUE_MAX_;
			}
			// After this scaling, a type weight total of 10 gives 10 / 500 * 15 = 0.3.
			mTotalStatusGaugeValue[4] *= 15.0f; //衝力値必要最大が200なので
			mTotalStatusGaugeValue[8] *= 1.8f;

			StartCoroutine(TotalStatusGaugeAction());
		}
		/// <summary>
		/// TotalStatus(能力値)ゲージ
		/// </summary>
		/// <returns></returns>
		private IEnumerator TotalStatusGaugeAction() {
			float[] gauge_init = new float[mTotalStatus.Length];
			float[] gauge_plus = new float[mTotalStatus.Length];
			float[] gauge_end = new float[mTotalStatus.Length];
			for(int i_ = 0; i_ < gauge_plus.Length; ++i_) {
				gauge_init[i_] = mTotalStatusGauge[i_].fillAmount;
				// Each gauge moves one thirtieth of its distance per frame, so the animation takes
				// about 30 frames. For example, going from 0 to 0.6 moves 0.02 per frame.
				gauge_plus[i_] = (mTotalStatusGaugeValue[i_] - mTotalStatusGauge[i_].fillAmount) / 30.0f;
				gauge_end[i_] = (mTotalStatusGaugeValue[i_] - mTotalStatusGauge[i_].fillAmount)
					* (mTotalStatusGaugeValue[i_] - mTotalStatusGauge[i_].fillAmount);
			}
			while(true) { //fillamount全て変化した時
				for(int i_ = 0; i_ < mTotalStatusGauge.Length; ++i_) {
					mTotalStatusGauge[i_].fillAmount += gauge_plus[i_];
				}

				// Only gauge 0 decides when to stop, and it compares squared distances so the same
				// test works for rising and falling gauges. When it passes, all gauges snap to
				// their exact targets.
				if((mTotalStatusGauge[0].fillAmount - gauge_init[0])
				   * (mTotalStatusGauge[0].fillAmount - gauge_init[0])
				   >= gauge_end[0]) { //各ゲージ割合n乗は計算の必要なし
					for(int i_ = 0; i_ < mTotalStatusGauge.Length; ++i_) {
						mTotalStatusGauge[i_].fillAmount = mTotalStatusGaugeValue[i_];
					}
					yield break;
				}
				yield return null;
			}
		}
	}
}
