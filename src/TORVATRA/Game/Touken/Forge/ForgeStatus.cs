/*
 * Runs the forge screen: it loads assets and the player's forge state from the server, shows a
 * countdown for each of the four forge slots, and handles the buttons that finish a slot, either
 * when its timer ends or early by spending a help item. Update calls one handler each frame,
 * chosen by the static mRNo. OnEnable sets it to the data step, which starts SetData once. SetData
 * ends by moving to the fade-in step, which moves on to the timer step if any slot has a running
 * countdown, or to idle if none does. Swords obtained through Complete or HelpBillUse are added
 * locally by GetNewSword rather than by reloading the whole list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using TORVATRA.Game.Common;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Error;
using TORVATRA.Game.Touken.API;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Tutorial;

namespace TORVATRA.Game.Touken.Forge
{
	public class ForgeStatus : TORVATRAMonoBehaviour
	{
		private delegate void UPDATE_FUNC();
		
		/// <summary>
		/// Sets the size of the three per-slot time arrays, so slot indices 0 to 3 are valid for
		/// them.
		/// </summary>
		private const int FORGE_SLOT_MAX_ = 4;
	
		/// <summary>
		/// These values index FuncList in Update, so they must stay 0 to 3 in the same order as the
		/// handlers listed there.
		/// </summary>
		public const int UPDATE_RNO_STAY_   = 0;
		public const int UPDATE_RNO_DATA_   = 1;
		public const int UPDATE_RNO_FADEIN_ = 2;

		public const int UPDATE_RNO_TIME_TEST_ = 3;

		private const int FPRGE_COMLETE_VOICE_ID = 12;

		public CreateSwordScript mForge;
		
		public PlayerData mConfPlayer;

		/// <summary>
		/// The server's "now" string from the /forge response, stored per slot when its timer was
		/// set.
		/// </summary>
		private string[] mStartTime     = new string[FORGE_SLOT_MAX_];
		/// <summary>
		/// The local clock at the moment the timer was set, stored as a string and parsed again
		/// each frame to measure how much time has passed on the device.
		/// </summary>
		private string[] mStartDateTime = new string[FORGE_SLOT_MAX_];
		/// <summary>
		/// The finish time per slot; an empty string means that slot has no running countdown, and
		/// FadeIn and UpdateTimeTest skip it.
		/// </summary>
		private string[] mForgeTime     = new string[FORGE_SLOT_MAX_];

		public ForgeData mForgeData;

		public TORVATRA.Game.Touken.Shop.ShopItemData mShopItemData;

		public GameObject mForgeStartBtn;

		public GameObject mUseOverPop;
	
		/// <summary>
		/// Set by SetForgeTime when a slot is already finished at load time, so that FadeIn plays
		/// the completion voice once.
		/// </summary>
		private bool CompleteFlag;
	
		/// <summary>
		/// Static and 0-based; SelectBtn and HelpBillBtn set it, and HelpBillUse reads it later to
		/// know which slot to send to the server.
		/// </summary>
		public static int mSelectId;
	
		/// <summary>
		/// Static, so every instance shares one step value; any value outside 0 to 3 would make the
		/// FuncList index in Update fail.
		/// </summary>
		public static int mRNo;

		public bool isAdvPlay;

		public AudioClip BGM;
		public AudioClip CompleteVoice;
		public AudioClip mSelectSe;
		public AudioClip mCancelSe;
		public AudioClip mPagerSe;
		public AudioClip mDisSe;

		public CheckTutorial tutorial;
		
		//便利ツールを使ったときに制作画面へ戻ってきた時の処理をスキップするため
		public static bool convenientTool = false;

		public static bool extension = false;

		private void Start()
		{
		}

		/// <summary>
		/// Each time the object is enabled, the step is set back to data loading and every slot
		/// timer is cleared, so the screen rebuilds itself from fresh server data.
		/// </summary>
		private void OnEnable()
		{
			mConfPlayer = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;

			mRNo = UPDATE_RNO_DATA_;
			mSelectId = 0;
			
			for(int i=0; i<mForgeTime.Length; i++)
			{
				mForgeTime[i] = string.Empty;
			}

			mConfPlayer = SingletonMonoBehaviour<ConfManager>.Instance.PlayerData;
			
			convenientTool = false;
		}

		private void Update()
		{
			// The array is built again every frame; its order has to match the UPDATE_RNO_
			// constants.
			UPDATE_FUNC[] FuncList = {
				UpdateStay,
				UpdateData,
				UpdateFadein,
				UpdateTimeTest,
			} ;
	
			FuncList[ mRNo ]() ;
		}
	
		private void UpdateStay()
		{
		}

		private void UpdateData()
		{
			StartCoroutine(SetData());

			// Switching to idle straight away makes sure SetData starts only once, even though the
			// coroutine runs over several frames.
			mRNo = UPDATE_RNO_STAY_;
		}

		private IEnumerator SetData()
		{
			
			// Kept active while loading and turned off at the end of SetData.
			mForge.CreateSowrdContentObj.SetActive(true);
			
			// バンドル読み込み
			yield return StartCoroutine(this.BundleLoad());

			// データ取得
			ToukenAppServerRequest req = new ToukenAppServerRequest(this);
			yield return StartCoroutine(req.api("/forge", null, true));
			JsonData json = req.getReceiveJsonData();

			// エラーチェック用
			string json_text = ForgeData.ConvJsonText(req.getReceiveJsonText());
			ErrorCheck.ErrorStatusCheck(req.getReceiveJsonData());
			
			// The converted text is parsed again; the API.Forge mapping, the sword count and the
			// list setup use this copy, while the icon download and the "now" time use the raw
			// json.
			JsonData json_test = JsonMapper.ToObject(json_text);

			API.Forge forge = JsonMapper.ToObject<API.Forge>(json_test.ToJson());

			mForgeData.Forge = forge;

			yield return StartCoroutine(SwordIconDownloadManager.Instance.DownloadSwordIcon(json));

			mForge.CharaNum = json_test["sword"].Count;

			mForge.CharaMaxNum = mConfPlayer.max_sword;
			
			mForge.CreateRequestNum = mConfPlayer.bill;

			// Player item slots 4 to 7 go into BillNumList in order, and slot 8 is used as
			// HelpNum.
			mForge.BillNumList[0]=mConfPlayer.item[4];
			mForge.BillNumList[1]=mConfPlayer.item[5];
			mForge.BillNumList[2]=mConfPlayer.item[6];
			mForge.BillNumList[3]=mConfPlayer.item[7];
			
			mForge.HelpNum = mConfPlayer.item[8];

			mForge.Initialize();

			// Every slot is first reset to idle, and slots at or past forge_slot are then locked;
			// for example, with forge_slot 2, indices 2 and 3 are marked unavailable.
			for( int i = 0; i < mForge.SelectSitScript.Length ; ++i )
			{
				mForge.SelectSitScript[i].SetForgeSlotStay();
				
				if(i+1 > mConfPlayer.forge_slot)
				{
					mForge.SelectSitScript[i].SetForgeSlotNot();
				}
				
			}
			
			foreach(string key in mForgeData.Forge.forge.Keys)
			{
				// Server keys are 1-based slot numbers, so key "1" maps to array index 0.
				SetForgeTime(int.Parse(key)-1, json["now"].ToString(), mForgeData.Forge.forge[key].finished_at);
				
			}

			GetComponent<SwordScrollList>().InitData(json_test);
			
			GetComponent<SwordScrollList>().SetSortTypeLvBtn();
			
			GetComponent<SwordScrollList>().SetSortTypeGetBtn();
			
			GetComponent<SwordScrollList>().SortBtn();
			
			GetComponent<ForgeDismantle>().InitSwordIdList(json_test);
			
			mForge.CreateSowrdContentObj.SetActive(false);
			// The step moves to fade-in only after everything above has finished, so FadeIn never
			// runs before the data is ready.
			mRNo = UPDATE_RNO_FADEIN_;
		}

		private IEnumerator BundleLoad()
		{
			List<string> BundleList = new List<string>();

			int swordId = SwordMasterTable.getData( mConfPlayer.secretary ).Base_id;
			string CompleteVoicePath = VoicePathUtil.GetVoicePath("Forge", mConfPlayer.secretary, FPRGE_COMLETE_VOICE_ID);

			string bgmPath = AssetPathUtil.GetBGMPath(2);

			// チュートリアル画面
			string forgeSelectTutorialPath = AssetPathUtil.GetTutorialPrefabPath("TutorialNaviForgeNewCanvas");

			// The tutorial prefab is loaded only while this tutorial step is unfinished; the
			// matching check further down must agree, or the lookup in Assets would find no key.
			if(!Tutorial.Tutorial.isCompelte((uint)mConfPlayer.tutorial, Tutorial.Tutorial.TUTORIAL_EQUIP_FORGE))
			{
				BundleList.Add(forgeSelectTutorialPath);
			}
			BundleList.Add("Touken/Prefabs/Effects/Forge/TouchAndFlickCircleL.prefab");
			
			List<string> HeaderPathList = GetComponent<HeaderContentsManager>().HeaderBundlePath();

			foreach( string Path in HeaderPathList )
			{
				BundleList.Add(Path);
			}

			BundleList.Add(bgmPath);
			BundleList.Add(CompleteVoicePath);

			BundleList.Add(AssetPathUtil.GetSEPath(2, true));
			BundleList.Add(AssetPathUtil.GetSEPath(3, true));
			BundleList.Add(AssetPathUtil.GetSEPath(4, true));
			BundleList.Add(AssetPathUtil.GetSEPath(25, true));

			Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();

			// Started without waiting for it, so the progress display runs alongside the asset
			// load.
			StartCoroutine(SceneManager.Instance.ProgressCheck(false));
			yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList,Assets));

			// Assets is keyed by the same path strings that were added to BundleList, so the SE
			// paths are built again here with the same arguments in order to look them up.
			BGM = Assets[bgmPath] as AudioClip;

			CompleteVoice = Assets[CompleteVoicePath] as AudioClip;
			
			mCancelSe = Assets[AssetPathUtil.GetSEPath(2, true)] as AudioClip;
			
			mSelectSe = Assets[AssetPathUtil.GetSEPath(3, true)] as AudioClip;

			mPagerSe = Assets[AssetPathUtil.GetSEPath(4, true)] as AudioClip;
			
			mDisSe = Assets[AssetPathUtil.GetSEPath(25, true)] as AudioClip;
			
			GetComponent<ForgeMaterial>().mSelectSe = mSelectSe;

			HeaderContentsManager header = GetComponent<HeaderContentsManager>();
			header.Initialize(Assets);
			header.headerButton.SE = Assets[AssetPathUtil.GetSEPath(3, true)] as AudioClip;
			header.globalMenu.SE = Assets[AssetPathUtil.GetSEPath(3, true)] as AudioClip;
			
			GetComponent<ForgeMaterial>().mTouchAndFlickCirclePrefab = Assets["Touken/Prefabs/Effects/Forge/TouchAndFlickCircleL.prefab"] as GameObject;

			// The flick circle is instantiated under its anchor and given the camera,
			// ForgeMaterial and ForgeMaterialFlick references it needs; its OnEnable reads
			// mForgeMaterial, so these links must be set before it is next enabled.
			GetComponent<ForgeMaterial>().mTouchAndFlickCircle = Instantiate(GetComponent<ForgeMaterial>().mTouchAndFlickCirclePrefab);
			GetComponent<ForgeMaterial>().mTouchAndFlickCircle.transform.SetParent(GetComponent<ForgeMaterial>().mTouchAndFlickCirclePos.transform, false);
			GetComponent<ForgeMaterial>().mTouchAndFlickCircle.GetComponent<ForgeTouchAndFlickCircle>().mCameraSpaceCanvasCamera = GetComponent<SwordScrollList>().mScrollObject.CanvasCamera;
			GetComponent<ForgeMaterial>().mTouchAndFlickCircle.GetComponent<ForgeTouchAndFlickCircle>().mForgeMaterial = GetComponent<ForgeMaterial>();
			GetComponent<ForgeMaterialFlick>().mForgeFlick = GetComponent<ForgeMaterial>().mTouchAndFlickCircle.GetComponent<ForgeTouchAndFlickCircle>();

			if(!Tutorial.Tutorial.isCompelte((uint)mConfPlayer.tutorial, Tutorial.Tutorial.TUTORIAL_EQUIP_FORGE))
			{
				tutorial.foxNavi = Assets[forgeSelectTutorialPath] as GameObject;
			}

		}

		private void UpdateFadein()
		{
			FadeIn();
		}

		private void FadeIn()
		{
			tutorial.Initialize();

			SoundManager.Instance.PlayBGM(BGM);
			SceneManager.Instance.LoadingLogoFlag = false;
			SceneManager.Instance.FadeIn(null, "FadeFlag");
			
			if(CompleteFlag)
			{
				SoundManager.Instance.PlayVoice(CompleteVoice);
			}

			// Only the first slot found with a running timer matters here, because one is enough
			// to switch to the timer step.
			for(int i=0; i<mForgeTime.Length; i++)
			{
				if(mForgeTime[i] != string.Empty)
				{
					mRNo = UPDATE_RNO_TIME_TEST_;
					return;
				}
			}

			mRNo = UPDATE_RNO_STAY_;
		}

		private void UpdateTimeTest()
		{

			for(int i=0; i<mForgeTime.Length; i++)
			{
				if(mForgeTime[i] != string.Empty)
				{
					int slot = i;

					TimeSpan disTime;
					// Remaining time is the server-side duration minus the time passed locally;
					// for example, with server now at 10:00:00 and an end of 10:30:00, and 5
					// minutes passed on the device, the result is 25 minutes.
					disTime           = DateTime.Parse(mForgeTime[slot]) -  DateTime.Parse(mStartTime[slot]);
					disTime           = disTime - (DateTime.Now - DateTime.Parse(mStartDateTime[slot]));

					double disSeconds = disTime.TotalSeconds;
					// Splits the seconds into parts; for example, 5430 seconds gives hour 1, then
					// 2130 left, minutes 35, then seconds 30.
					int hour          = (int)(disSeconds / 60 / 60);
					disSeconds	     -= (int)(hour * 60 * 60);
					int minutes       = (int)(disSeconds / 60);
					disSeconds 	     -= (int)(minutes * 60);
					int seconds       = (int)disSeconds;

					// Once the parts add up to zero or less, the slot is marked finished, its
					// timer is cleared so later frames skip it, and the voice plays once.
					if(hour+minutes+seconds <= 0)
					{
						mForgeTime[slot] = string.Empty;
						mForge.SelectSitScript[slot].SetForgeSlotComp();
						SoundManager.Instance.PlayVoice(CompleteVoice);
					}
					mForge.SelectSitScript[slot].mForgeTimeHourText.text = hour.ToString("d2");
					mForge.SelectSitScript[slot].mForgeTimeMinutesText.text = minutes.ToString("d2");
					mForge.SelectSitScript[slot].mForgeTimeSecondsText.text = seconds.ToString("d2");
				}
					
			}
		}

		public void SelectBtn()
		{
			for( int i = 0; i < mForge.SelectSitScript.Length ; ++i )
			{
				if(mForge.SelectSitScript[i].CreateSowrdObjOpenBtn.isOn)
				{
					// SE鳴らす
					SoundManager.Instance.PlaySE(mSelectSe);
					
					mSelectId = i;
					
					mForge.SelectSitScript[i].CreateSowrdObjOpenBtn.isOn = false;
					
					GetComponent<ForgeMaterial>().Initialize();
				
					mForge.HelpNumBefore.text = mForge.HelpNum.ToString();
					mForge.HelpNumBeforePop.text = mForge.HelpNum.ToString();
					mForge.HelpNumAfter.text = (mForge.HelpNum - 1).ToString();
					mForge.HelpNumAfterPop.text = (mForge.HelpNum - 1).ToString();

					// The forge start button is enabled only when all four resources are at least
					// 50.
					bool result = mConfPlayer.charcoal >= 50 & mConfPlayer.steel >= 50 & mConfPlayer.coolant >= 50 & mConfPlayer.file >= 50;
					mForgeStartBtn.GetComponent<Button>().interactable = result;
					// The "no help item" overlay is shown when the player's item slot 8 is zero or
					// less.
					mForge.mHelpNotBtn.SetActive((SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.item[8] <= 0));
				}
			}
		}
		
		public void HelpBillBtn()
		{
			for( int i = 0; i < mForge.SelectSitScript.Length ; ++i )
			{

				if(mForge.SelectSitScript[i].HelpBtn.isOn)
				{
					// SE鳴らす
					SoundManager.Instance.PlaySE(mSelectSe);
					
					mForge.HelpNumBefore.text = mForge.HelpNum.ToString();
					mForge.HelpNumBeforePop.text = mForge.HelpNum.ToString();
					mForge.HelpNumAfter.text = (mForge.HelpNum - 1).ToString();
					mForge.HelpNumAfterPop.text = (mForge.HelpNum - 1).ToString();

					mSelectId = i;
					
					mForge.SelectSitScript[i].HelpBtn.isOn = false;
				}
			}

		}
		
		public IEnumerator HelpBillUse()
		{
			mForge.CreateStartLockLayerObj.SetActive(true);
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			// Sets a back-key callback that does nothing, so the back key has no effect during the
			// request and the scene that follows; it is reset at the end.
			SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(()=>{});

			Dictionary<string, string> param = new Dictionary<string, string>();
			
			// The server expects 1-based slot numbers.
			param.Add("slot_no", (mSelectId+1).ToString());

			ToukenAppServerRequest req = new ToukenAppServerRequest(this);
			string accessName = Tutorial.Tutorial.isCompelte((uint)mConfPlayer.tutorial, Tutorial.Tutorial.TUTORIAL_FORGE_END)
				? "/forge/fast" : "/tutorial/forgefinish";
			yield return StartCoroutine(req.api(accessName, param, false));
			
			JsonData json = req.getReceiveJsonData();

			ErrorCheck.ErrorStatusCheck(req.getReceiveJsonData());

			// The help item count is lowered locally rather than read back from the response.
			mConfPlayer.item[8]--;
			if(!Tutorial.Tutorial.isCompelte((uint)mConfPlayer.tutorial, Tutorial.Tutorial.TUTORIAL_FORGE_END))
			{
				mConfPlayer.tutorial = JsonUtil.toInt(json["tutorial"]);
			}

			mForgeTime[mSelectId] = string.Empty;

			GetNewSword(json);

			// Waits until the slot's help animation has deactivated itself before the scene
			// starts.
			while(mForge.SelectSitScript[mSelectId].HelpAnimObj.activeInHierarchy){ yield return null; }
			SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = true;
			isAdvPlay = true;
			// The BGM is muted and isAdvPlay is true only while this scene runs.
			yield return StartCoroutine(SingletonMonoBehaviour<TORVATRA.Game.Touken.ADV.AdvManager>.Instance.AdvGetSwordStart(int.Parse(json["sword_id"].ToString()), 0, false, false));
			isAdvPlay = false;
			SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = false;
			mForge.CreateStartLockLayerObj.SetActive(false);
			mForge.SelectSitScript[mSelectId].SetForgeSlotStay();
			SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
		}

		public void CompleteBtn()
		{
			int slot = 0;
			for(int i=0; i<mForge.SelectSitScript.Length; i++)
			{
				if(mForge.SelectSitScript[i].CompleteBtn.GetComponent<Toggle>().isOn)
				{
					SoundManager.Instance.PlaySE(mSelectSe);
					slot = i;
					mForge.SelectSitScript[i].CompleteBtn.GetComponent<Toggle>().isOn = false;
					// 所持数の上限に達している場合はポップアップ表示
					if(mForge.CharaNum >= mForge.CharaMaxNum)
					{
						mUseOverPop.SetActive(true);
						return;
					}

					// Only reached when the sword count is still below the maximum; otherwise the
					// over-limit popup is shown and no request is sent.
					StartCoroutine(Complete(slot));
				}
			}
		}

		private IEnumerator Complete(int slot)
		{
			mForge.CreateStartLockLayerObj.SetActive(true);

			Dictionary<string, string> param = new Dictionary<string, string>();
			
			// Converts the 0-based slot to the server's 1-based slot_no.
			param.Add("slot_no", (slot+1).ToString());

			ToukenAppServerRequest req = new ToukenAppServerRequest(this);
			string accessName = Tutorial.Tutorial.isCompelte((uint)mConfPlayer.tutorial, Tutorial.Tutorial.TUTORIAL_FORGE_END)
				? "/forge/complete" : "/tutorial/forgefinish";
			yield return StartCoroutine(req.api(accessName, param, false));
			
			JsonData json = req.getReceiveJsonData();

			ErrorCheck.ErrorStatusCheck(req.getReceiveJsonData());
			
			if(!Tutorial.Tutorial.isCompelte((uint)mConfPlayer.tutorial, Tutorial.Tutorial.TUTORIAL_FORGE_END))
			{
				mConfPlayer.tutorial = JsonUtil.toInt(json["tutorial"]);
			}

			// Adds the new sword to the local lists before the scene plays, which also raises
			// CharaNum for the next capacity check.
			GetComponent<ForgeStatus>().GetNewSword(json);
			SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = true;
			yield return StartCoroutine(SingletonMonoBehaviour<TORVATRA.Game.Touken.ADV.AdvManager>.Instance.AdvGetSwordStart(int.Parse(json["sword_id"].ToString()), 0, false, false));
			SingletonMonoBehaviour<SoundManager>.Instance.BGMMute = false;
			mForge.CreateStartLockLayerObj.SetActive(false);
			mForge.SelectSitScript[slot].SetForgeSlotStay();

		}

		public void UseOverPopCloseBtn()
		{
			mUseOverPop.SetActive(false);
		}

		public void ShopPopYesBtn()
		{
			// 目的のものを買いに行く状態にする
			mShopItemData.WantedItemId = 11;
			// The wanted item id is set before the Shop view is enabled, so the shop can open on
			// that item.
			SceneManager.Instance.EnableUIView("Shop", false);
		}

		/// <summary>
		/// Starts the countdown for a 0-based slot, using the server's now and end strings; if the
		/// end is not after now, the slot is marked finished at once, its timer is left empty, and
		/// CompleteFlag is set.
		/// </summary>
		public void SetForgeTime( int slot, string now, string end)
		{

			DateTime startTime = DateTime.Parse(now);
			DateTime endTime = DateTime.Parse(end);

			TimeSpan disTime = endTime - startTime;	

			mStartTime[slot] = now;
			// The device clock is recorded here so that UpdateTimeTest can subtract the time
			// passed locally since this call.
			mStartDateTime[slot] = DateTime.Now.ToString();
			mForgeTime[slot] = end;
			mForge.SelectSitScript[slot].SetForgeSlotPlay();

			if(disTime.TotalSeconds <= 0)
			{
				mForge.SelectSitScript[slot].SetForgeSlotComp();
				mForgeTime[slot] = string.Empty;
				CompleteFlag = true;
			}

		}

		/// <summary>
		/// Builds a level-1 record for the new sword from the master table, together with the
		/// serial_id and now values from the response; it is stored under its serial id, so a
		/// repeated serial replaces the earlier entry.
		/// </summary>
		public void GetNewSword(JsonData json)
		{
			int swordId = int.Parse(json["sword_id"].ToString());

			API.Forge.cSword tmpSword = new API.Forge.cSword();

			tmpSword.serial_id	= json["serial_id"].ToString();
			tmpSword.sword_id	= swordId.ToString();
			tmpSword.level      = "1";
			tmpSword.exp        = "0";
			tmpSword.evol_num   = "0";
			tmpSword.hp         = SwordMasterTable.getData(swordId).Hp.ToString();
			tmpSword.hp_max     = tmpSword.hp;
			tmpSword.atk        = SwordMasterTable.getData(swordId).Atk.ToString();
			tmpSword.def        = SwordMasterTable.getData(swordId).Def.ToString();
			tmpSword.mobile     = SwordMasterTable.getData(swordId).Mobile.ToString();
			tmpSword.back       = SwordMasterTable.getData(swordId).Back.ToString();
			tmpSword.scout      = SwordMasterTable.getData(swordId).Scout.ToString();
			tmpSword.hide       = SwordMasterTable.getData(swordId).Hide.ToString();
			tmpSword.loyalties  = SwordMasterTable.getData(swordId).Loyalties.ToString();
			tmpSword.fatigue    = 49.ToString();
			tmpSword.equip_serial_id1 = null;
			tmpSword.equip_serial_id2 = null;
			tmpSword.equip_serial_id3 = null;
			tmpSword.horse_serial_id = null;
			tmpSword.item_id    = null;
			tmpSword.protect    = "0";
			tmpSword.status		= "0";
			tmpSword.recovered_at     = json["now"].ToString();
			tmpSword.created_at = json["now"].ToString();
			tmpSword.rarity     = SwordMasterTable.getData(swordId).Rarity.ToString();
			tmpSword.symbol     = SwordMasterTable.getData(swordId).Symbol.ToString();

			GetComponent<ForgeStatus>().mForgeData.Forge.sword[json["serial_id"].ToString()] = tmpSword;

			API.Forge swordList = GetComponent<ForgeStatus>().mForgeData.Forge;

			// The whole Forge object is serialized and parsed again, so the scroll list is rebuilt
			// from the same JSON shape that SetData passes to it.
			JsonData json_test = JsonMapper.ToObject(JsonMapper.ToJson(swordList));

			GetComponent<SwordScrollList>().InitData(json_test);

			// Adds to the static id list that ForgeDismantle shares, then passes that list to the
			// scroll list.
			ForgeDismantle.mSwordIdList.Add(tmpSword.serial_id);
			
			GetComponent<SwordScrollList>().SetIdList(ForgeDismantle.mSwordIdList);
			
			// Keeps the count used by CompleteBtn's capacity check in step with the added sword.
			mForge.CharaNum++;
		}
		
		public void PlaySeSelect()
		{
			SoundManager.Instance.PlaySE(mSelectSe);
		}

		public void PlaySeCancel()
		{
			SoundManager.Instance.PlaySE(mCancelSe);
		}

		public void PlaySePager()
		{
			SoundManager.Instance.PlaySE(mPagerSe);
		}

		public void PlaySeDis()
		{
			SoundManager.Instance.PlaySE(mDisSe);
		}

	}
}
