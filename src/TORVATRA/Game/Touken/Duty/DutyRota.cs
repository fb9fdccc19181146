/*
 * Runs the expedition selection screen as a per-frame state machine. OnEnable clears the shared
 * slot assignments and picks the data state, which fetches /duty, fills six sword slots in three
 * pairs (horse, field, bout) and loads audio, header and tutorial bundles; it then fades in and,
 * if an expedition is running, counts down to its end time. SelectBtn opens the sword list
 * filtered by SetSerialIdList, RemoveBtn empties slots, and SetDutyStartBtnBool allows a start
 * only when each pair is complete or empty and at least one sword is set. StartBtn posts the
 * assignments, plays the start animation and a conversation, then returns home.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.ADV;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Tutorial;
using TORVATRA.Game.Touken.Master;

/*!
	@brief		遠征選択
	
	@date		2014/01/08
	@version	1.0
*/
namespace TORVATRA.Game.Touken.Duty
{
public class DutyRota : TORVATRAMonoBehaviour {

	//! 遠征データ
	public TORVATRA.Game.Touken.Conf.PlayerData mConfPlayer;
	public TORVATRA.Game.Touken.Conf.SwordInfoSprite mSwordInfo;
	public TORVATRA.Game.Touken.API.DutyData mDutyData;
	public GameObject mSwordList;
	
	public TORVATRA.Game.Touken.Formation.FormationStatus[] mSlotSelect;
	public GameObject mStartBtn;
	public GameObject mDutyingBoard;
	public Text mDutyTime;
	/// <summary>
	/// Serial id of the sword in each slot, indexed by the SLOT_ constants, with 0 meaning empty.
	/// It is static, so it is shared by every instance and kept across enables, which is why
	/// OnEnable zeroes it.
	/// </summary>
	public static int[] mSlotSwordId = new int[SLOT_NUM_];
	/// <summary>
	/// Index of the slot whose select button was last pressed; SetSerialIdList reads it.
	/// </summary>
	public static int mSlotId = 0;
	private DateTime mDutyEnd;
	public GameObject mStartAnime;
	public Toggle mStartAnimeSkip;

	//! 更新状態
	private int mRNo;

	//! 基本的に待機状態。データロードした後に待機状態にする
	private const int UPDATE_RNO_STAY_ = 0;
	//! ロードの開始をここでおこない、ロードが終わったら待機状態にする
	private const int UPDATE_RNO_DATA_ = 1;
	/// <summary>
	/// UPDATE_RNO_ values index the handler array built in Update, so each must equal its handler's
	/// position there.
	/// </summary>
	private const int UPDATE_RNO_FADEIN_ = 2;
	private const int UPDATE_RNO_TIME_TEST_ = 3;

	/// <summary>
	/// Adjacent slots (0-1, 2-3, 4-5) form one pair each, matching the id order read from /duty and
	/// the horse, field and bout parameters sent on start.
	/// </summary>
	private const int SLOT_HORSE_1_ = 0;
	private const int SLOT_HORSE_2_ = 1;
	private const int SLOT_FIELD_1_ = 2;
	private const int SLOT_FIELD_2_ = 3;
	private const int SLOT_BOUT_1_ = 4;
	private const int SLOT_BOUT_2_ = 5;
	private const int SLOT_NUM_ = 6;
	private const int SLOT_NOT_ = 0;
	
	//! チュートリアル
	public TORVATRA.Game.Touken.Tutorial.CheckTutorial	tutorial;


	//BGMオブジェクト
	public AudioClip BGM;
	//SE
	public AudioClip mSelectSe;
	public AudioClip mCancelSe;
	public AudioClip mPagerSe;

	private delegate void VOID_FUNC ();

	void OnEnable ()
	{
		mConfPlayer = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
		mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;
		// Data state (UPDATE_RNO_DATA_), so the first Update after enabling begins loading.
		mRNo = 1;

		for (int num = 0; num < mSlotSwordId.Length; ++num) {
			mSlotSwordId [num] = 0;
		}
	}

