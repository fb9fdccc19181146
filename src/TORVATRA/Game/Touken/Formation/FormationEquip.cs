/*
 * Drives the equipment panel for one sword. It shows the sword's card and stats, lists owned
 * soldiers, horses and items that fit a chosen slot, previews the stat change, and sends equip and
 * remove requests to the app server. EquipStatusCopy loads a sword into the panel and records its
 * serial, which every later request and list build reads. A plus button runs PlusBtnCommon, which
 * rebuilds the candidate lists and starts the picker slide; Update then steps the state held in
 * mRNo0 to slide the picker in, wait, and slide it out. Tapping a cell runs SelectEquip to fill
 * the preview, and EquipChangeBtn then posts the change and updates the shared sword JSON caches
 * and the static list of worn equipment.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ViewHelper;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Error;
using TORVATRA.Game.Touken.Util;
using TORVATRA.Game.Touken.Tutorial;

namespace TORVATRA.Game.Touken.Formation
{
	public class FormationEquip : TORVATRAMonoBehaviour
	{
		/// <summary>
		/// Values for mRNo0, each an index into the handler table built in Update: 0 idle, 1 picker
		/// sliding in, 2 picker shown and waiting, 3 picker sliding out.
		/// </summary>
		private const int UPDATE_RNO_STAY_ = 0;
		private const int UPDATE_RNO_EQUIP_SELECT_APP_ = 1;
		private const int UPDATE_RNO_EQUIP_SELECT_ = 2;
		private const int UPDATE_RNO_EQUIP_SELECT_EXT_ = 3;
		/// <summary>
		/// Cells per picker page; a list index is cell + page × 6.
		/// </summary>
		private const int EQUIP_SELECT_MAX_ = 6;

		/// <summary>
		/// Master Type value that marks an equipment entry as a horse in SetEquipNoList; the
		/// soldier value 1 is also used as the soldier list index in SelectSoldierBtn.
		/// </summary>
		private const int EQUIP_TYPE_SOLDIER_ = 1;
		private const int EQUIP_TYPE_HORSE_ = 100;

		/// <summary>
		/// Indices into mEquipSelectNo and into the icon setter table in SetStatusSelectEquip,
		/// which lists its setters in this same order.
		/// </summary>
		private const int EQUIP_NO_LIST_HORSE_ = 0;
		private const int EQUIP_NO_LIST_SOLDIER_ = 1;
		private const int EQUIP_NO_LIST_ITEM_ = 2;

		private const int EQUIP_NO_INDEX_NUM_ = 0;
		private const int EQUIP_NO_INDEX_TYPE_ = 1;
		private const int EQUIP_NO_INDEX_RANK_ = 2;

		private const int EQUIP_SOLDIER_ENABLE_MAX = 6;
		private const int EQUIP_RANK_NUM_ = 3;

		/// <summary>
		/// Slot numbers used for mSlotId and mEquipSerialId: soldier slots 0 to 2, then horse 3 and
		/// item 4. Tests such as mSlotId &lt;= SLOT_HORSE_ rely on this order.
		/// </summary>
		private const int SLOT_SOLDIER_ = 0;
		private const int SLOT_HORSE_ = 3;
		private const int SLOT_ITEM_ = 4;

		/// <summary>
		/// When hidden, the picker rests at x = 292 - 20 = 272 (see Initialize). The slide calls
		/// pass these values to ObjectMove.MoveObjectX as base, distance and speed, with the signs
		/// flipped for the slide-in.
		/// </summary>
		private const float EQUIP_SELECT_MOVE_DIST_ = 272f + 20f;
		private const float EQUIP_SELECT_MOVE_SPD_ = 80f;
		private const float EQUIP_SELECT_MOVE_BASE_ = -20f;

		//===装備画面オブジェ=== 
		public  CardInfoSprite mCardInfo;
		public Camera mCanvasCamera;
		public GameObject[] mSoldierBtn;
		public GameObject[] mSoldierSlot;
		public GameObject[] mSoldierRemoveBtn;

		public GameObject mHorseBtn;
		public GameObject mHorseSlot;
		public GameObject mHorseRemoveBtn;

		public GameObject mItemBtn;
		public GameObject mItemSlot;
		public GameObject mItemRemoveBtn;

		public GameObject mAllRemoveBtn;
		public GameObject mCancelBtn;


		//==装備選択画面用
		public GameObject mEquipChara;
		/// <summary>
		/// Slot the picker is filling, chosen by the Select…Btn handlers and read by the change,
		/// remove and sound methods.
		/// </summary>
		private int mSlotId;
		private int mSelectId = 0;
		private int mSelectPage = 0;
		/// <summary>
		/// Position of the tapped cell in the current candidate list, fixed when the cell is
		/// tapped.
		/// </summary>
		private int mSelectEquipNo = 0;
		public GameObject[] mEnableSoldier;
		public Text[] mEnableSoldierName;

		public GameObject[] mEquipList;
		public Image[] mEquipNameBack;
		public Sprite[] mEquipIcon;
		public Sprite[] mEquipBack;
		public Image mHorseIcon;
		public Image mHorseBack;
		public Image mItemIcon;
		public Image mItemBack;

		/// <summary>
		/// Picker cells. The row is a list parent, which the scroll nodes name through their tag,
		/// and the column is one of six cells.
		/// </summary>
		private FormationStatus[,] mEquipObj = new FormationStatus[3, 6];
		private int mEquipType;
		public GameObject mEquipSelectMove;
		public ListScroll mEquipScroll;

		/// <summary>
		/// Serials of equipment already worn, shared by every instance. SetEquipNoList leaves these
		/// out of the candidates, and the change and remove calls keep the list current.
		/// </summary>
		public static List<int> mUseEquip = new List<int>();
		/// <summary>
		/// Element 0 holds the owned equipment keyed by serial string, and it is read both by key
		/// and by position.
		/// </summary>
		public static List<JsonData> mJsonEquip = new List<JsonData>();

		/// <summary>
		/// Candidate lists indexed by the EQUIP_NO_LIST_ values: horse serials, soldier serials
		/// (one per type and rank group) and consumable ids.
		/// </summary>
		private List<int>[] mEquipSelectNo = new List<int>[]{
			new List<int>(),
			new List<int>(),
			new List<int>()
		};
		/// <summary>
		/// Count of each soldier group, kept at the same positions as the soldier candidate list.
		/// </summary>
		private List<int> mEquipSoldierPossessionNum = new List<int>();

		public GameObject mEquipSelectLock;

		public GameObject[] mListParent;

		public Text[] mPageNo;
		public Image[] mPageNoBack;

		public GameObject mStatusChange;

		private int mSwordId;

		private int mEquipId = 0;

		/// <summary>
		/// Serial of the sword on the panel, set by SetSwordCard and sent with every request.
		/// </summary>
		private string mSwordSerialId = null;

		/// <summary>
		/// Serial worn in each slot, by slot number; an empty string marks an empty slot.
		/// SetEquipSlotStatus sets entries 0 to 3.
		/// </summary>
		private string[] mEquipSerialId = new string[5];

		private int mRNo0 = UPDATE_RNO_STAY_;
		private void SetRNo0(int rno0)
		{
			mRNo0 = rno0;
		}

		/// <summary>
		/// Caches the cells by walking each list parent's children into the 3×6 array, so there can
		/// be at most three parents with at most six children each. It then resets the scroll and
		/// parks the picker at x = 272 in the idle state.
		/// </summary>
		public void Initialize()
		{
			mCardInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.cardInfoSprite;

			for (int i = 0; i < mListParent.Length; i++)
			{
				for (int j = 0; j < mListParent[i].transform.childCount; j++)
				{
					mEquipObj[i, j] = mListParent[i].transform.GetChild(j).GetComponent<FormationStatus>();
				}
			}

			//装備画面再設定
			mEquipScroll.InitScroll();

			mSelectId = 0;

			SetRNo0(UPDATE_RNO_STAY_);
			Vector3 pos = mEquipSelectMove.transform.localPosition;
			mEquipSelectMove.transform.localPosition = new Vector3(EQUIP_SELECT_MOVE_DIST_ + EQUIP_SELECT_MOVE_BASE_, pos.y, pos.z);

			mStatusChange.SetActive(false);
			mCancelBtn.SetActive(false);

		}

		/// <summary>
		/// Runs the handler for the current mRNo0 every frame. States 0 and 2 share the empty
		/// handler, so the picker only moves in states 1 and 3.
		/// </summary>
		public void Update()
		{
			VOID_FUNC[] rno0_tbl = new VOID_FUNC[]{
				UpdateStay,
				UpdateEquipSelectApp,
				UpdateStay,
				UpdateEquipSelectExt,
			};

			rno0_tbl[mRNo0]();
		}
		public void UpdateStay()
		{
		}
		public void UpdateEquipSelectApp()
		{
			// Keeps sliding until MoveObjectX returns true, and only then enters the waiting
			// state. Until that point, TapExitEquipSelect ignores taps.
			if (ObjectMove.MoveObjectX(mEquipSelectMove, EQUIP_SELECT_MOVE_BASE_, -EQUIP_SELECT_MOVE_DIST_, -EQUIP_SELECT_MOVE_SPD_) != true)
			{
				return;
			}
			SetRNo0(UPDATE_RNO_EQUIP_SELECT_);
		}

		public void UpdateEquipSelectExt()
		{
			// The preview is hidden as soon as the slide-out starts; the cancel button is hidden
			// only when the slide ends.
			mStatusChange.SetActive(false);

			if (ObjectMove.MoveObjectX(mEquipSelectMove, EQUIP_SELECT_MOVE_BASE_,
					EQUIP_SELECT_MOVE_DIST_, EQUIP_SELECT_MOVE_SPD_) != true)
			{
				return;
			}

			mCancelBtn.SetActive(false);
			SetRNo0(UPDATE_RNO_STAY_);
		}

		/// <summary>
		/// Leaves the equipment panel. It re-enables the party scroll and redraws the party from
		/// the cached status under key mPartyId + 1 (party 0 reads "1"). It then copies this
		/// panel's stats into the party detail and sword detail cards and hides the panel.
		/// </summary>
		public void CloseBtn()
		{
			GetComponent<FormationParty>().mScrollParty.enabled = true;


            GetComponent<FormationParty>().SetPartyInfo(FormationParty.mJsonStatus[(FormationParty.mPartyId + 1).ToString()]);

			GetComponent<FormationParty>().DetailStatusCopy(
                                GetStatus(GetComponent<FormationParty>().mCharaDetail),
                                GetComponent<FormationParty>().GetSwordObj(FormationParty.mMemberId));

			GetComponent<SwordScrollList>().SetPageSwordInfo();

			GetComponent<FormationParty>().DetailStatusCopy(
                                GetStatus(GetComponent<FormationSword>().mSwordDetail),
                                GetComponent<FormationSword>().mScrollList.GetSwordObj(FormationSword.mSelectId));

			GetComponent<FormationParty>().mEquipUI.SetActive(false);

			//Android戻るキー制御を以前の設定に戻す
			SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
			// The back-key stack is reset first, and then two callbacks are pushed, using the
			// close handler of whichever detail view is still open.
			if (GetComponent<FormationSword>().mSwordDetail.activeSelf == true)
			{
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(
	        		GetComponent<FormationSword>().SwordDetailCloseBtn);
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(
	        		GetComponent<FormationParty>().PlaySeSelect);
			}
			else
			{
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(
	        		GetComponent<FormationParty>().ToukenDetailCloseBtn);
				SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.SetBackKeyCallBack(
	        		GetComponent<FormationParty>().PlaySeSelect);
			}
		}

		/// <summary>
		/// Changes mSlotId only when the plus toggle is on or the slot's button is enabled;
		/// otherwise the previous slot number is kept. The toggle is switched off so it can fire
		/// again.
		/// </summary>
		public void SelectSoldierBtn(int mslot)
		{
			if(mSoldierBtn[mslot].GetComponent<Toggle>().isOn || mSoldierSlot[mslot].GetComponent<Button>().enabled)
			{
				mSlotId = mslot;
				mSoldierBtn[mslot].GetComponent<Toggle>().isOn = false;
			}
			mEquipType = EQUIP_TYPE_SOLDIER_;
			PlusBtnCommon();
		}

		public void SelectHorseBtn()
		{
			mSlotId = SLOT_HORSE_;
			// The horse slot uses list index 0, the same value as EQUIP_NO_LIST_HORSE_.
			mEquipType = EQUIP_NO_LIST_HORSE_;
			PlusBtnCommon();
		}

		public void SelectAmuletBtn()
		{
			mSlotId = SLOT_ITEM_;
			mEquipType = EQUIP_NO_LIST_ITEM_;
			PlusBtnCommon();
		}

		/// <summary>
		/// Rebuilds every candidate list, resets the picker to page 0, redraws the cells and page
		/// number, and starts the slide-in if the picker is not already up.
		/// </summary>
		private void PlusBtnCommon()
		{
			SetEquipNoList();

			mCancelBtn.SetActive(true);
			mEquipScroll.NodeCount = 0;
			mSelectPage = 0;
			// Last page index is (count - 1) / 6. With 13 candidates that is 12 / 6 = 2, so pages
			// 0 to 2. With 0 candidates C# truncation gives -1 / 6 = 0, so there is one empty
			// page.
			mEquipScroll.NodeMaxCount = (mEquipSelectNo[mEquipType].Count - 1) / EQUIP_SELECT_MAX_;
			SetStatusSelectEquip();
			SwordScrollList.SetDispPageNo(mEquipScroll.NodeCount, mEquipScroll.NodeMaxCount + 1, 
											EQUIP_RANK_NUM_, mPageNo, mPageNoBack, 
											GetComponent<FormationParty>().mSwordInfo);

			// If the picker is already waiting, the lists are only redrawn; otherwise highlights
			// are cleared, the lock is hidden and the slide-in begins.
			if (mRNo0 != UPDATE_RNO_EQUIP_SELECT_)
			{
				mEquipSelectLock.SetActive(false);
				for(int j=0;j<EQUIP_SELECT_MAX_;j++)
				{
					GetEquipObj(j).mSwordTypeBack.enabled = false;
					GetEquipObj(j).mPartyStatus02.SetActive(false);
				}
				SetRNo0(UPDATE_RNO_EQUIP_SELECT_APP_);
			}
		}

		/// <summary>
		/// Finds the tapped cell toggle, highlights only that cell and records its list position.
		/// For soldier or horse slots it fills mStatusChange with the stats the sword would have
		/// after the swap; for the item slot it hides the preview.
		/// </summary>
		public void SelectEquip()
		{
			for (int i = 0; i < EQUIP_SELECT_MAX_; i++)
			{
				if (GetEquipObj(i).GetComponent<Toggle>().isOn)
				{
					for(int j=0;j<EQUIP_SELECT_MAX_;j++)
					{
						GetEquipObj(j).mSwordTypeBack.enabled = false;
						GetEquipObj(j).mPartyStatus02.SetActive(false);
					}
					GetEquipObj(i).mSwordTypeBack.enabled = true;
					GetEquipObj(i).mPartyStatus02.SetActive(true);
					mSelectId = i;
					mSelectEquipNo = i + mEquipScroll.NodeCount * EQUIP_SELECT_MAX_;

					mStatusChange.SetActive(mSlotId <= SLOT_HORSE_);
					if (mSlotId <= SLOT_HORSE_)
					{
						// Preview value = current + candidate - item now in the slot. Example: Hei
						// 100 with a candidate Soldier of 50 gives 150, and a current soldier of
						// 30 then brings it to 120. Hani, Hisatu and Seizon are copied unchanged.
						GetStatus(mStatusChange).Hei.text
							= (int.Parse(GetStatus(mEquipChara).Hei.text) + int.Parse(GetEquipObj(i).Hei.text)).ToString();
						GetStatus(mStatusChange).Hani.text    = GetStatus(mEquipChara).Hani.text;
						GetStatus(mStatusChange).Hisatu.text  = GetStatus(mEquipChara).Hisatu.text;
						GetStatus(mStatusChange).Seizon.text  = GetStatus(mEquipChara).Seizon.text;
						GetStatus(mStatusChange).Dageki.text
							= (int.Parse(GetStatus(mEquipChara).Dageki.text) + int.Parse(GetEquipObj(i).Dageki.text)).ToString();
						GetStatus(mStatusChange).Tousotu.text
							= (int.Parse(GetStatus(mEquipChara).Tousotu.text) + int.Parse(GetEquipObj(i).Tousotu.text)).ToString();
						GetStatus(mStatusChange).Kidou.text
							= (int.Parse(GetStatus(mEquipChara).Kidou.text) + int.Parse(GetEquipObj(i).Kidou.text)).ToString();
						GetStatus(mStatusChange).Syoryoku.text
							= (int.Parse(GetStatus(mEquipChara).Syoryoku.text) + int.Parse(GetEquipObj(i).Syoryoku.text)).ToString();
						GetStatus(mStatusChange).Teisatu.text
							= (int.Parse(GetStatus(mEquipChara).Teisatu.text) + int.Parse(GetEquipObj(i).Teisatu.text)).ToString();
						GetStatus(mStatusChange).Inpei.text
							= (int.Parse(GetStatus(mEquipChara).Inpei.text) + int.Parse(GetEquipObj(i).Inpei.text)).ToString();

						// Relies on SetEquipSlotStatus having set this entry to a serial or an
						// empty string. The old item's stats come from the master table through
						// its equip id.
						if (mEquipSerialId[mSlotId] != "")
						{
							int old_equip_id = int.Parse(mJsonEquip[0][mEquipSerialId[mSlotId]]["equip_id"].ToString());
							GetStatus(mStatusChange).Hei.text
								= (int.Parse(GetStatus(mStatusChange).Hei.text)
								- EquipMasterTable.getData(old_equip_id).Soldier).ToString();
							GetStatus(mStatusChange).Dageki.text
								= (int.Parse(GetStatus(mStatusChange).Dageki.text)
								- EquipMasterTable.getData(old_equip_id).Atk).ToString();
							GetStatus(mStatusChange).Tousotu.text
								= (int.Parse(GetStatus(mStatusChange).Tousotu.text)
								- EquipMasterTable.getData(old_equip_id).Def).ToString();
							GetStatus(mStatusChange).Kidou.text
								= (int.Parse(GetStatus(mStatusChange).Kidou.text)
								- EquipMasterTable.getData(old_equip_id).Mobile).ToString();
							GetStatus(mStatusChange).Syoryoku.text
								= (int.Parse(GetStatus(mStatusChange).Syoryoku.text)
								- EquipMasterTable.getData(old_equip_id).Back).ToString();
							GetStatus(mStatusChange).Teisatu.text
								= (int.Parse(GetStatus(mStatusChange).Teisatu.text)
								- EquipMasterTable.getData(old_equip_id).Scout).ToString();
							GetStatus(mStatusChange).Inpei.text
								= (int.Parse(GetStatus(mStatusChange).Inpei.text)
								- EquipMasterTable.getData(old_equip_id).Hide).ToString();
						}

						// Differences against the current stats, in the same order as the text
						// array below. Hani and Hisatu are fixed at 0 because the preview never
						// changes them.
						int[] plus =
						{
							int.Parse(GetStatus(mStatusChange).Hei.text)     - int.Parse(GetStatus(mEquipChara).Hei.text    )
						   ,int.Parse(GetStatus(mStatusChange).Seizon.text)  - int.Parse(GetStatus(mEquipChara).Seizon.text )
						   ,int.Parse(GetStatus(mStatusChange).Dageki.text)  - int.Parse(GetStatus(mEquipChara).Dageki.text )
						   ,int.Parse(GetStatus(mStatusChange).Tousotu.text) - int.Parse(GetStatus(mEquipChara).Tousotu.text)
						   ,int.Parse(GetStatus(mStatusChange).Kidou.text)   - int.Parse(GetStatus(mEquipChara).Kidou.text  )
						   ,int.Parse(GetStatus(mStatusChange).Syoryoku.text)- int.Parse(GetStatus(mEquipChara).Syoryoku.text)
						   ,0
						   ,0
						   ,int.Parse(GetStatus(mStatusChange).Teisatu.text) - int.Parse(GetStatus(mEquipChara).Teisatu.text)
						   ,int.Parse(GetStatus(mStatusChange).Inpei.text)   - int.Parse(GetStatus(mEquipChara).Inpei.text  )
						};
						Text[] text =
						{
							 GetStatus(mStatusChange).Hei
							,GetStatus(mStatusChange).Seizon
							,GetStatus(mStatusChange).Dageki
							,GetStatus(mStatusChange).Tousotu
							,GetStatus(mStatusChange).Kidou
							,GetStatus(mStatusChange).Syoryoku
							,GetStatus(mStatusChange).Hani
							,GetStatus(mStatusChange).Hisatu
							,GetStatus(mStatusChange).Teisatu
							,GetStatus(mStatusChange).Inpei
						};
						// Each value starts grey. A gain turns its text and background red, a loss
						// turns them blue, and a zero difference hides the background, so Hei 120
						// against 100 is drawn in red.
						for (int j = 0; j < plus.Length; j++)
						{
							text[j].color = new Color32(50, 50, 50, 255);
							if (plus[j] > 0)
							{
								GetStatus(mStatusChange).HeiBack[j].color = new Color32(254, 003, 000, 255);
								text[j].color = GetStatus(mStatusChange).HeiBack[j].color;
							}
							if (plus[j] < 0)
							{
								GetStatus(mStatusChange).HeiBack[j].color = new Color32(003, 000, 254, 255);
								text[j].color = GetStatus(mStatusChange).HeiBack[j].color;
							}
							GetStatus(mStatusChange).HeiBack[j].enabled = (plus[j] == 0) ? false : true;
						}

					}
				}
				// Every toggle is switched off again so the same cell can be tapped twice.
				GetEquipObj(i).GetComponent<Toggle>().isOn = false;
			}
		}

		/// <summary>
		/// Picks the request coroutine by mSlotId: slots 0 to 3 equip by serial and slot 4 sets an
		/// item. The lock covers the picker while the request runs.
		/// </summary>
		public void EquipChangeBtn()
		{
			EQUIP_CHANGE[] equip_tbl = new EQUIP_CHANGE[]
			{
				ChangeEquip,
				ChangeEquip,
				ChangeEquip,
				ChangeEquip,// horse
				ChangeItem
			};
			mEquipSelectLock.SetActive(true);
			StartCoroutine(equip_tbl[mSlotId]());
		}

		private IEnumerator ChangeEquip()
		{
			// Maps panel slots to the server's slot_no: soldier slots 0, 1 and 2 send 1, 2 and 3,
			// and the horse slot 3 sends 0.
			int[] slot_id_tbl =
			{
				 1
				,2
				,3
				,0
			};
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("slot_no", slot_id_tbl[mSlotId].ToString());
			param.Add("sword_serial_id", mSwordSerialId);
			// The list index is cell plus page times six, so cell 2 on page 1 sends list entry 8.
			// It is recorded when the cell is picked, using the page that was showing then.
			param.Add("serial_id", mEquipSelectNo[mEquipType][mSelectEquipNo].ToString());

			ToukenAppServerRequest req = new ToukenAppServerRequest(this);
			
			JsonData json_data;
			
			// Until the equip tutorial step is complete, the change goes through the tutorial
			// endpoint, and the returned tutorial progress is stored on the player data.
			if(!Tutorial.Tutorial.isCompelte((uint)SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial, Tutorial.Tutorial.TUTORIAL_EQUIP))
			{
				yield return StartCoroutine(req.api("/tutorial/equip", param, false));
				json_data = req.getReceiveJsonData();
				SingletonMonoBehaviour<ConfManager>.Instance.PlayerData.tutorial = System.Convert.ToInt32(json_data["tutorial"].ToString());
			}
			else
			{
				yield return StartCoroutine(req.api("/equip/setequip", param, false));
				json_data = req.getReceiveJsonData();
			}
			ErrorCheck.ErrorStatusCheck(json_data);

			// Must run before the sword JSON is replaced below, because it reads the slot's
			// current serial from the old JSON to drop it from mUseEquip. The stat edits it makes
			// on the panel are overwritten by the preview copy that follows.
			DeletSlotUseEquipList(FormationSword.mJsonSword[mSwordSerialId], mSlotId);

			mUseEquip.Add(mEquipSelectNo[mEquipType][mSelectEquipNo]);

			// Both cached copies of the sword JSON are replaced with the server's version, so
			// other screens read the new equipment.
			FormationSword.mJsonSword[mSwordSerialId] = json_data["sword"];
			GetComponent<SwordScrollList>().mJsonSword[mSwordSerialId] = json_data["sword"];

			//装備情報の再描画
			GetStatus(mEquipChara).Hei.text    = GetStatus(mStatusChange).Hei.text;
			GetStatus(mEquipChara).Hani.text   = GetStatus(mStatusChange).Hani.text;
			GetStatus(mEquipChara).Hisatu.text = GetStatus(mStatusChange).Hisatu.text;
			GetStatus(mEquipChara).Seizon.text = GetStatus(mStatusChange).Seizon.text;
			GetStatus(mEquipChara).Dageki.text = GetStatus(mStatusChange).Dageki.text;
			GetStatus(mEquipChara).Tousotu.text= GetStatus(mStatusChange).Tousotu.text;
			GetStatus(mEquipChara).Kidou.text  = GetStatus(mStatusChange).Kidou.text;
			GetStatus(mEquipChara).Syoryoku.text=GetStatus(mStatusChange).Syoryoku.text;
			GetStatus(mEquipChara).Teisatu.text=GetStatus(mStatusChange).Teisatu.text;
			GetStatus(mEquipChara).Inpei.text  =GetStatus(mStatusChange).Inpei.text;
			// Redraws the slot rows and resets mEquipSerialId from the new JSON.
			SetEquipSlotStatus(FormationSword.mJsonSword[mSwordSerialId]);

			SetRNo0(UPDATE_RNO_EQUIP_SELECT_EXT_);
			
			//成功したら、装備仕様音声
			int swordId = Int32.Parse(json_data["sword"]["sword_id"].ToString());
			string voice_path = VoicePathUtil.GetVoicePath(
	                "Formation",
	                swordId,
	                UnityEngine.Random.Range(15, 18));
			List<string> BundleList = new List<string>();
			BundleList.Add(voice_path);
			Dictionary<string, UnityEngine.Object> Assets =
			                new Dictionary<string, UnityEngine.Object>();
			yield return StartCoroutine(SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAssets(BundleList, Assets));
			AudioClip voice = Assets[voice_path] as AudioClip;
			SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(voice);
			
			SetAllRemoveBtnDisp();
		}
		/// <summary>
		/// Sets the picked consumable id on the sword. Items are not tracked in mUseEquip; instead,
		/// the player's item counts are refreshed from the reply.
		/// </summary>
		private IEnumerator ChangeItem()
		{
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("sword_serial_id", mSwordSerialId);
			param.Add("consumable_id", mEquipSelectNo[mEquipType][mSelectEquipNo].ToString());
			ToukenAppServerRequest req = new ToukenAppServerRequest(this);
			yield return StartCoroutine(req.api("/equip/setitem", param, false));
			JsonData json_data = req.getReceiveJsonData();
			ErrorCheck.ErrorStatusCheck(json_data);

			GetComponent<FormationParty>().mConfPlayer.UpdateItemNum(json_data, "consumable");

			FormationSword.mJsonSword[mSwordSerialId] = json_data["sword"];
			GetComponent<SwordScrollList>().mJsonSword[mSwordSerialId] = json_data["sword"];

			SetEquipSlotStatus(FormationSword.mJsonSword[mSwordSerialId]);
			SetRNo0(UPDATE_RNO_EQUIP_SELECT_EXT_);
			SetAllRemoveBtnDisp();
		}

		/// <summary>
		/// Handles every remove toggle that is on. The row is shown empty before the request, and
		/// each toggle starts its own RemoveSoldierHorse, which reads mSlotId both when building
		/// the request and after the reply.
		/// </summary>
		public void RemoveSoldierBtn()
		{
			for (int i = 0; i < mSoldierRemoveBtn.Length; i++)
			{
				if (mSoldierRemoveBtn[i].GetComponent<Toggle>().isOn)
				{
					SetSoldierSlotEmpty(i, false);
					mSoldierRemoveBtn[i].GetComponent<Toggle>().isOn = false;
					mSlotId = i;
					StartCoroutine(RemoveSoldierHorse());
				}
			}
		}
		public void RemoveHorseBtn()
		{
			SetHorseSlotEmpty(false);
			mSlotId = SLOT_HORSE_;
			StartCoroutine(RemoveSoldierHorse());
		}

		/// <summary>
		/// Masks the scene during the request. The old sword JSON is still used to release the
		/// slot's serial from mUseEquip before the reply's sword replaces it.
		/// </summary>
		private IEnumerator RemoveSoldierHorse()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("serial_id", mEquipSerialId[mSlotId]);
			param.Add("sword_serial_id", mSwordSerialId);

			ToukenAppServerRequest req = new ToukenAppServerRequest(this);

			yield return StartCoroutine(req.api("/equip/removeequip", param, false));

			ErrorCheck.ErrorStatusCheck(req.getReceiveJsonData());

			DeletSlotUseEquipList(FormationSword.mJsonSword[mSwordSerialId], mSlotId);

			mEquipSerialId[mSlotId] = "";

			JsonData json_data = req.getReceiveJsonData();

			FormationSword.mJsonSword[mSwordSerialId] = json_data["sword"];

			GetComponent<SwordScrollList>().mJsonSword[mSwordSerialId] = json_data["sword"];

			SetAllRemoveBtnDisp();
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
		}

		/// <summary>
		/// Clears the item slot on screen and in mEquipSerialId before the request is sent.
		/// </summary>
		public void RemoveAmuletBtn()
		{
			SetItemSlotEmpty(false);
			mEquipSerialId[SLOT_ITEM_] = "";
			mSlotId = SLOT_ITEM_;
			StartCoroutine(RemoveAmulet());
		}

		/// <summary>
		/// Item removal sends only the sword serial, and the item counts are refreshed from the
		/// reply.
		/// </summary>
		private IEnumerator RemoveAmulet()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("sword_serial_id", mSwordSerialId);

			ToukenAppServerRequest req = new ToukenAppServerRequest(this);
			yield return StartCoroutine(req.api("/equip/removeitem", param, false));

			ErrorCheck.ErrorStatusCheck(req.getReceiveJsonData());

			mEquipSerialId[SLOT_ITEM_] = "";

			JsonData json_data = req.getReceiveJsonData();
			FormationSword.mJsonSword[mSwordSerialId] = json_data["sword"];
			GetComponent<SwordScrollList>().mJsonSword[mSwordSerialId] = json_data["sword"];
			GetComponent<FormationParty>().mConfPlayer.UpdateItemNum(json_data, "consumable");
			SetAllRemoveBtnDisp();
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
		}

		public void AllRemoveBtn()
		{
			StartCoroutine(AllRemove());

		}

		/// <summary>
		/// Strips every slot with one request. It then releases the soldier and horse serials from
		/// mUseEquip using the old JSON, clears all five slot entries and shows every row empty.
		/// </summary>
		private IEnumerator AllRemove()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(true);
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("sword_serial_id", mSwordSerialId);
			ToukenAppServerRequest req = new ToukenAppServerRequest(this);
			yield return StartCoroutine(req.api("/equip/removeall", param, false));
			ErrorCheck.ErrorStatusCheck(req.getReceiveJsonData());

			// j runs from 0 to 3 to cover the three soldier keys and the horse key in
			// DeletSlotUseEquipList; the item slot has no entry there.
			for(int j=0;j<=3;j++)
			{
				DeletSlotUseEquipList(FormationSword.mJsonSword[mSwordSerialId], j);
			}
			for (int j = 0; j < mEquipSerialId.Length; j++)
			{
				mEquipSerialId[j] = "";
			}

			JsonData json_data = req.getReceiveJsonData();
			FormationSword.mJsonSword[mSwordSerialId] = json_data["sword"];
			GetComponent<SwordScrollList>().mJsonSword[mSwordSerialId] = json_data["sword"];
			GetComponent<FormationParty>().mConfPlayer.UpdateItemNum(json_data, "consumable");
			for (int j = 0; j < mSoldierRemoveBtn.Length; j++)
			{
				SetSoldierSlotEmpty(j, false);
			}
			SetHorseSlotEmpty(false);
			SetItemSlotEmpty(false);
			SetAllRemoveBtnDisp();
			SingletonMonoBehaviour<SceneManager>.Instance.Mask.SetActive(false);
		}

		/// <summary>
		/// Only starts the slide-out once the picker has finished sliding in, so taps during either
		/// slide do nothing.
		/// </summary>
		public void TapExitEquipSelect()
		{
			if (mRNo0 == UPDATE_RNO_EQUIP_SELECT_)
			{
				SetRNo0(UPDATE_RNO_EQUIP_SELECT_EXT_);
			}
		}

		/// <summary>
		/// Fills the three scroll nodes with the pages before, at and after NodeCount, showing only
		/// as many cells as the current list holds.
		/// </summary>
		public void SetStatusSelectEquip()
		{
			int[] no_tbl = new int[]
			{
				 mEquipScroll.NodeCount - 1
				,mEquipScroll.NodeCount
				,mEquipScroll.NodeCount + 1
			};

			for (int no0 = 0; no0 < mEquipObj.GetLength(0); no0++)
			{
				// A page outside 0 to NodeMaxCount has nothing to show. On the first page, node
				// 0's cells are hidden (page -1); on the last page, node 2's cells are hidden
				// (page max + 1). The other outer node's cells are set active.
				if (no_tbl[no0] < 0 || no_tbl[no0] > mEquipScroll.NodeMaxCount)
				{
					for (int j = 0; j < mEquipScroll.NodeList[0].transform.childCount; j++)
						mEquipScroll.NodeList[0].transform.GetChild(j).gameObject.SetActive(no_tbl[no0] >= 0);
					for (int j = 0; j < mEquipScroll.NodeList[2].transform.childCount; j++)
						mEquipScroll.NodeList[2].transform.GetChild(j).gameObject.SetActive(no_tbl[no0] <= mEquipScroll.NodeMaxCount);
				}
				else
				{
					for (int j = 0; j < mEquipScroll.NodeList[no0].transform.childCount; j++)
					{
						mEquipScroll.NodeList[no0].transform.GetChild(j).gameObject.SetActive(true);
					}
					// The node's tag, parsed as an int, names the row of mEquipObj that holds its
					// cells.
					int list_no = int.Parse(mEquipScroll.NodeList[no0].transform.tag);
					int equip_id_index = no_tbl[no0] * EQUIP_SELECT_MAX_;
					for (int i = 0; i < EQUIP_SELECT_MAX_; i++)
					{
						mEquipObj[list_no, i].gameObject.SetActive(false);
						// Cells past the end of the list stay hidden. With 8 candidates, page 1
						// shows indices 6 and 7 in cells 0 and 1 and hides cells 2 to 5.
						if (i + equip_id_index >= mEquipSelectNo[mEquipType].Count)
							continue;

						mEquipObj[list_no, i].gameObject.SetActive(true);
						mEquipObj[list_no, i].mPartyStatus01.SetActive(true);
						
						ICON_FUNC[] icon_tbl = new ICON_FUNC[]
						{
							SetIconHorse,
							SetIconSoldier,
							SetIconItem
						};

						// mSelectId is borrowed as the cell index the icon setter reads, so after
						// this loop it holds the last filled cell rather than a tapped one.
						mSelectId = i;
						// The table order matches EQUIP_NO_LIST_: horse, soldier, item.
						icon_tbl[mEquipType](list_no, no_tbl[no0]);
					}
				}
			}
		}

		private delegate IEnumerator EQUIP_CHANGE();
		private delegate void VOID_FUNC();
		private delegate void ICON_FUNC(int list_no, int index);

		/// <summary>
		/// Looks up the candidate's serial at cell + page × 6, then its master entry. Rarity maps
		/// to a back sprite by (Rarity - 1) / 2: rarity 1 and 2 use 0, 3 and 4 use 1, and 5 and 6
		/// use 2. The name is followed by the group's count, for example Name×3.
		/// </summary>
		private void SetIconSoldier(int list_no, int index)
		{
			int equip_id = int.Parse(mJsonEquip[0][mEquipSelectNo[mEquipType][mSelectId + index * EQUIP_SELECT_MAX_].ToString()]["equip_id"].ToString());
			int rank_no = EquipMasterTable.getData(equip_id).Rarity - 1;
			int soldier_no = EquipMasterTable.getData(equip_id).Type - 1;
			mEquipObj[list_no, mSelectId].mCharaFace.sprite = mEquipIcon[soldier_no];
			mEquipObj[list_no, mSelectId].mCharaBack.sprite = mEquipBack[rank_no / 2];
			mEquipObj[list_no, mSelectId].mCharaName.text = EquipMasterTable.getData(equip_id).Name + "×" + mEquipSoldierPossessionNum[mSelectId + index * EQUIP_SELECT_MAX_];
			SetEquipStatus(mEquipObj[list_no, mSelectId].gameObject, equip_id);
		}

		private void SetIconHorse(int list_no, int index)
		{
			int equip_id = int.Parse(mJsonEquip[0][mEquipSelectNo[mEquipType][mSelectId + index * EQUIP_SELECT_MAX_].ToString()]["equip_id"].ToString());
			mEquipObj[list_no, mSelectId].mCharaFace.sprite = mHorseIcon.sprite;
			mEquipObj[list_no, mSelectId].mCharaBack.sprite = mHorseBack.sprite;
			mEquipObj[list_no, mSelectId].mCharaName.text = EquipMasterTable.getData(equip_id).Name;
			SetEquipStatus(mEquipObj[list_no, mSelectId].gameObject, equip_id);
		}

		private void SetIconItem(int list_no, int index)
		{
			// Item candidates are consumable ids rather than serials, so they index the consumable
			// table and the player's item counts directly. The stat row is hidden for items.
			int equip_id = mEquipSelectNo[mEquipType][mSelectId + index * EQUIP_SELECT_MAX_];
			mEquipObj[list_no, mSelectId].mCharaFace.sprite = mItemIcon.sprite;
			mEquipObj[list_no, mSelectId].mCharaBack.sprite = mItemBack.sprite;
			mEquipObj[list_no, mSelectId].mCharaName.text
			= ConsumableMasterTable.getData(equip_id).Consumable_name + "×" + GetComponent<FormationParty>().mConfPlayer.item[equip_id].ToString();
			mEquipObj[list_no, mSelectId].mPartyStatus01.SetActive(false);

		}

		/// <summary>
		/// Writes a master entry's seven numbers into a cell; SelectEquip later reads these texts
		/// back to build the preview.
		/// </summary>
		private void SetEquipStatus(GameObject equip, int equip_id)
		{
			GetStatus(equip).Hei.text = EquipMasterTable.getData(equip_id).Soldier.ToString();
			GetStatus(equip).Dageki.text = EquipMasterTable.getData(equip_id).Atk.ToString();
			GetStatus(equip).Tousotu.text = EquipMasterTable.getData(equip_id).Def.ToString();
			GetStatus(equip).Kidou.text = EquipMasterTable.getData(equip_id).Mobile.ToString();
			GetStatus(equip).Syoryoku.text = EquipMasterTable.getData(equip_id).Back.ToString();
			GetStatus(equip).Teisatu.text = EquipMasterTable.getData(equip_id).Scout.ToString();
			GetStatus(equip).Inpei.text = EquipMasterTable.getData(equip_id).Hide.ToString();
		}

		/// <summary>
		/// Rebuilds all three candidate lists for the sword on the panel from owned equipment,
		/// leaving out serials in mUseEquip. Every horse is listed. Soldiers are listed only if
		/// their type is allowed for the sword's type, with one entry per type and rank group.
		/// </summary>
		private void SetEquipNoList()
		{
			JsonData json = FormationSword.mJsonSword[mSwordSerialId];
			
			List<int> horses = new List<int>();

			int sword_id = int.Parse(json["sword_id"].ToString());
			int soldier_type = SwordMasterTable.getData(sword_id).Type;

			List<int>[,] soldiers_no = new List<int>[SoldierData.SWORD_EQUIP_TYPE[soldier_type].Length, EQUIP_RANK_NUM_];
			//soldiers_noの初期化
			for (int i = 0; i < SoldierData.SWORD_EQUIP_TYPE[soldier_type].Length; i++)
			{
				for (int j = 0; j < EQUIP_RANK_NUM_; j++)
				{
					soldiers_no[i, j] = new List<int>();
				}
			}
			mEquipSelectNo[(int)EQUIP_NO_LIST_HORSE_].Clear();
			mEquipSelectNo[(int)EQUIP_NO_LIST_SOLDIER_].Clear();
			mEquipSelectNo[(int)EQUIP_NO_LIST_ITEM_].Clear();
			mEquipSoldierPossessionNum.Clear();

			for (int i = 0; i < mJsonEquip[0].Count; i++)
			{
				//すでに装備中の装備を除外
				bool unused_flg = false;
				for(int j=0;j<mUseEquip.Count;j++)
				{
					if(mJsonEquip[0][i]["serial_id"].ToString() == mUseEquip[j].ToString())
					{
						unused_flg = true;
						break;
					}
				}
				if(unused_flg)
				{
					continue;
				}

				int equip_id = int.Parse(mJsonEquip[0][i]["equip_id"].ToString());
				int type_no = EquipMasterTable.getData(equip_id).Type;
				int rank_no = EquipMasterTable.getData(equip_id).Rarity;
				if (type_no == (int)EQUIP_TYPE_HORSE_)
				{
					mEquipSelectNo[(int)EQUIP_NO_LIST_HORSE_].Add(int.Parse(mJsonEquip[0][i]["serial_id"].ToString()));
					if (horses.Contains(int.Parse(mJsonEquip[0][i]["equip_id"].ToString())) == false)
					{
						horses.Add(int.Parse(mJsonEquip[0][i]["equip_id"].ToString()));
					}
				}
				else
				{
					for (int j = 0; j < SoldierData.SWORD_EQUIP_TYPE[soldier_type].Length; j++)
					{
						if (type_no == SoldierData.SWORD_EQUIP_TYPE[soldier_type][j])
						{
							// Rank group is (Rarity - 1) / 2, so rarity 5 goes into group 2. Only
							// the first allowed type that matches is used, and types that match
							// none are dropped.
							soldiers_no[j, (rank_no - 1) / 2].Add(int.Parse(mJsonEquip[0][i]["serial_id"].ToString()));
							break;
						}
					}
				}
			}
			// Consumable ids 1 and 2 are listed only when the player holds at least one of them.
			int[] consumables = { 1, 2 };
			for (int i = 0; i < consumables.Length; i++)
			{
				if (GetComponent<FormationParty>().mConfPlayer.item.ContainsKey(consumables[i]) == false)
					continue;
				if (GetComponent<FormationParty>().mConfPlayer.item[consumables[i]] > 0)
				{
					mEquipSelectNo[EQUIP_NO_LIST_ITEM_].Add(consumables[i]);
				}
			}
			// Reorders horses by ascending equip id, keeping owned-list order among equal ids.
			// sort_horses holds the same serials as the list, so the overwrite below keeps the
			// count.
			List<int> sort_horses = new List<int>();
			horses.Sort();
			for (int i = 0; i < horses.Count; i++)
			{
				for (int j = 0; j < mJsonEquip[0].Count; j++)
				{
					if(int.Parse(mJsonEquip[0][j]["equip_id"].ToString()) == horses[i] && mEquipSelectNo[(int)EQUIP_NO_LIST_HORSE_].Contains(int.Parse(mJsonEquip[0][j]["serial_id"].ToString())))
					{
						sort_horses.Add(int.Parse(mJsonEquip[0][j]["serial_id"].ToString()));
					}
				}
			}
			for (int i = 0; i < sort_horses.Count; i++)
			{
				mEquipSelectNo[(int)EQUIP_NO_LIST_HORSE_][i] = sort_horses[i];
			}
			// Soldier entries are ordered highest rank group first, then by allowed type order;
			// each group contributes its first serial and its size. Example: three of one allowed
			// type at rarity 5 and one of another at rarity 2 give two entries, rarity 5 first,
			// with counts [3, 1].
			for (int i = EQUIP_RANK_NUM_ - 1; i >= 0; i--)
			{
				for (int j = 0; j < SoldierData.SWORD_EQUIP_TYPE[soldier_type].Length; j++)
				{
					if (soldiers_no[j, i].Count > 0)
					{
						mEquipSelectNo[EQUIP_NO_LIST_SOLDIER_].Add(soldiers_no[j, i][0]);
						mEquipSoldierPossessionNum.Add(soldiers_no[j, i].Count);
					}
				}
			}
		}

		/// <summary>
		/// Loads a party member into the panel by copying its card texts and rarity stars.
		/// SetSwordCard then records the sword serial that later requests use, and the slot rows
		/// and all-remove state are rebuilt from the member's JSON.
		/// </summary>
		public void EquipStatusCopy(FormationStatus member, JsonData json_member, int party_status)
		{
			GetStatus(mEquipChara).mCharaName.text = member.mCharaName.text;
			GetStatus(mEquipChara).mLv.text = member.mLv.text;

			GetStatus(mEquipChara).Hei.text = member.Hei.text;
			GetStatus(mEquipChara).Dageki.text = member.Dageki.text;
			GetStatus(mEquipChara).Tousotu.text = member.Tousotu.text;
			GetStatus(mEquipChara).Kidou.text = member.Kidou.text;
			GetStatus(mEquipChara).Syoryoku.text = member.Syoryoku.text;
			GetStatus(mEquipChara).Hani.text = member.Hani.text;
			GetStatus(mEquipChara).Hisatu.text = member.Hisatu.text;
			GetStatus(mEquipChara).Teisatu.text = member.Teisatu.text;
			GetStatus(mEquipChara).Inpei.text = member.Inpei.text;
			GetStatus(mEquipChara).Seizon.text = member.Seizon.text;

			for (int i = 0; i < GetStatus(mEquipChara).mRarity.Length; i++)
			{
				GetStatus(mEquipChara).mRarity[i].gameObject.SetActive(member.mRarity[i].gameObject.activeSelf);
			}
			int sword_id = int.Parse(json_member["sword_id"].ToString());
			mSwordId = sword_id;
			SetSwordCard(mEquipChara, member, json_member, party_status);

			SetEquipSlotStatus(json_member);
			SetAllRemoveBtnDisp();

			int soldier_type = SwordMasterTable.getData(sword_id).Type;

			// Shows one label per soldier type the sword may use, up to six, and hides the rest.
			for(int i=0;i<EQUIP_SELECT_MAX_;i++)
			{
				if (i >= SoldierData.SWORD_EQUIP_TYPE[soldier_type].Length)
				{
					mEnableSoldier[i].SetActive(false);
				}
				else
				{
					mEnableSoldier[i].SetActive(true);
					mEnableSoldierName[i].text = SoldierData.TYPE_NAME[SoldierData.SWORD_EQUIP_TYPE[soldier_type][i]];
				}
			}
		}

		/// <summary>
		/// Mirrors the member's badges, stores the sword serial and id, and picks the state icon,
		/// fatigue marker and rarity frames.
		/// </summary>
		public void SetSwordCard(GameObject obj, FormationStatus member, JsonData json_member, int party_status)
		{
			GetStatus(obj).mRankUp.SetActive(member.mRankUp.activeInHierarchy);
			GetStatus(obj).mPartyStatus01.SetActive(member.mRankUp.activeInHierarchy && member.mSymbol.activeInHierarchy == false);

			GetStatus(obj).mSymbol.SetActive(member.mSymbol.activeInHierarchy);
			GetStatus(obj).mSakuraAnime.SetActive(member.mSakuraAnime.activeInHierarchy);

			mSwordSerialId = json_member["serial_id"].ToString();
			int sword_status = int.Parse(json_member["status"].ToString());

			int fatigue = SwordData.GetFatigueRecover(json_member);
			
			int sword_id = int.Parse(json_member["sword_id"].ToString());
			int rarity_no = int.Parse(json_member["rarity"].ToString()) - 1;
			mSwordId = sword_id;

			GetStatus(obj).mDamageState.gameObject.SetActive(true);
			GetStatus(obj).mDamageState.enabled = false;
			int hp = int.Parse(json_member["hp"].ToString());
			int hp_max = int.Parse(json_member["hp_max"].ToString());
			int calc = SwordData.DamageCheck(hp, hp_max);
			// Later checks win: an hp damage level is replaced by party status 2 (sprite 5), then
			// by sword status 1 (sprite 4), then by status 2 (sprite 6).
			if (calc > -1f)
			{
				GetStatus(obj).mDamageState.sprite = mCardInfo.mDamage[calc];
				GetStatus(obj).mDamageState.enabled = true;
			}
			if (party_status == 2)
			{
				GetStatus(obj).mDamageState.sprite = mCardInfo.mDamage[5];
				GetStatus(obj).mDamageState.enabled = true;
			}
			if (sword_status == 1)
			{
				GetStatus(obj).mDamageState.sprite = mCardInfo.mDamage[4];
				GetStatus(obj).mDamageState.enabled = true;
			}
			if (sword_status == 2)
			{
				GetStatus(obj).mDamageState.sprite = mCardInfo.mDamage[6];
				GetStatus(obj).mDamageState.enabled = true;
			}

			// A fatigue of 20 or less shows the marker, using sprite 0 above 8 and sprite 1 at 8
			// or less. For example, 15 gives sprite 0 and 5 gives sprite 1.
			if (GetStatus(obj).mFatigue != null)
			{
				GetStatus(obj).mFatigue.SetActive(fatigue <= 20);
				if (fatigue > 8)
				{
					GetStatus(obj).mFatigue.GetComponent<Image>().sprite = mCardInfo.mFatigue[0];
				}
				if (fatigue <= 8)
				{
					GetStatus(obj).mFatigue.GetComponent<Image>().sprite = mCardInfo.mFatigue[1];
				}
			}
			if (GetStatus(obj).mFatigueIcon != null)
			{
				GetStatus(obj).mFatigueIcon.SetActive(fatigue <= 20);
				if (fatigue > 8)
				{
					GetStatus(obj).mFatigueIcon.GetComponent<Image>().sprite = mCardInfo.mFatigueIcon[0];
				}
				if (fatigue <= 8)
				{
					GetStatus(obj).mFatigueIcon.GetComponent<Image>().sprite = mCardInfo.mFatigueIcon[1];
				}
			}

			// Rarity 1 uses index 0 of the background and frame arrays.
			GetStatus(obj).mCharaBack.sprite = mCardInfo.mSwordBg[rarity_no];
			GetStatus(obj).mSwordTypeBack.sprite = mCardInfo.mSwordFrame[rarity_no];
			
			GetStatus(obj).mSwordTypeName.sprite = mCardInfo.mSwordTypeName[SwordMasterTable.getData(sword_id).Type - 1];
			
		}

		/// <summary>
		/// Rebuilds the three soldier rows, the horse and the item from a sword's JSON, and sets
		/// mEquipSerialId entries 0 to 3 to the worn serial or an empty string.
		/// </summary>
		private void SetEquipSlotStatus(JsonData json_member)
		{
			int sword_id = int.Parse(json_member["sword_id"].ToString());
			for (int i = 0; i < EQUIP_RANK_NUM_; i++)
			{
				// Only rows below the sword's Equip_slot count are shown. With Equip_slot 2, rows
				// 0 and 1 are shown, though row 2 is still filled from the JSON.
				mEquipList[i].SetActive(SwordMasterTable.getData(sword_id).Equip_slot > i);
				if (json_member["equip_serial_id" + (i + 1).ToString()] == null)
				{
					SetSoldierSlotEmpty(i, false);
					mEquipSerialId[i] = "";
				}
				else
				{
					SetSoldierSlotEmpty(i, true);
					mEquipSerialId[i] = json_member["equip_serial_id" + (i + 1).ToString()].ToString();
					int equip_id = int.Parse(mJsonEquip[0][mEquipSerialId[i]]["equip_id"].ToString());
					int rank_no = EquipMasterTable.getData(equip_id).Rarity - 1;
					int soldier_no = EquipMasterTable.getData(equip_id).Type - 1;

					// HeiBack holds the rank backgrounds at 0 to 2 and the type icons at 3 to 5,
					// one of each per slot.
					GetStatus(mEquipChara).HeiBack[i].sprite = mEquipBack[rank_no / 2];
					GetStatus(mEquipChara).HeiBack[i + 3].sprite = mEquipIcon[soldier_no];
					GetStatus(mEquipChara).HeiName[i].text = EquipMasterTable.getData(equip_id).Name;
				}
			}
			SetHorseSlotEmpty(json_member["horse_serial_id"] != null);
			mEquipSerialId[SLOT_HORSE_] = "";
			if (json_member["horse_serial_id"] != null)
			{
				mEquipSerialId[SLOT_HORSE_] = json_member["horse_serial_id"].ToString();
				GetStatus(mEquipChara).UmaName.text
				     = EquipMasterTable.getData(int.Parse(mJsonEquip[0][json_member["horse_serial_id"].ToString()]["equip_id"].ToString())).Name;
			}
			SetItemSlotEmpty(json_member["item_id"] != null);
			if (json_member["item_id"] != null)
			{
				GetStatus(mEquipChara).OmamoriName.text
				= ConsumableMasterTable.getData(int.Parse(json_member["item_id"].ToString())).Consumable_name;

			}
		}

		/// <summary>
		/// disp true means the slot is filled: the name, backing and remove button show and the
		/// plus button hides. The slot button is re-enabled either way, undoing SetNotEquipAction.
		/// </summary>
		private void SetSoldierSlotEmpty(int slot, bool disp)
		{
			GetStatus(mEquipChara).HeiName[slot].enabled = disp;
			mEquipNameBack[slot].enabled = disp;
			GetStatus(mEquipChara).HeiBack[slot].enabled = disp;
			GetStatus(mEquipChara).HeiBack[slot + 3].enabled = disp;
			mSoldierBtn[slot].SetActive(!disp);
			mSoldierSlot[slot].GetComponent<Button>().enabled = true;
			mSoldierRemoveBtn[slot].SetActive(disp);
		}

		private void SetHorseSlotEmpty(bool disp)
		{
			GetStatus(mEquipChara).UmaName.enabled = disp;
			mEquipNameBack[SLOT_HORSE_].enabled = disp;
			mHorseBtn.SetActive(!disp);
			mHorseSlot.GetComponent<Button>().enabled = true;
			mHorseRemoveBtn.SetActive(disp);
		}

		private void SetItemSlotEmpty(bool disp)
		{
			GetStatus(mEquipChara).OmamoriName.enabled = disp;
			mEquipNameBack[SLOT_ITEM_].enabled = disp;
			mItemBtn.SetActive(!disp);
			mItemSlot.GetComponent<Button>().enabled = true;
			mItemRemoveBtn.SetActive(disp);
		}

		/// <summary>
		/// Shows the all-remove button. For a sword on expedition, it then hides every add and
		/// remove button, disables the slot buttons and hides all-remove again.
		/// </summary>
		public void SetNotEquipAction(bool expedition)
		{
			GetComponent<FormationEquip>().mAllRemoveBtn.SetActive(true);

			if (expedition)
			{
				for (int i = 0; i < GetComponent<FormationEquip>().mSoldierBtn.Length; i++)
				{
					GetComponent<FormationEquip>().mSoldierBtn[i].SetActive(false);
					GetComponent<FormationEquip>().mSoldierRemoveBtn[i].SetActive(false);
					GetComponent<FormationEquip>().mSoldierSlot[i].GetComponent<Button>().enabled = false;
				}

				GetComponent<FormationEquip>().mHorseBtn.SetActive(false);
				GetComponent<FormationEquip>().mHorseSlot.GetComponent<Button>().enabled = false;
				GetComponent<FormationEquip>().mHorseRemoveBtn.SetActive(false);

				GetComponent<FormationEquip>().mItemBtn.SetActive(false);
				GetComponent<FormationEquip>().mItemSlot.GetComponent<Button>().enabled = false;
				GetComponent<FormationEquip>().mItemRemoveBtn.SetActive(false);
				GetComponent<FormationEquip>().mAllRemoveBtn.SetActive(false);
			}

		}

		/// <summary>
		/// Takes slots 0 to 3 only. If the slot is empty in the JSON, nothing changes. Otherwise
		/// the equip's stats are subtracted from the panel, Hei is clamped at 0, and its serial is
		/// removed from mUseEquip.
		/// </summary>
		public void DeletSlotUseEquipList(JsonData json_member, int slot)
		{
			string[] equip_serial_id =
			{
				"equip_serial_id1", 
				"equip_serial_id2", 
				"equip_serial_id3", 
				"horse_serial_id"
			};
			if (json_member[equip_serial_id[slot]] == null)
				return;
			int id = int.Parse(mJsonEquip[0][json_member[equip_serial_id[slot]].ToString()]["equip_id"].ToString());
			GetStatus(mEquipChara).Hei.text = (int.Parse(GetStatus(mEquipChara).Hei.text) - EquipMasterTable.getData(id).Soldier).ToString();
			GetStatus(mEquipChara).Dageki.text = (int.Parse(GetStatus(mEquipChara).Dageki.text) - EquipMasterTable.getData(id).Atk).ToString();
			GetStatus(mEquipChara).Tousotu.text = (int.Parse(GetStatus(mEquipChara).Tousotu.text) - EquipMasterTable.getData(id).Def).ToString();
			GetStatus(mEquipChara).Kidou.text = (int.Parse(GetStatus(mEquipChara).Kidou.text) - EquipMasterTable.getData(id).Mobile).ToString();
			GetStatus(mEquipChara).Syoryoku.text = (int.Parse(GetStatus(mEquipChara).Syoryoku.text) - EquipMasterTable.getData(id).Back).ToString();
			GetStatus(mEquipChara).Teisatu.text = (int.Parse(GetStatus(mEquipChara).Teisatu.text) - EquipMasterTable.getData(id).Scout).ToString();
			GetStatus(mEquipChara).Inpei.text = (int.Parse(GetStatus(mEquipChara).Inpei.text) - EquipMasterTable.getData(id).Hide).ToString();
			if(int.Parse(GetStatus(mEquipChara).Hei.text) < 0)
			{
				GetStatus(mEquipChara).Hei.text = "0";
			}
			mUseEquip.Remove(int.Parse(json_member[equip_serial_id[slot]].ToString()));
		}

		private void SetAllRemoveBtnDisp()
		{
			// Enabled when any slot is filled, because a filled slot hides its plus button. The
			// TabEvent setting follows the Toggle.
			mAllRemoveBtn.GetComponent<Toggle>().interactable =
				!mSoldierBtn[0].activeSelf |
				!mSoldierBtn[1].activeSelf |
				!mSoldierBtn[2].activeSelf |
				!mHorseBtn.activeSelf |
				!mItemBtn.activeSelf;
			mAllRemoveBtn.GetComponent<TabEvent>().interactable
				= mAllRemoveBtn.GetComponent<Toggle>().interactable;
		}
		/// <summary>
		/// Called when the picker's scroll page changes. If NodeCount still equals the last drawn
		/// page it returns; otherwise it clears highlights and redraws the nodes and page number.
		/// </summary>
		public void AddFuncEquipPageNo()
		{
			if (mSelectPage == mEquipScroll.NodeCount)
			{
				return;
			}
			for (int j = 0; j < EQUIP_SELECT_MAX_; j++)
			{
				GetEquipObj(j).mSwordTypeBack.enabled = false;
				GetEquipObj(j).mPartyStatus02.SetActive(false);
			}
			mSelectPage = mEquipScroll.NodeCount;
			SetStatusSelectEquip();
			SwordScrollList.SetDispPageNo(mEquipScroll.NodeCount, mEquipScroll.NodeMaxCount + 1,
											EQUIP_RANK_NUM_, mPageNo, mPageNoBack,
											GetComponent<FormationParty>().mSwordInfo);
		}

		private FormationStatus GetStatus(GameObject obj)
		{
			return obj.GetComponent<FormationStatus>();
		}

		private SwordInfoSprite SwordInfo()
		{
			return GetComponent<FormationParty>().mSwordInfo;
		}

		/// <summary>
		/// Cells on the current page: node 1 holds page NodeCount, and its tag names the row.
		/// </summary>
		public FormationStatus GetEquipObj(int no)
		{
			return mEquipObj[int.Parse(mEquipScroll.NodeList[1].transform.tag), no];
		}

		/// <summary>
		/// Soldier and horse slots play the party-change sound; the item slot plays the select
		/// sound.
		/// </summary>
		public void PlaySeEquipChange()
		{
			if (mSlotId <= SLOT_HORSE_)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GetComponent<FormationParty>().mPartyChangeSe);
			}
			if (mSlotId == SLOT_ITEM_)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GetComponent<FormationParty>().mSelectSe);
			}
		}
	}
}
