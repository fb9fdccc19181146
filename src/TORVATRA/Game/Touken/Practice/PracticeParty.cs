/*
 * Drives the own-party picker for practice. A three-node scroll list shows the selected party in
 * the middle with its neighbours to the left and right, and nine totals with gauges summarise the
 * middle party. Initialize caches the member views and resets the selection to party 0. Update
 * then polls the tab toggles every frame, and a changed tab, or a scroll callback through
 * AddFuncSetSwordDisp, updates mSelectParty and redraws through SetDispParty. BattleStart fades
 * out, swaps the practice object for the pre-battle object and disables the back key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Formation;

namespace TORVATRA.Game.Touken.Practice  {
	public class PracticeParty : TORVATRAMonoBehaviour {
		//update番号
		private const int UPDATE_RNO_MAIN_ = 0;
		
		//スクロールリスト
		private const int NODE_LEFT_ = 0;
		/// <summary>
		/// These are the NodeList indices, also used as the loop index in SetDispParty: 0 is the
		/// left neighbour, 1 the selected party, 2 the right neighbour.
		/// </summary>
		private const int NODE_MAIN_ = 1;
		private const int NODE_RIGHT_ = 2;
		
		//能力値表示バー最大
		private const float GAUGE_VALUE_MAX_ = 500f;

		//部隊状況
		private const string PARTY_STATUS_TEXT_EXPEDITION_ = "部隊が遠征中のため出陣できません。";
		private const string PARTY_STATUS_TEXT_REPAIR_ = "手入中の刀剣男士がいるため演練できません。";
		private const string PARTY_STATUS_TEXT_DAMAGE_ = "部隊長が重傷のため出陣できません。";
		private const string PARTY_STATUS_TEXT_LEAVE_ = "修行中の刀剣男士がいるため出陣できません。";
		
		public Touken.API.PracticeData mPracticeData; //データコンテナ
		
		public Conf.SwordInfoSprite mSwordInfo;
		public GameObject mPracticeObj;
		public GameObject mBattleBeforeObj;
		public GameObject mPartySelectPop; //選択窓
		
		public GameObject mBattleStartBtn; //戦闘開始ボタン
		public Text mPartyStatusText;
		public Toggle[] mTab; //部隊タブ
		public GameObject[] mTabNot; //部隊存在確認
		public ListScroll mScrollParty; //スクロールリスト
		public GameObject[] mListParent; //体勢親

		public Text[] mTotalStatus; //総合力表示
		public Image[] mTotalStatusGauge; //隊員状態表示

		/// <summary>
		/// This holds three rows of six member views, filled by Initialize from mListParent.
		/// SetDispParty picks a row by each node's tag, not by the party number.
		/// </summary>
		private FormationStatus[,] mPartyObj = new FormationStatus[3, 6];//部隊部隊員s

		private float[] mTotalStatusGaugeValue = new float[9]; //9項目に再設定
		
		/// <summary>
		/// It is zero-based and static, so PracticeBattleBefore reads it directly. The data
		/// dictionaries are keyed by this value plus one, as a string.
		/// </summary>
		public static int mSelectParty; //選択部隊番号
		/// <summary>
		/// SetDispParty treats any party number at or above this value as absent.
		/// </summary>
		public static int mPartyMax; //所持部隊数

		private int mRNo; //Update管理番号



		public void Initialize() {
			mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>
				.Instance.swordInfoSprite;

			//Livedataから部隊隊員一括取得
			for(int i = 0; i < mListParent.Length; ++i) {
				for(int j = 0; j < mListParent[i].transform.childCount; ++j) {
					// mPartyObj has a fixed size of 3 by 6, so more than three parents or more
					// than six children in a row throws.
					mPartyObj[i,j] = mListParent[i].transform.GetChild(j)
						.GetComponent<FormationStatus>();
				}
			}
			mScrollParty.InitScroll();

			// The selection is reset here without redrawing; PracticeInfo.PartySelectBtn calls
			// SetDispParty right after this.
			mSelectParty = 0; //初期0
			
			// total status ゲージ非表示
			for(int i_ = 0; i_ < mTotalStatus.Length; ++i_) {
				mTotalStatusGauge[i_].fillAmount = 0.0f;
			}

			mRNo = UPDATE_RNO_MAIN_;
		}

		/// <summary>
		/// mRNo only ever holds the main state, and the default 0 already matches it, so UpdateMain
		/// runs every frame, even before Initialize.
		/// </summary>
		void Update() {
			VOID_FUNC[] func = {
				UpdateMain,
			};
			if (mRNo >= 0 && mRNo < func.Length)
				func [mRNo] ();
		}
		private void UpdateMain() {
			PartySelectTab();
		}


		/// <summary>
		/// 部隊選択タブ
		/// </summary>
		public void PartySelectTab() {
			for(int i_ = 0; i_ < mTab.Length; ++i_) {
				// Because this runs every frame, a tab left on while mSelectParty changes
				// elsewhere would switch the selection back. AddFuncSetSwordDisp avoids that by
				// turning on the matching tab.
				if((mTab[i_].isOn == true) && (mSelectParty != i_)) {
					//SE
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GetComponent<PracticeSelect>().mSelectSe);
					
					mSelectParty = i_;
					// This keeps the scroll list's node index on the same party as the tab.
					mScrollParty.NodeCount = mSelectParty;
					
					SetDispParty(); //各部隊の表示関数			
					
					mScrollParty.GetComponent<ListScroll> ().UseBtUnLock ();
				}
			}
		}
		
		// 出撃ボタン
		public void BattleStartBtn() {
			StartCoroutine(BattleStart());
		}
		private IEnumerator BattleStart() {
			//Mask active
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);

			//スクロールリストの基点であるパーティのみをチェック
			while (mPartySelectPop.activeInHierarchy) {
				yield return null;
			}

			// フェードアウト
			yield	return StartCoroutine(SingletonMonoBehaviour<SceneManager>.Instance.FadeOutStart());

			mPracticeObj.SetActive(false);
			
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();

			// バックキー戻る無効化
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(() => {
			});

			
			// The pre-battle object is activated while the screen is still faded out, and the mask
			// is hidden after it.
			mBattleBeforeObj.SetActive(true);
			
			//Maskinactive
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);

		}

		/// <summary>
		/// スクリプトの返しに使う
		/// </summary>
		public void AddFuncSetSwordDisp() {
			//周辺の4番目以降が0(2隊以降)で大丈夫かという点について。
			//答えは大丈夫。IndexOutOfの例外は吐かない。
			mSelectParty = mScrollParty.NodeCount;
			mTab[mSelectParty].isOn = true;
			SetDispParty();
		}
		/// <summary>
		// 部隊の表示
		/// </summary>
		public void SetDispParty() {
			// 装備品マスタ取得用
			LitJson.JsonData equip_data = LitJson.JsonMapper.ToObject(LitJson.JsonMapper.ToJson(mPracticeData.Practice.equip));

			// はじめにボタンを両方押せるようにしておく
			mBattleStartBtn.GetComponent<Toggle>().interactable = true;
			mBattleStartBtn.GetComponent<TabEvent>().interactable = true;
			mPartyStatusText.text = string.Empty;
			// live data の先ほど取得した部隊の中身を格納。内部の刀剣男士情報をスクロールオブジェクトの各Nodeに格納
			int[] mPartyNo_ = {
				mSelectParty - 1, //左
				mSelectParty, //主
				mSelectParty + 1 //右
			};
			// i_ walks the left, middle and right nodes. A neighbour number below 0, or at
			// mPartyMax or above, counts as absent; with party 0 selected, for example, the left
			// neighbour is -1.
			for(int i_ = 0; i_ <= 2; ++i_) {
				//左右に部隊が存在しないとき
				if(mPartyNo_[i_] < 0 || mPartyNo_[i_] >= mPartyMax) {
					//スクロールリストから見えなくする
					//部隊一覧の数字が0以下(全部隊を移動、第1部隊編成画面での左指定)
					//部隊一覧の数字が部隊最大数(全部隊を移動、解放されている最後の部隊編成での右指定)
					for(int j_ = 0; j_ < mScrollParty.NodeList[NODE_LEFT_].transform.childCount; ++j_) {
						mScrollParty.NodeList[NODE_LEFT_].transform.GetChild(j_).gameObject
							.SetActive(mPartyNo_[i_] >= 0); //部隊-1のとき非表示
					}
					for(int j_ = 0; j_ < mScrollParty.NodeList[NODE_RIGHT_].transform.childCount; ++j_) {
						mScrollParty.NodeList[NODE_RIGHT_].transform.GetChild(j_).gameObject
							.SetActive(mPartyNo_[i_] < mPartyMax); //部隊=最大数+1のとき非表示
					}
					continue;
				}
				//SetDispPartyのためだけにスクロールリスト表示(※続きからスクロールリスト使うなら書かないで。)
				for(int j_ = 0; j_ < mScrollParty.NodeList[i_].transform.childCount; ++j_) {
					mScrollParty.NodeList[i_].transform.GetChild(j_).gameObject.SetActive(true);
				}
				int[] total_status_value_list_ = new int[mTotalStatus.Length]; //TotalStatus表示用変数

				// 出撃できない部隊の処理
				int status_value_ = int.Parse(mPracticeData.Practice.party[(mPartyNo_[i_] + 1).ToString()].status.ToString());
				// The node's GameObject tag is parsed as the row of mPartyObj, so each node needs
				// a numeric tag that matches its mListParent index.
				int party_ = int.Parse(mScrollParty.NodeList[i_].transform.tag);
				bool party_member_zero_ = true; //部隊員0人判定
				int error_check_ = 0; //エラー種格納
				bool member_blocked_ = false; //出撃不可の隊員がいたか
				for(int j_ = 0; j_ < mPartyObj.GetLength(1); ++j_) {
					//中身がなくても追加されているので、serial_id==nullで判断
					FormationStatus obj_ = mPartyObj[party_, j_];
					// An empty slot hides its view's children and is left out of the totals and
					// the start checks.
					if(mPracticeData.Practice.party[(mPartyNo_[i_] + 1).ToString()].slot[(j_ + 1).ToString()].serial_id == null) {
						for(int k = 0; k < obj_.gameObject.transform.childCount; ++k) {
							obj_.gameObject.transform.GetChild(k).gameObject.SetActive(false);
						}
						continue;
					}
					party_member_zero_ = false; //誰かいた
					for(int k = 0; k < obj_.gameObject.transform.childCount; ++k) {
						obj_.gameObject.transform.GetChild(k).gameObject.SetActive(true);
					}

					string serial_id = mPracticeData.Practice.party[(mPartyNo_[i_] + 1).ToString()].slot[(j_ + 1).ToString()].serial_id; //刀剣mode番号
					API.Practice.cSword sword_data = mPracticeData.Practice.sword[serial_id];
					LitJson.JsonData json_data = LitJson.JsonMapper.ToObject(LitJson.JsonMapper.ToJson(sword_data));

					mSwordInfo.SetSwordInfo(obj_.gameObject, status_value_, json_data, equip_data);
					// 総合力の計算
					// ダメージの要素は別に集計する必要はない
					// 相手の場合も隠蔽などは素で計算するようにしているので、同じ値で表示を優先する感じで
					
					// 第1部隊の隊長詳細が出せないバグ修正
					if(error_check_ == 0) {
						// Only the first non-zero member status is kept. For the selected party, a
						// 2 here shows the training message.
						error_check_ = int.Parse(json_data["status"].ToString());
					}
					// total status加算
					// 機動・帰陣・索敵（・隠蔽）は素の値なので計算不要
					// 衝力値は　type・hp・体力		
					int[] TYPE_PARAM = { 1, 1, 1, 1, 3, 1, 6 }; //刀種による衝力値の補正	
					int sword_id_ = int.Parse(sword_data.sword_id); //element番号
					total_status_value_list_[0] += int.Parse(sword_data.hp);
					// Apart from HP and the type weight, the totals are parsed from the texts that
					// SetSwordInfo has just written into the member view. Those texts must
					// therefore be plain integers, and the parsing must come after SetSwordInfo.
					total_status_value_list_[1] += int.Parse(obj_.Dageki.text);
					total_status_value_list_[2] += int.Parse(obj_.Kidou.text);
					total_status_value_list_[3] += int.Parse(obj_.Syoryoku.text);
					total_status_value_list_[4] += TYPE_PARAM[SwordMasterTable.getData(sword_id_).Type - 1];
					total_status_value_list_[5] += int.Parse(obj_.Hisatu.text);
					total_status_value_list_[6] += int.Parse(obj_.Teisatu.text);
					total_status_value_list_[7] += int.Parse(obj_.Inpei.text);
					total_status_value_list_[8] += int.Parse(obj_.Hei.text);
					
					// The left and right nodes stop here, so the button and the status text depend
					// only on the middle party's members.
					if(i_ != NODE_MAIN_) {
						continue; //Select部隊以外ここまで。
					}
					// 最低1人は出撃出来るように
					mBattleStartBtn.GetComponent<Toggle>().interactable = !member_blocked_;
					if(sword_data.status != (0).ToString()) {
						member_blocked_ = true;
						mBattleStartBtn.GetComponent<Toggle>().interactable = false;
					}
					if(sword_data.status == (1).ToString()) { //修復中
						//部隊状況に関連した文章
						mPartyStatusText.text = PARTY_STATUS_TEXT_REPAIR_;
					}
				}
				// Only the middle node reaches the checks for an empty party and party status 2,
				// the messages, the totals and the gauge.
				if(mPartyNo_[i_] != mSelectParty) {
					continue;
				}
				mBattleStartBtn.GetComponent<Toggle>().interactable = mBattleStartBtn.GetComponent<Toggle> ().interactable && !party_member_zero_;
				mBattleStartBtn.GetComponent<Toggle>().interactable = mBattleStartBtn.GetComponent<Toggle> ().interactable && !(status_value_ == 2);
				// Later messages overwrite earlier ones, so training wins over expedition, and
				// expedition wins over repair.
				if(status_value_ == (2)) { //遠征中
					mPartyStatusText.text = PARTY_STATUS_TEXT_EXPEDITION_;
				}
				if(error_check_ == (2)) { //修行中
					mPartyStatusText.text = PARTY_STATUS_TEXT_LEAVE_;
				}
				// total statusにセット
				for(int j_ = 0; j_ < total_status_value_list_.Length; ++j_) {
					mTotalStatus[j_].text = total_status_value_list_[j_].ToString();
					// The scaling matches the opponent view: each total divided by 500, with index
					// 4 multiplied by 15 and index 8 by 1.8.
					mTotalStatusGaugeValue[j_] = (float)total_status_value_list_[j_] / GAUGE_VALUE_MAX_;
				}
				mTotalStatusGaugeValue[4] *= 15.0f; //衝力値必要最大が200なので
				mTotalStatusGaugeValue[8] *= 1.8f;

				// TabEvent follows the toggle's final interactable state.
				mBattleStartBtn.GetComponent<TabEvent>().interactable = mBattleStartBtn.GetComponent<Toggle>().interactable;
				// total status表示ゲージをtotal statusの値から算出した表示割合まで増減させる
				StartCoroutine(TotalStatusGaugeAction());
			}
		}
		/// <summary>
		/// TotalStatus(能力値)ゲージ
		/// </summary>
		/// <returns></returns>
		private IEnumerator TotalStatusGaugeAction() {
			// The party is captured here so that a run started for an earlier selection stops once
			// the selection changes, leaving the newer run to finish the gauges.
			int party = mSelectParty;
			float[] gauge_init = new float[mTotalStatus.Length];
			float[] gauge_plus = new float[mTotalStatus.Length];
			float[] gauge_end = new float[mTotalStatus.Length];
			for(int i_ = 0; i_ < gauge_plus.Length; ++i_) {
				gauge_init[i_] = mTotalStatusGauge[i_].fillAmount;
				// Like the opponent view, each gauge steps one thirtieth of its distance per
				// frame, and only gauge 0's squared distance decides when all gauges snap to their
				// targets.
				gauge_plus[i_] = (mTotalStatusGaugeValue[i_] - mTotalStatusGauge[i_].fillAmount) / 30.0f;
				gauge_end[i_] = (mTotalStatusGaugeValue[i_] - mTotalStatusGauge[i_].fillAmount)
					* (mTotalStatusGaugeValue[i_] - mTotalStatusGauge[i_].fillAmount);
			}

			while(true) { //fillamount全て変化した時
				for(int i_ = 0; i_ < mTotalStatusGauge.Length; ++i_) {
					mTotalStatusGauge[i_].fillAmount += gauge_plus[i_];
				}
				//select change
				if(party != mSelectParty) {
					yield break;
				}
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

		private delegate void VOID_FUNC();

	}
}