	void Update ()
	{
		VOID_FUNC[] mFunc = {
			UpdateStay,
			UpdateData,
			UpdateFadein,
			UpdateTimeTest
		};
		// mRNo picks the handler and must stay within the four UPDATE_RNO_ values.
		mFunc [mRNo] ();
	}
	
	//待機
	void UpdateStay ()
	{
	}



	private void UpdateData ()
	{
		StartCoroutine (SetData ());
		// Switching to stay right after starting the coroutine stops later frames from starting
		// another load; SetData moves the state on when it finishes.
		mRNo = UPDATE_RNO_STAY_;
	}
	
	private IEnumerator SetData ()
	{

		//遠征データ取得
		ToukenAppServerRequest req = new ToukenAppServerRequest (this);
		yield return StartCoroutine (req.api ("/duty", null, true));

	

		JsonData json = req.getReceiveJsonData ();
		// The response text goes through ForgeData.ConvJsonText and is parsed again; the typed
		// DutyJson and the slot logic use this copy, while the icon download uses the first parse.
		String json_text = ForgeData.ConvJsonText (req.getReceiveJsonText ());
		JsonData json_test = JsonMapper.ToObject (json_text);
		DutyJson duty = JsonMapper.ToObject<DutyJson> (json_test.ToJson ());

		mDutyData.Duty = duty;
		yield return StartCoroutine (SingletonMonoBehaviour<SwordIconDownloadManager>.Instance.DownloadSwordIcon (json));

		mStartBtn.SetActive (true);

		mStartBtn.GetComponent<Toggle> ().interactable = false;		
		mStartBtn.GetComponent<TabEvent> ().interactable = false;
		mDutyingBoard.SetActive (false);

		// Order matches the SLOT_ constants, so slot_id indexes both this table and mSlotSelect,
		// and mSlotSelect must hold at most six slots.
		string[] id_tbl = { 
				mDutyData.Duty.duty.horse_id1,
				mDutyData.Duty.duty.horse_id2,
				mDutyData.Duty.duty.field_id1,
				mDutyData.Duty.duty.field_id2,
				mDutyData.Duty.duty.bout_id1,
				mDutyData.Duty.duty.bout_id2
			};

		for (int slot_id = 0; slot_id < mSlotSelect.Length; ++slot_id) {

			SetSlotDispNot (mSlotSelect[slot_id]);

			// A null id means an empty slot, which keeps the empty display; if the response's duty
			// object has any members, its select button is also made non-clickable.
			if (id_tbl [slot_id] == null) {

				//遠征はじめてないので、リムーブボタンは出さない
				if (json_test ["duty"].Count > 0) {
					mSlotSelect [slot_id].mSelectBtn.interactable = false;
				}
				continue;
			}

			SetSlotDispDuty (mSlotSelect[slot_id]);
			SetDutySlotDispSword (slot_id, id_tbl [slot_id]);
		
		}
		
		// The dutying board was hidden above, so the start button is shown here unless finished_at
		// below shows an expedition still running.
		mStartBtn.SetActive (mDutyingBoard.activeInHierarchy == false);

		if (mDutyData.Duty.duty.finished_at != null) {
			mDutyEnd = DateTime.Parse (mDutyData.Duty.duty.finished_at);

			// A positive remaining span shows the countdown board; zero or less shows the start
			// button.
			TimeSpan ts = mDutyEnd - DateTime.Now;		

			mStartBtn.SetActive (ts.TotalSeconds <= 0);
			mDutyingBoard.SetActive (ts.TotalSeconds > 0);
			
		}
		GetComponent<SwordScrollList> ().mSetSwordInfo = GetComponent<DutySwordSelect>().SetSwordDisp;
		GetComponent<SwordScrollList> ().InitData (json_test);
		
		mSwordList.SetActive(false);
		mStartAnime.SetActive(false);
		mStartAnimeSkip.gameObject.SetActive(false);

		yield return StartCoroutine(BundleLoad());

		// Fade in only after the bundles are loaded, because FadeIn plays the BGM loaded there.
		mRNo = UPDATE_RNO_FADEIN_;
		
		yield break;
	}

