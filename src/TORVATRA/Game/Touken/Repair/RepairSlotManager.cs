/*
 * Drives one repair slot's panel. Each frame while repairTime is non-empty and the slot holds a
 * sword, it shows that sword's HP, fatigue, name, level and portrait from RepairManager.swordData,
 * and counts down the remaining time. When the countdown runs out, one of two paths runs. Without
 * a bill flagged on the selection screen, CompleteRepair posts to the server and, on status 0,
 * starts finishRepair. With a bill flagged, finishRepair runs directly after the bill animation.
 * UseBill starts the bill request at once, and finishRepair then restores the sword locally,
 * empties the slot and asks RepairManager to redraw it.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using TORVATRA.Game.Touken;
using UnityEngine;

namespace TORVATRA.Game.Touken.Repair
{
	/// <summary>
	/// 修復スロットManager
	/// </summary>
	public class RepairSlotManager : MonoBehaviour
	{

		/// <summary>
		/// スロット
		/// </summary>
		public GameObject slot;
		/// <summary>
		/// 刀剣情報スプライト
		/// </summary>
		public Conf.SwordInfoSprite mSwordInfo;
		/// <summary>
		/// 修復時間
		/// </summary>
		public string repairTime;
		/// <summary>
		/// 現在時間
		/// </summary>
		public string nowTime;

		/// <summary>
		/// 現在日付クラス
		/// </summary>
		private DateTime now = new DateTime();
		private TimeSpan span;

		/// <summary>
		/// 残り修復時间（時间）
		/// </summary>
		public GameObject hour;
		/// <summary>
		/// 残り修復時間（分）
		/// </summary>
		public GameObject minite;
		/// <summary>
		/// 残り修復時間（秒）
		/// </summary>
		public GameObject second;

		/// <summary>
		/// 修復データ
		/// </summary>
		public RepairData data;
		/// <summary>
		/// 修復促進剤数量
		/// </summary>
		public int BillCount;

		/// <summary>
		/// playerコンテンツ（表示された後にアクティブ
		/// </summary>
		public GameObject playerContentsOn;
		/// <summary>
		/// playerコンテンツ（表示された後非アクティブ）
		/// </summary>
		public GameObject playerContentsOff;

		/// <summary>
		/// 手伝うボタンアクティブ状态
		/// </summary>
		public GameObject HelpBtn;
		/// <summary>
		/// 手伝うボタン非アクティブ状态
		/// </summary>
		public GameObject HelpOffBtn;

		/// <summary>
		/// プレイヤーデータ
		/// </summary>
		public Conf.PlayerData playerData;
		/// <summary>
		/// 修復管理スクリプト
		/// </summary>
		public GameObject scriptObj;

		/// <summary>
		/// 修復促進剤のフラグ
		/// </summary>
		public bool useBillFlag = false;
		/// <summary>
		/// イベント刀剣を選択する
		/// </summary>
		public GameObject toukenSelect;
		/// <summary>
		/// 修復終わるのフラグ
		/// </summary>
		public bool completeFlag;

		/// <summary>
		/// 残り修復時間
		/// </summary>
		private TimeSpan total;

		/// <summary>
		/// 体力数値表示ゲームオブジェクト
		/// </summary>
		public GameObject HpNum;
		/// <summary>
		/// 体力ゲージ表示ゲームオブジェクト
		/// </summary>
		public GameObject HpMeter;
		/// <summary>
		/// 名前表示ゲームオブジェクト
		/// </summary>
		public GameObject NameText;
		/// <summary>
		/// Lv数値表示ゲームオブジェクト
		/// </summary>
		public GameObject LvContensNum;
		/// <summary>
		/// 溜り値
		/// </summary>
		public GameObject ThumContents;

		/// <summary>
		/// 手伝い時の修復促進剤ポップアップ
		/// </summary>
		public GameObject HelpPopObj;
		/// <summary>
		/// 手伝い時、実行前の資源数
		/// </summary>
		public GameObject HelpPopBillCountBefore;
		/// <summary>
		/// 手伝い時、実行後の資源数
		/// </summary>
		public GameObject HelpPopBillCountAfter;

		/// <summary>
		/// 健康緑ボタン
		/// </summary>
		public GameObject openNode;

		/// <summary>
		/// 手伝いフラグ
		/// </summary>
		public bool HelpFlg;
		/// <summary>
		/// 修復促進剤フラグ
		/// </summary>
		public bool isBilling;

		/// <summary>
		/// Runs each time the slot is enabled. It caches the player data that the help-button and
		/// bill logic read later, and starts the slot blank; Update turns the sword view back on
		/// once it finds a sword in the slot.
		/// </summary>
		private void OnEnable ()
		{
			// プレイヤーデータを取得
			playerData = Touken.Common.SingletonMonoBehaviour<Touken.Common.ConfManager>.Instance.PlayerData;

			// 時刻非表示
			ActivateRepairTime (false);
			// 刀剣情報非表示
			ActivateRepairSword (false);
			// 手伝うボタンアクティブ非アクティブ
			ActivateHelpBtn (false);
		}

		// Update is called once per frame
		private void Update ()
		{
			// Nothing happens while repairTime is null or empty. Each completion path empties it,
			// so a finished slot stops being redrawn and stops re-triggering completion every
			// frame.
			if (!string.IsNullOrEmpty (repairTime)) {

				int slotId = 1;
				// The slot number is the last character of the slot object's name, used as a
				// 1-based index into data.slots; for example, a name ending in 3 reads
				// data.slots[2]. Names must end in a single digit, so at most nine slots can be
				// told apart.
				int.TryParse (slot.name.Substring (slot.name.Length - 1, 1), out slotId);

				// A null entry means the slot is empty, so the timer, sword view and help button
				// are hidden instead.
				if (data.slots [slotId - 1] != null) {

					// 残り修復時间（時间）表示
					if (isBilling) {
						// The live countdown digits replace the fixed text only while isBilling is
						// set. The sword info and the countdown text are still refreshed every
						// frame either way.
						ActivateRepairTime (true);
					}
					// 刀剣情報表示
					ActivateRepairSword (true);
					// 修復中の刀剣情報表示
					DisplayRepairSwordInfo ();
					// 修復残り時間をカウントダウン
					CountDownRepairTime ();
				} else {
					// 残り修復時间（時间）非表示
					ActivateRepairTime (false);
					// 刀剣情報非表示
					ActivateRepairSword (false);
					// 手伝うボタンアクティブ非アクティブ
					ActivateHelpBtn (false);
				}
			}
		}

		/// <summary>
		/// 手伝うボタンのアクティブ状態を切り替える
		/// </summary>
		public void ActiveHelpBtn ()
		{
			for (int i = 0; i < playerData.repair_slot; i++) {
				int slotId = 1;
				int.TryParse (slot.name.Substring (slot.name.Length - 1, 1), out slotId);

				// If this slot holds a sword, its help button is turned off.
				if (data.slots [slotId - 1] != null) {
					// 手伝うボタン非アクティブ
					ActivateHelpBtn (false);
				}
			}
		}

		/// <summary>
		/// 手伝うボタンのアクティブ状態を切り替える
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		/// <param name="slotNum">Slot number.</param>
		public void ChangeHelpBtn (bool active, int slotNum)
		{
			// Looks up, by reflection, a public field named "slot" plus slotNum declared on
			// RepairManager, so renaming those fields makes GetField return null.
			GameObject target = (GameObject)typeof(RepairManager).GetField ("slot" + slotNum.ToString ()).GetValue (this);

			// Btnのアクティブ
			this.HelpBtn.GetComponent<UnityEngine.UI.Toggle> ().interactable = active;
			// Btnの非アクティブ
			target.GetComponent<RepairSlotManager> ().HelpOffBtn.GetComponent<UnityEngine.UI.Toggle> ().interactable = !active;

			// Btnのゲームオブジェクトのアクティブ
			target.GetComponent<RepairSlotManager> ().HelpBtn.SetActive (active);
			// Btnのゲームオブジェクトの非アクティブ
			target.GetComponent<RepairSlotManager> ().HelpOffBtn.SetActive (!active);
		}

		/// <summary>
		/// 修復促進剤のアニメを再生する
		/// </summary>
		private void HelpBillAnime ()
		{
			// Plays the bill animation on the ThumContentPos animator at double speed with
			// NonRoopFlag set. waitRepair later clears the flag and restores speed 1, and
			// finishRepair checks the flag to decide whether to wait.
			Animator anime = playerContentsOn.transform.FindChild ("ThumContentPos").GetComponent<Animator> ();

			anime.SetBool ("NonRoopFlag", true);
			anime.speed = 2f;
			anime.Play ("PaperAniime01");
		}

		/// <summary>
		///修復スロットを表示
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		public void ActivateRepairSlot (bool active)
		{
			// The Open and NotOpen children are always set opposite, so exactly one of them is
			// visible.
			slot.transform.FindChild ("Open").gameObject.SetActive (active);
			slot.transform.FindChild ("NotOpen").gameObject.SetActive (!active);
		}

		/// <summary>
		/// 修復時間カウントダウンを表示
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		public void ActivateRepairTime (bool active)
		{
			// Only the hour object is checked for a Text child; the minute and second objects are
			// assumed to have the same children.
			if (hour.transform.FindChild ("Text") != null) {
				hour.transform.FindChild ("Text").gameObject.SetActive (active);
				minite.transform.FindChild ("Text").gameObject.SetActive (active);
				second.transform.FindChild ("Text").gameObject.SetActive (active);
			}
			// FixText is shown whenever the live Text is hidden, and the other way round.
			if (hour.transform.FindChild ("FixText") != null) {
				hour.transform.FindChild ("FixText").gameObject.SetActive (!active);
				minite.transform.FindChild ("FixText").gameObject.SetActive (!active);
				second.transform.FindChild ("FixText").gameObject.SetActive (!active);
			}
		}

		/// <summary>
		/// 修復中の刀情報を表示
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		public void ActivateRepairSword (bool active)
		{
			// The sword view and its empty placeholder are kept in opposite states.
			playerContentsOn.SetActive (active);
			playerContentsOff.SetActive (!active);
		}

		/// <summary>
		/// 手伝うボタンを表示するかどうか切り替える
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		public void ActivateHelpBtn (bool active)
		{
			// Btnのアクティブ
			this.HelpBtn.GetComponent<UnityEngine.UI.Toggle> ().interactable = active;
			// Btnの非アクティブ
			this.HelpOffBtn.GetComponent<UnityEngine.UI.Toggle> ().interactable = !active;

			// Btnのゲームオブジェクトのアクティブ
			this.HelpBtn.SetActive (active);
			// Btnのゲームオブジェクトの非アクティブ
			this.HelpOffBtn.SetActive (!active);
		}

		/// <summary>
		/// 手伝うポップアップを表示する
		/// </summary>
		public void showBillPopup ()
		{
			// Item index 8 is read as the bill count, and the after value is just one less: 5
			// shows as 5 and 4. The count itself is not changed here.
			HelpPopBillCountBefore.GetComponent<UnityEngine.UI.Text> ().text = playerData.item [8].ToString ();
			HelpPopBillCountAfter.GetComponent<UnityEngine.UI.Text> ().text = (playerData.item [8] - 1).ToString ();
			// The popup learns which slot to act on from this object's name; int.Parse throws if
			// the last character is not a digit.
			this.HelpPopObj.GetComponent<RepairPopupManager> ().selectedSlotNo = int.Parse (
				this.gameObject.name.Substring (this.gameObject.name.Length - 1)
			);
			this.HelpPopObj.SetActive (true);

			// Back-key callbacks are reset first, then the popup's close and the select sound are
			// registered in that order.
			Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack ();
			Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (
				new AndroidBackKeyControl.BackKeyActionCallBack (HelpPopObj.GetComponent<RepairPopupManager> ().closePopup)
			);
			Touken.Common.SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack (
				new AndroidBackKeyControl.BackKeyActionCallBack (this.scriptObj.GetComponent<RepairManager> ().PlaySeSelect)
			);
		}

		/// <summary>
		/// 手伝う場合の修復促進剤
		/// </summary>
		public void UseBill ()
		{
			// StartCoroutine runs CompleteRepair(true) up to its first yield before returning. So
			// by the time the flags below are set, the help button is already off, repairTime is
			// already empty and the request is in flight.
			this.UseAssistBill ();
			this.useBillFlag = true;
			this.isBilling = true;
		
			// 残り修復時间（時间）非表示
			ActivateRepairTime (false);
		}

		/// <summary>
		/// Waits 5 seconds, then returns the animator from the sped-up bill animation to speed 1
		/// with NonRoopFlag cleared.
		/// </summary>
		IEnumerator waitRepair ()
		{
			yield return new WaitForSeconds (5f);

			Animator repairAnime = playerContentsOn.transform.FindChild ("ThumContentPos").GetComponent<Animator> ();
			repairAnime.SetBool ("NonRoopFlag", false);
			repairAnime.speed = 1;
		}

		/// <summary>
		/// 修復中の刀剣情報を表示
		/// </summary>
		public void DisplayRepairSwordInfo ()
		{
			// 刀剣情報を取得
			mSwordInfo = Touken.Common.SingletonMonoBehaviour<Touken.Common.ConfSwordSpriteManager>.Instance.swordInfoSprite;

			int slotId = 1;
			int.TryParse (slot.name.Substring (slot.name.Length - 1, 1), out slotId);


			HpMeter.SetActive (true);

			// Computes the HP fraction for the gauge. hp and hp_max are strings on SwordInfo, so
			// ToString returns them unchanged and float.Parse converts them; hp 30 and hp_max 40
			// give a fill of 0.75.
			HpMeter.GetComponent<UnityEngine.UI.Image> ().fillAmount = float.Parse (RepairManager.swordData [data.slots [slotId - 1].sword_serial_id].hp.ToString ()) 
      / float.Parse (RepairManager.swordData [data.slots [slotId - 1].sword_serial_id].hp_max.ToString ());

			if (HpNum != null) {
			
				HpNum.GetComponent<UnityEngine.UI.Text> ().text = 
        RepairManager.swordData [data.slots [slotId - 1].sword_serial_id].hp.ToString () + "/" + RepairManager.swordData [data.slots [slotId - 1].sword_serial_id].hp_max.ToString ();
			}

			// 体力ゲージスプライト
			HpMeter.GetComponent<UnityEngine.UI.Image> ().sprite = Touken.Common.SingletonMonoBehaviour<Touken.Common.ConfSwordSpriteManager>.Instance.swordInfoSprite.mHpGauge [0];

			// 破壊状態判定
			int hp = TORVATRA.Game.Touken.ViewHelper.SwordData.DamageCheck (
				int.Parse (RepairManager.swordData [data.slots [slotId - 1].sword_serial_id].hp.ToString ()), 
				int.Parse (RepairManager.swordData [data.slots [slotId - 1].sword_serial_id].hp_max.ToString ()));
			// The default gauge sprite set just above is replaced by a damage-state sprite only
			// when DamageCheck returns 0 or more; -1 keeps the default.
			if (hp > -1) {
				// 体力ゲージスプライト
				HpMeter.GetComponent<UnityEngine.UI.Image> ().sprite = Touken.Common.SingletonMonoBehaviour<Touken.Common.ConfSwordSpriteManager>.Instance.swordInfoSprite.GetDamageStateHpGaugeImage (hp);
			}

			// 元気度回復量取得
			int FatigueRecover = TORVATRA.Game.Touken.ViewHelper.SwordData.GetFatigueRecover (scriptObj.GetComponent<RepairManager> ().data ["sword"] [data.slots [slotId - 1].sword_serial_id]);

			// 元気度の管理オブジェクト
			GameObject MFatigue = ThumContents.GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus> ().mFatigue;
			GameObject MFatigueIcon = ThumContents.GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus> ().mFatigueIcon;

			// Fatigue markers are shown only at 20 or below. Values 9 to 20 use sprite 0 and
			// values 8 or below use sprite 1, so 15 shows sprite 0 and 8 shows sprite 1.
			MFatigue.SetActive (FatigueRecover <= 20);
			// 元気度
			if (FatigueRecover > 8) {
				MFatigue.GetComponent<UnityEngine.UI.Image> ().sprite = Touken.Common.SingletonMonoBehaviour<Touken.Common.ConfSwordSpriteManager>.Instance.swordInfoSprite.mFatigue [0];
			}

			if (FatigueRecover <= 8) {
				MFatigue.GetComponent<UnityEngine.UI.Image> ().sprite = Touken.Common.SingletonMonoBehaviour<Touken.Common.ConfSwordSpriteManager>.Instance.swordInfoSprite.mFatigue [1];
			}

			// 元気アイコン処理
			MFatigueIcon.SetActive (FatigueRecover <= 20);
			if (FatigueRecover > 8) {
				MFatigueIcon.GetComponent<UnityEngine.UI.Image> ().sprite = TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.ConfSwordSpriteManager>.Instance.swordInfoSprite.mFatigueIcon [0];
			}
			if (FatigueRecover <= 8) {
				MFatigueIcon.GetComponent<UnityEngine.UI.Image> ().sprite = TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.ConfSwordSpriteManager>.Instance.swordInfoSprite.mFatigueIcon [1];
			}
				
			// 丸ランク
			if (ThumContents.GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus> ().mRankUp != null) {
				// The rank badge appears for any symbol other than the string "0". Just below, the
				// sakura effect is shown only when FatigueRecover is above 49.
				ThumContents.GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus> ().mRankUp.SetActive (
				RepairManager.swordData [data.slots [slotId - 1].sword_serial_id].symbol != "0");
			}

			// さくらアニメ
			ThumContents.GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus> ().mSakuraAnime.SetActive (
				FatigueRecover > 49);

			// 刀剣マスタ
			TORVATRA.Game.Touken.Master.SwordMaster swordMaster;
			// The master row found by sword_id supplies the name here, and the Sword_id, Rarity
			// and Type used for the portrait and backgrounds below. InitSetSwordImage gets true as
			// its second argument when the gauge fill is 0.65 or less; 26 of 40 HP gives exactly
			// 0.65.
			swordMaster = TORVATRA.Game.Touken.Master.SwordMasterTable.getData (
				int.Parse (RepairManager.swordData [data.slots [slotId - 1].sword_serial_id].sword_id.ToString ()));

			// The name and level texts are optional; a slot without them skips them.
			if (NameText != null) {
				// 名前
				NameText.GetComponent<UnityEngine.UI.Text> ().text = swordMaster.Name;
			}

			if (LvContensNum != null) {
				// レベル
				LvContensNum.GetComponent<UnityEngine.UI.Text> ().text = RepairManager.swordData [data.slots [slotId - 1].sword_serial_id].level.ToString ();
			}

			// キャラ絵の表示
			ThumContents.GetComponent<TORVATRA.Game.Touken.Formation.FormationStatus> ().InitSetSwordImage (
				swordMaster.Sword_id, 
				HpMeter.GetComponent<UnityEngine.UI.Image> ().fillAmount <= 0.65f, 
				false,
				false
			);

			// キャラ背景
			if (ThumContents.GetComponent<Formation.FormationStatus> ().mCharaBack != null) {
				// Sprite arrays start at 0 while Rarity starts at 1, so Rarity 1 picks element 0.
				// The sword type background below is also indexed by Rarity.
				ThumContents.GetComponent<Formation.FormationStatus> ().mCharaBack.sprite = mSwordInfo.mCharaBack [TORVATRA.Game.Touken.Master.SwordMasterTable.getData (swordMaster.Sword_id).Rarity - 1];
			}

			// 剣種背景
			if (ThumContents.GetComponent<Formation.FormationStatus> ().mSwordTypeBack != null) {
				ThumContents.GetComponent<Formation.FormationStatus> ().mSwordTypeBack.sprite = mSwordInfo.mSwordTypeBg [TORVATRA.Game.Touken.Master.SwordMasterTable.getData (swordMaster.Sword_id).Rarity - 1];
			}

			// 剣種名
			if (ThumContents.GetComponent<Formation.FormationStatus> ().mSwordTypeName != null) {
				// The type name sprite is indexed by Type - 1, so Type 1 picks element 0.
				ThumContents.GetComponent<Formation.FormationStatus> ().mSwordTypeName.sprite = mSwordInfo.mSwordTypeName [TORVATRA.Game.Touken.Master.SwordMasterTable.getData (swordMaster.Sword_id).Type - 1];
			}

		}

		/// <summary>
		/// 修復残り時間をカウントダウン
		/// </summary>
		void CountDownRepairTime ()
		{
			// The index here comes from this component's own game object name rather than from the
			// slot field, minus one to make it 0-based.
			int testNo = int.Parse (this.gameObject.name.Substring (this.gameObject.name.Length - 1)) - 1;
			// Gives the remaining duration as the server saw it: finished_at minus the server's
			// now at the time the data was fetched.
			TimeSpan repairEndTime = DateTime.Parse (data.slots [testNo].finished_at) - DateTime.Parse (data.slots [testNo].now);
			// Subtracts the local time elapsed since this slot's date_now, so the countdown moves
			// with the local clock from that moment. For example, 30 minutes left at fetch and 10
			// local minutes since gives 20 minutes.
			TimeSpan total = repairEndTime - (DateTime.Now - DateTime.Parse (data.date_now[testNo]));

			double diffSecond = total.TotalSeconds;

			// Splits the seconds into whole hours, minutes and seconds by truncation; 3725.4
			// seconds gives 1, 2 and 5, shown as 01, 02 and 05.
			int diffHour = (int)(diffSecond / 60 / 60);
			diffSecond = diffSecond - (diffHour * 60 * 60);
			int diffMin = (int)(diffSecond / 60);
			diffSecond = diffSecond - (diffMin * 60);
			int diffSec = (int)(diffSecond);

			// カウントダウン表示
			if (hour.transform.FindChild ("Text") != null) {
				hour.transform.FindChild ("Text").gameObject.GetComponent<UnityEngine.UI.Text> ().text
					= diffHour.ToString ("D2");
				minite.transform.FindChild ("Text").gameObject.GetComponent<UnityEngine.UI.Text> ().text 
					= diffMin.ToString ("D2");
				second.transform.FindChild ("Text").gameObject.GetComponent<UnityEngine.UI.Text> ().text 
					= diffSec.ToString ("D2");
			}

			// 終わった場合
			if ((diffHour + diffMin + diffSec) <= 0) {

				// Casting truncates toward zero, so the three parts share the sign of the total,
				// and their sum reaches 0 only once less than one full second remains. Completion
				// runs only when both repair tutorial steps are complete; otherwise the display is
				// held at 00:00:00 and nothing is sent from here.
				if (
					(Tutorial.Tutorial.isCompelte ((uint)Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_REPAIR_START) == true) && 
					(Tutorial.Tutorial.isCompelte ((uint)Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_REPAIR_END) == true)
				) {
					// 残り修復时间（時间）非表示
					ActivateRepairTime (false);

					// The selection screen's UseBillFlag chooses the path. Without it, the server
					// completion request is made; with it, the bill animation plays and the sword
					// is finished locally without a request from this method.
					bool UseBillFlag = toukenSelect.GetComponent<RepairSelectManager> ().UseBillFlag;

					// 手伝うボタン非アクティブ
					ActivateHelpBtn (false);

					if (!UseBillFlag) {
						// 修復を完了
						repairTime = string.Empty;
						// repairTime was emptied just before this coroutine starts, so Update
						// stops calling this method while the request is pending.
						StartCoroutine (CompleteRepair ());
					} else {
						// 修復を完了
						completeFlag = true;

						// 修復促進剤のアニメ実行
						HelpBillAnime ();

						StartCoroutine (finishRepair ());
						repairTime = string.Empty;
					
						// waitRepair later returns the animator from the sped-up bill animation to
						// normal.
						StartCoroutine (waitRepair ());
					}
				} else {
					if (hour.transform.FindChild ("Text") != null) {
						// 0:0:0にする
						hour.transform.FindChild ("Text").gameObject.GetComponent<UnityEngine.UI.Text> ().text = "00";
						minite.transform.FindChild ("Text").gameObject.GetComponent<UnityEngine.UI.Text> ().text = "00";
						second.transform.FindChild ("Text").gameObject.GetComponent<UnityEngine.UI.Text> ().text = "00";
					}
				}

			}
		}

		/// <summary>
		/// 修復促進剤を使用する
		/// </summary>
		public void UseAssistBill ()
		{
			// Starts the bill path of CompleteRepair; callers do not wait for it to finish.
			StartCoroutine (CompleteRepair (true));
		}

		/// <summary>
		/// 入渠終わるのを処理する
		/// </summary>
		IEnumerator finishRepair ()
		{
			// Unlike the TryParse reads elsewhere, int.Parse here throws if the slot name does not
			// end in a digit.
			int slotId = int.Parse (slot.name.Substring (slot.name.Length - 1, 1));

			// 修復中の刀剣情報を取得
			SwordInfo swordInfo = RepairManager.swordData [data.slots [slotId - 1].sword_serial_id];

			// 初期刀剣だった場合はプレイヤーの体力も更新
			if (playerData.secretary_serial_id == int.Parse (swordInfo.serial_id)) {
				// When the repaired sword is the player's secretary, the player's cached secretary
				// HP is also set to full.
				playerData.secretary_hp = playerData.secretary_hp_max;
			}

			// 残り修復时间（時间）非表示
			ActivateRepairTime (false);

			// While the bill animation is still flagged, this waits on a fresh waitRepair run, so
			// the sword view is not hidden mid-animation.
			if (playerContentsOn.transform.FindChild ("ThumContentPos").GetComponent<Animator> ().GetBool ("NonRoopFlag")) {
				yield return StartCoroutine (waitRepair ());
			}

			// 刀剣情報非表示
			ActivateRepairSword (false);
			// 手伝うボタン非アクティブ
			ActivateHelpBtn (false);

			completeFlag = false;
			// 修復促進剤フラグ
			isBilling = false;

			// HPを最大に設定
			swordInfo.hp = swordInfo.hp_max;
			// After repair, HP is at maximum, fatigue is raised to at least 49 (30 becomes 49, 60
			// stays 60) and status becomes "0".
			if (int.Parse (swordInfo.fatigue) < 49) {
				swordInfo.fatigue = 49.ToString ();
			}
			swordInfo.status = 0.ToString ();

			// 修復完了した刀剣情報を更新
			RepairManager.swordData.Remove (swordInfo.serial_id);
			// Remove followed by Add replaces the dictionary entry; Add alone would throw on a key
			// already present.
			RepairManager.swordData.Add (swordInfo.serial_id, swordInfo);

			// 修復中だった刀剣ID削除
			data.slots [slotId - 1] = null;

			// The slot was set to null just above, and the updated RepairData is handed to
			// RepairManager before it redraws slotId, so the redraw sees the slot as empty.
			scriptObj.GetComponent<RepairManager> ().repairData = data;

			// 再度修復データを表示
			scriptObj.GetComponent<RepairManager> ().DisplayRepairInfo (slotId);

			// 刀剣一覧のHPを更新
			toukenSelect.GetComponent<Touken.Common.SwordScrollList> ().SetSwordJson (swordInfo.serial_id, LitJson.JsonMapper.ToObject (LitJson.JsonMapper.ToJson (swordInfo)));

			// ソート
			int page_no = toukenSelect.GetComponent<Touken.Common.SwordScrollList> ().GetPageNo ();
			// The current page is saved, mSelectPage is set to -1 and the list is re-sorted with
			// the new HP, then the saved page number is set back.
			toukenSelect.GetComponent<Touken.Common.SwordScrollList> ().mSelectPage = -1;
			toukenSelect.GetComponent<Touken.Common.SwordScrollList> ().SortBtn ();
			toukenSelect.GetComponent<Touken.Common.SwordScrollList> ().SetPageNo (page_no);
		}


		/// <summary>
		/// 修復完了処理を実行する
		/// </summary>
		public IEnumerator CompleteRepair (bool UseBillFlag = false)
		{
			// completeFlag is set as soon as completion starts; finishRepair clears it.
			completeFlag = true;

			int slotNo = 1;
			int.TryParse (slot.name.Substring (slot.name.Length - 1, 1), out slotNo);

			// The status stays -1 when no response data arrives, which skips finishRepair.
			int status = -1;

			// The request object is disposed when the using block ends, after the response has
			// been read.
			using (Touken.Common.ToukenAppServerRequest req = new Touken.Common.ToukenAppServerRequest (this)) {
        Dictionary<string, string> param = new Dictionary<string, string>();

				// 入渠したスロット番号を送信
				param.Add ("slot_no", data.slots [slotNo - 1].slot_no);

				// 修復促進剤を使用する場合
				if (UseBillFlag) {
					// 手伝うボタン非アクティブ
					ActivateHelpBtn (false);

					repairTime = string.Empty;

					// While the repair-end tutorial step is incomplete, the tutorial endpoint is
					// used instead of /repair/fast.
					if (Tutorial.Tutorial.isCompelte ((uint)TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_REPAIR_END) == false) {
						// 修復促進剤を使用するAPIへ
						yield return StartCoroutine (req.api ("/tutorial/repairfinish", param, false));
					} else {
						// 修復促進剤を使用するAPIへ
						yield return StartCoroutine (req.api ("/repair/fast", param, false));
					}
			
					// The local bill count at item index 8 is lowered by one once the request
					// returns; for example, 1 becomes 0.
					BillCount = playerData.item [8];
					BillCount -= 1;
					playerData.item [8] = BillCount;
			
					UseBillFlag = false;
					// At zero bills, every slot from 1 to repair_slot has its help button switched
					// off through RepairManager.ChangeHelpBtn.
					if (BillCount <= 0) {
						for (int slotNum = 1; slotNum <= this.playerData.repair_slot; slotNum++) {
							this.scriptObj.GetComponent<RepairManager> ().ChangeHelpBtn (false, slotNum);
						}
					}

					// 修復促進剤のアニメ実行
					HelpBillAnime ();

				} else {
					// The normal path waits one second before posting /repair/complete.
					yield return new WaitForSeconds (1f);
					// 修復完了するAPIへ
					yield return StartCoroutine (req.api ("/repair/complete", param, false));
				}

				LitJson.JsonData recieveData = req.getReceiveJsonData ();

				// A null response leaves the status at -1, so nothing is finished locally.
				if (recieveData != null) {

					// 修復完了設定
					status = int.Parse (recieveData ["status"].ToString ());

					// Tutorial progress is taken from the response only while the repair-end
					// tutorial step is still incomplete.
					if (Tutorial.Tutorial.isCompelte ((uint)TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_REPAIR_END) == false) {
						TORVATRA.Game.Touken.Common.SingletonMonoBehaviour<TORVATRA.Game.Touken.Common.ConfManager>.Instance.PlayerData.tutorial =
					  int.Parse (recieveData ["tutorial"].ToString ());
					}

					// Only status 0 finishes the repair locally. finishRepair runs as a separate
					// coroutine that this one does not wait for.
					if (status == 0) {
						// 入渠終わるのを処理する
						StartCoroutine (finishRepair ());

						repairTime = string.Empty;
					}
				}
			}
		}
	}
}