	// Fadeinを挟む前に必要なAssetをLoadする.
	private IEnumerator	BundleLoad(){
	
		//遠征BGM
		string bgmPath = AssetPathUtil.GetBGMPath( 3 );
		string sePath1 = AssetPathUtil.GetSEPath(3, true);
	
		List<string> BundleList = new List<string>();
		
		List<string>HeaderPathList = GetComponent<HeaderContentsManager>().HeaderBundlePath();
		
		string dutySelectTutorialPath = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviDutyCanvas");

		//チュートリアル
		if (!Tutorial.Tutorial.isCompelte( (uint)mConfPlayer.tutorial, Tutorial.Tutorial.TUTORIAL_WORK )) {
			// The tutorial navigation prefab is requested only while the work tutorial is
			// incomplete; the same check below guards reading it from Assets.
			BundleList.Add (dutySelectTutorialPath);
		}
		
		foreach (string Path in HeaderPathList) {
			BundleList.Add (Path);
		}
		

		
		BundleList.Add (bgmPath);
		BundleList.Add (sePath1);
		BundleList.Add (AssetPathUtil.GetSEPath(4, true));
		BundleList.Add (AssetPathUtil.GetSEPath(2, true));

		Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
		

		// The progress display runs alongside the load and is not awaited.
		StartCoroutine (SingletonMonoBehaviour<SceneManager>.Instance.ProgressCheck(false));
		yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
		// Each lookup uses the same path string that was added to BundleList, so Assets must be
		// keyed by those paths.
		BGM = Assets[bgmPath] as AudioClip;
		
		//Headerの初期化
		HeaderContentsManager header = GetComponent<HeaderContentsManager>();
		header.Initialize(Assets);
		mSelectSe = Assets[sePath1] as AudioClip;
		mCancelSe = Assets[AssetPathUtil.GetSEPath(2, true)] as AudioClip;
		mPagerSe = Assets[AssetPathUtil.GetSEPath(4, true)] as AudioClip;
		header.headerButton.SE = Assets[sePath1] as AudioClip;
		header.globalMenu.SE = Assets[sePath1] as AudioClip;
        		
		//チュートリアル用のナビをセットします。
		if (! Tutorial.Tutorial.isCompelte( (uint)mConfPlayer.tutorial, Tutorial.Tutorial.TUTORIAL_WORK )) {
			tutorial.foxNavi = Assets[dutySelectTutorialPath] as GameObject;
		}

		yield break;
	}

	// FadeinをしてStetusを進める.
	private void	FadeIn(){

		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(BGM);
		SingletonMonoBehaviour<SceneManager>.Instance.LoadingLogoFlag = false;	
		SingletonMonoBehaviour<SceneManager>.Instance.FadeIn (null, "FadeFlag");
		mRNo = UPDATE_RNO_STAY_;
		// With an end time present, the countdown state takes over; otherwise the screen idles.
		if (mDutyData.Duty.duty.finished_at != null) {			
			mRNo = UPDATE_RNO_TIME_TEST_;
		}		
	}
	
	private void
	UpdateFadein ()	{
		tutorial.Initialize();					//必要なタイミングでTutorialの初期化.

		FadeIn();
	}
	
	//遠征はいつ終わるかな？
	void UpdateTimeTest ()
	{
		TimeSpan ts = mDutyEnd - DateTime.Now;		
		double sec = ts.TotalSeconds;

		// Once the end time has passed, the display is forced to 00:00:00, the stored end time is
		// cleared and the state returns to stay, so this runs one last time.
		if (ts.TotalSeconds < 0) {
			mDutyData.Duty.duty.finished_at = null;
			sec = 0;
			mRNo = UPDATE_RNO_STAY_;
		}

		// Truncating split: 3725.4 seconds gives hour 1 leaving 125.4, minute 2 leaving 5.4,
		// second 5, shown as 01:02:05.
		int hour = (int)(sec / 60 / 60);
		sec -= hour * 60 * 60;
		int minute = (int)(sec / 60);
		sec -= minute * 60;

		int second = (int)sec;
		mDutyTime.text = hour.ToString ("d2") + ":" + minute.ToString ("d2") + ":" + second.ToString("d2");
	}

	//"リムーブ"or"包丁アイコン"クリック
	public void SelectBtn ()
	{
		for (int slot_id = 0; slot_id < mSlotSelect.Length; ++slot_id) {		

			if (mSlotSelect[slot_id].mSelectBtn.isOn == false) {
				continue;
			}

			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE (mSelectSe);
			mSlotId = slot_id;
			// The toggle is reset so the slot's next press registers again.
			mSlotSelect[slot_id].mSelectBtn.isOn = false;

			GetComponent<DutySwordSelect>().Initialize();
			SetSerialIdList ();
			mSwordList.SetActive(true);

		}
		
		// Two back-key callbacks are registered in turn: DutySwordSelect.RemoveBtn, then the
		// cancel sound.
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(gameObject.GetComponent<DutySwordSelect>().RemoveBtn );
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(PlaySeCancel );
		
	}
	
	public void RemoveBtn ()
	{
		for (int slot_id = 0; slot_id < mSlotSelect.Length; ++slot_id) {

			// A slot is cleared when its status toggle is on; 0 marks it empty, and
			// SetDutyStartBtnBool then recomputes the start button from the slot displays.
			if (mSlotSelect[slot_id].mPartyStatus01.GetComponent<Toggle>().isOn == false) {
				continue;
			}

			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE (mSelectSe);
			SetSlotDispNot (mSlotSelect[slot_id]);
			mSlotSwordId [slot_id] = 0;
			mStartBtn.GetComponent<Toggle> ().interactable = false;
			mStartBtn.GetComponent<TabEvent> ().interactable = false;
			mSlotSelect[slot_id].mPartyStatus01.GetComponent<Toggle>().isOn = false;
			
		}

		SetDutyStartBtnBool ();
	}
	
	public void StartBtn ()
	{
		for (int slot_id = 0; slot_id < mSlotSelect.Length; ++slot_id) {

			// Slots showing a chosen sword (mPartyStatus01 active) switch to the on-duty display.
			if (mSlotSelect[slot_id].mPartyStatus01.activeSelf == false) {
				continue;
			}

			SetSlotDispDuty (mSlotSelect [slot_id]);

		}
		
		mStartBtn.SetActive (false);
		mDutyingBoard.SetActive (true);
		mStartAnime.SetActive (true);
		StartCoroutine (DutyStart ());
	}
	
	private IEnumerator DutyStart () 
	{

		
		Dictionary<string, string> param = new Dictionary<string,string> ();
		// Pair 0 (slots 0 and 1) fills horse_id, pair 1 field_id, pair 2 bout_id. With ids 12 and
		// 0 the value is "12,0"; a pair whose ids sum to 0 sends an empty string.
		for (int para = 0; para < mSlotSwordId.Length/2; ++para) {
			string[]talk_para_tbl = {"horse_id", "field_id", "bout_id"};
			if (mSlotSwordId [para*2 + 0] + mSlotSwordId [para*2 + 1] > 0) {
				param.Add (talk_para_tbl [para], mSlotSwordId [(para*2) + 0].ToString () + "," + mSlotSwordId [(para*2) + 1].ToString ());
			} else {
				param.Add (talk_para_tbl [para], String.Empty);
			}
		}
		
		//遠征ゆくゆく
		ToukenAppServerRequest req = new ToukenAppServerRequest (this);

		
		yield return StartCoroutine(req.api ("/duty/start", param, false));
        
		JsonData json = req.getReceiveJsonData ();
		// The returned finished_at is stored as the player's duty end time.
		mConfPlayer.duty_end_time = json ["finished_at"].ToString ();
		
		mStartAnimeSkip.gameObject.SetActive (true);
		mStartAnimeSkip.isOn = false;

		// Waits until the start animation's layer 0 reaches normalizedTime 1 or the skip toggle is
		// turned on, whichever comes first.
		while (mStartAnime.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1 && ! mStartAnimeSkip.isOn) {
			yield return null;
		}

		mStartAnime.SetActive (false);
		mStartAnimeSkip.gameObject.SetActive (false);

		List<Dictionary<string,string>>talk = new List<Dictionary<string,string>> ();
		// Each talk key except conversation_id becomes one entry that holds its sword_id as a
		// string, or null when it is absent.
		foreach (string key in ((IDictionary)json ["talk"]).Keys) {
			if (key == "conversation_id") {
				continue;
			}

			string[] talk_para_tbl = {"sword_id"};
			Dictionary<string,string> talk_para = new Dictionary<string, string> ();
			for (int para = 0; para < talk_para_tbl.Length; ++para) {
				if (json ["talk"] [key] [talk_para_tbl [para]] != null) {
					talk_para.Add (talk_para_tbl [para], json ["talk"] [key] [talk_para_tbl [para]].ToString ());
				} else {
					talk_para.Add (talk_para_tbl [para], null);
				}
			}
			talk.Add (talk_para);
		}

		// conversation_id and type must parse as integers, or int.Parse throws.
		int conversation_id = int.Parse (json ["talk"] ["conversation_id"].ToString ());
		yield return StartCoroutine(SingletonMonoBehaviour<AdvManager>.Instance.AdvDutyStart (
				int.Parse (json ["type"].ToString ()),
				conversation_id,
				talk,
				mConfPlayer.furniture_id,
				true
				)
		);

		//反応するようにしておく
		SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.IsEnable = true;
		
		//TOPに戻る
		SingletonMonoBehaviour<SceneManager>.Instance.EnableUIView("Home", false);
	}
	
	public void SetDutySlotDispSword (int slot_id, string serial_id)
	{


		// The sword is looked up by serial id in the duty response and passed through JSON again
		// so that SetSwordInfo receives a JsonData.
		DutyJson.cSword sword = mDutyData.Duty.sword [serial_id];

		JsonData Tmp = JsonMapper.ToObject (JsonMapper.ToJson (sword));


		mSwordInfo.SetSwordInfo (mSlotSelect [slot_id].gameObject, -1, Tmp, null, true);
	}

	public void SetSlotDispNot (TORVATRA.Game.Touken.Formation.FormationStatus slot)
	{
		// Empty display: select button visible and clickable, both status views and the character
		// background hidden.
		slot.mSelectBtn.gameObject.SetActive (true);
		slot.mSelectBtn.interactable = true;
		slot.mPartyStatus01.SetActive (false);
		slot.mCharaBack.gameObject.SetActive (false);
		slot.mPartyStatus02.SetActive (false);
	}
	
	public void SetSlotDispSword (TORVATRA.Game.Touken.Formation.FormationStatus slot)
	{
		// Chosen display: select button hidden, first status view and background shown.
		slot.mSelectBtn.gameObject.SetActive (false);
		slot.mPartyStatus01.SetActive (true);
		slot.mCharaBack.gameObject.SetActive (true);
		slot.mPartyStatus02.SetActive (false);
	}
	
	public void SetSlotDispDuty (TORVATRA.Game.Touken.Formation.FormationStatus slot)
	{
		// On-duty display: select button visible but not clickable, second status view and
		// background shown.
		slot.mSelectBtn.gameObject.SetActive (true);
		slot.mSelectBtn.interactable = false;
		slot.mPartyStatus01.SetActive (false);
		slot.mCharaBack.gameObject.SetActive (true);
		slot.mPartyStatus02.SetActive (true);
	}
	
	//リムーブの時用IDリスト送る
	private void SetSerialIdList ()
	{
		List<string> serial_id_list = new List<string> ();
		List<string> sword_id_list = new List<string> ();
		// Adjacent slots are swapped here, so now_duty_slot_id[mSlotId] is the sword in the other
		// slot of the selected pair; for mSlotId 0 it reads slot 1.
		int[] now_duty_slot_id = { 
			mSlotSwordId [SLOT_HORSE_2_],
			mSlotSwordId [SLOT_HORSE_1_],
			mSlotSwordId [SLOT_FIELD_2_],
			mSlotSwordId [SLOT_FIELD_1_],
			mSlotSwordId [SLOT_BOUT_2_],
			mSlotSwordId [SLOT_BOUT_1_] };

		// sword_id_list collects the sword ids of all occupied slots.
		for (int index = 0; index < now_duty_slot_id.Length; ++index) {
			if (now_duty_slot_id [index] <= 0) {
				continue;
			}
			sword_id_list.Add (mDutyData.Duty.sword [now_duty_slot_id [index].ToString ()].sword_id);
		}

		foreach (DutyJson.cSword it_sword in mDutyData.Duty.sword.Values) {
			
			bool overlap_sword_id = false;
			int count = mSlotSwordId.Length;

			// Candidates with the same sword id or base id as the partner slot's sword are
			// skipped.
			if (now_duty_slot_id [mSlotId] != 0) {
				if (mDutyData.Duty.sword [now_duty_slot_id [mSlotId].ToString ()].sword_id == it_sword.sword_id) {
					continue;
				}
				if (SwordMasterTable.IsSameBaseId(mDutyData.Duty.sword [now_duty_slot_id [mSlotId].ToString ()].sword_id, it_sword.sword_id)) {
					continue;
				}
					
			}

			//疲労困ぱいした場合は、表示しない
			if (int.Parse(it_sword.status) == 2) {
				continue;
			}
			
			// count ends as the number of slots holding this serial id, so a sword already placed
			// in any slot is left out.
			for (int index = 0; index < mSlotSwordId.Length; ++index) {
				if (mSlotSwordId [index].ToString () != it_sword.serial_id) {
					--count;
				}
			}

			// A sword whose id equals, or shares a base id with, any slotted sword is also left
			// out.
			for (int index = 0; index < sword_id_list.Count; ++index) {
				if (sword_id_list [index] == it_sword.sword_id || SwordMasterTable.IsSameBaseId(sword_id_list [index], it_sword.sword_id )) {
					overlap_sword_id = true;
					break;
				}
			}

			if ((0 < count) || overlap_sword_id) {
				continue;
			}
			
			serial_id_list.Add (it_sword.serial_id);
		}

		GetComponent<SwordScrollList> ().SetIdList (serial_id_list);
	}
	
	//遠征開始ボタンフラグ切り替え
	public void SetDutyStartBtnBool ()
	{
		bool[] halfCheck = { true, true, true };
		bool btn_flg = false;
		// halfCheck is true for a pair whose two slots are both filled or both empty, and btn_flg
		// turns true once any slot is filled. Slots 0 and 1 filled with the rest empty enables the
		// button; only slot 0 filled leaves halfCheck[0] false and disables it. halfCheck has
		// three entries, so at most six slots.
		for (int slot_id = 0; slot_id < mSlotSelect.Length/2; ++slot_id) {
			halfCheck [slot_id] = mSlotSelect [slot_id * 2].mPartyStatus01.activeInHierarchy == mSlotSelect [(slot_id * 2) + 1].mPartyStatus01.activeInHierarchy;
			btn_flg = btn_flg || mSlotSelect [slot_id * 2].mPartyStatus01.activeInHierarchy || mSlotSelect [(slot_id * 2) + 1].mPartyStatus01.activeInHierarchy;
		}

		mStartBtn.GetComponent<Toggle> ().interactable = halfCheck [0] && halfCheck [1] && halfCheck [2] && btn_flg;		
		// TabEvent copies the Toggle's interactable state.
		mStartBtn.GetComponent<TabEvent> ().interactable = mStartBtn.GetComponent<Toggle> ().interactable;
	}
	
	public void PlaySeSelect(){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mSelectSe);
	}
	
	public void PlaySeCancel(){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mCancelSe);
	}

	//SE追加
	public void PlaySePager(){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(mPagerSe);
	}
}

}
