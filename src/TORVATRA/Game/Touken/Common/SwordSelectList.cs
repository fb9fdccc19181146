/*
 * Drives a paged, swipeable list of owned swords shown six to a page. InitData and UpdateData
 * merge server JSON into tables of swords keyed by serial, parties keyed by number, and equipment.
 * SetIdList turns the chosen serials into SORT_OBJ rows. SetDispIdList sorts those rows by
 * mSortType, filters them by mDispSwordType and resets to page 0. SetPageSwordInfo then fills the
 * six mSelectSword slots for mPageId and marks party membership. Update runs a two-state machine
 * in mRNo: it waits for a swipe to start, then on release turns the page and starts the
 * ObjectScroll slide.
 */
using System;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Master;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Common
{
	public class SwordSelectList : TORVATRAMonoBehaviour
	{
		public const int PAGE_MEMBER_MAX_ = 6;

		public const int SORT_LV_ = 0;

		public const int SORT_GET_ = 1;

		public const int SORT_DAMAGE_ = 2;

		public const int SWORD_TYPE_ALL_ = -1;

		private const int UPDATE_RNO_STAY_ = 0;

		private const int UPDATE_RNO_SWIPE_CHECK_ = 1;

		public const float SCROLL_SPEED_ = 100f;

		public const int PAGE_NUM_MAX_ = 5;

		public const int PAGE_NUM_CENTER_ = 3;

		public const int SWORD_SELECT_NOT_ = -1;

		public const int STATUS_NO_01_ = 0;

		public const int STATUS_NO_02_ = 1;

		public const int STATUS_NO_MAX_ = 2;

		public Camera mCanvasCamera;

		public SwordInfoSprite mSwordInfo;

		public GameObject[] mSelectSword;

		public GameObject[] mSelectSwordDummy;

		public GameObject mScrollObject;

		public Text[] mPageNo;

		public Image[] mPageNoBack;

		/// <summary>
		/// Optional callback run after the built-in display of each filled slot. It receives the
		/// slot object and that sword's JSON.
		/// </summary>
		public SwordSelectList.SET_SWORD_DISP_FUNC mSetSwordInfo;

		/// <summary>
		/// Sword JSON keyed by serial_id text. UpdateData overwrites repeated serials and never
		/// removes any.
		/// </summary>
		private Dictionary<string, JsonData> mJsonSword = new Dictionary<string, JsonData>();

		/// <summary>
		/// Party JSON keyed by party_no text. SetPageSwordInfo reads the keys "1" to "4".
		/// </summary>
		private Dictionary<string, JsonData> mJsonParty = new Dictionary<string, JsonData>();

		private Dictionary<string, JsonData> mJsonEquip = new Dictionary<string, JsonData>();

		/// <summary>
		/// Serials after sorting and filtering, in display order. Page p holds indices p*6 to
		/// p*6+5.
		/// </summary>
		private List<string> mSwordIdList = new List<string>();

		/// <summary>
		/// Every row built by SetIdList, before the type filter. It is sorted in place.
		/// </summary>
		private List<SwordSelectList.SORT_OBJ> mSwordDispList = new List<SwordSelectList.SORT_OBJ>();

		private int mDispSwordType;

		private int mSortType;

		private int mPageId;

		private int mPageMax;

		/// <summary>
		/// 0 waits for a swipe to start and 1 waits for it to end. Update uses this value to index
		/// its handler array.
		/// </summary>
		private int mRNo;

		/// <summary>
		/// Selects which of the two status panels the slots show. StatusChange cycles it between 0
		/// and 1.
		/// </summary>
		private int mStatusId;

		private void Start()
		{
			// Sets the scroller's horizontal speed and hides its dummy object.
			this.mScrollObject.GetComponent<ObjectScroll>().mMoveSpeedX = 100f;
			this.mScrollObject.GetComponent<ObjectScroll>().mScrollObjDummy.SetActive(false);
		}

		public void Update()
		{
			// Rebuilt every frame. mRNo must stay 0 or 1, or the index throws.
			SwordSelectList.VOID_FUNC[] array = new SwordSelectList.VOID_FUNC[]
			{
				new SwordSelectList.VOID_FUNC(this.UpdateStay),
				new SwordSelectList.VOID_FUNC(this.UpdateSwipeCheck)
			};
			array[this.mRNo]();
		}

		public void UpdateStay()
		{
			if (this.mScrollObject.GetComponent<ObjectScroll>().CheckStartSwipe())
			{
				// Records where the swipe began, in canvas-camera world space, so that CheckSwipe
				// can measure against it.
				this.mScrollObject.GetComponent<ObjectScroll>().SetSwipeStartPos(this.mCanvasCamera.ScreenToWorldPoint(Input.mousePosition));
				this.mRNo = 1;
			}
		}

		public void UpdateSwipeCheck()
		{
			// ObjectScroll returns a code here. 4 turns to the previous page and slides right, 3
			// turns to the next page and slides left, and any other code changes nothing.
			int num = this.mScrollObject.GetComponent<ObjectScroll>().CheckSwipe(this.mCanvasCamera.ScreenToWorldPoint(Input.mousePosition));
			// Acts only once the swipe has ended. Until then the state stays 1 and sampling
			// continues.
			if (!this.mScrollObject.GetComponent<ObjectScroll>().CheckStartSwipe())
			{
				// UpdatePageNo returns false at the first or last page, so no slide starts past
				// either end.
				if (num == 4 && this.UpdatePageNo(-1))
				{
					base.StartCoroutine(this.mScrollObject.GetComponent<ObjectScroll>().MoveRight());
				}
				if (num == 3 && this.UpdatePageNo(1))
				{
					base.StartCoroutine(this.mScrollObject.GetComponent<ObjectScroll>().MoveLeft());
				}
				this.mRNo = 0;
			}
		}

		public void InitData(JsonData json)
		{
			// Defaults are sort by serial (SortGet) and show every sword type.
			this.mSortType = 1;
			this.mDispSwordType = 0;
			this.UpdateData(json);
			// Every serial held in mJsonSword enters the list, not only those in json, because the
			// table keeps entries from earlier calls.
			List<string> list = new List<string>();
			using (Dictionary<string, JsonData>.KeyCollection.Enumerator enumerator = this.mJsonSword.Keys.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					string current = enumerator.Current;
					list.Add(current);
				}
			}
			this.SetIdList(list);
			this.SetPageSwordInfo();
			this.mStatusId = 0;
			this.mRNo = 0;
		}

		public void UpdateData(JsonData json)
		{
			if (json.Contains("sword"))
			{
				for (int i = 0; i < json["sword"].Count; i++)
				{
					// Keyed by serial as text. If a serial repeats, the last entry wins.
					this.mJsonSword[json["sword"][i]["serial_id"].ToString()] = json["sword"][i];
				}
			}
			if (json.Contains("party"))
			{
				for (int j = 0; j < json["party"].Count; j++)
				{
					this.mJsonParty[json["party"][j]["party_no"].ToString()] = json["party"][j];
				}
			}
			if (json.Contains("equip"))
			{
				// The equip block is stored whole under one key. SetPageSwordInfo passes null when
				// it was never received.
				this.mJsonEquip["equip"] = json["equip"];
			}
		}

		public void SetIdList(List<string> id_list)
		{
			this.mSwordDispList.Clear();
			for (int i = 0; i < id_list.Count; i++)
			{
				// Each serial must exist in mJsonSword with level, created_at, hp_max, hp,
				// serial_id and sword_id, or a lookup or int.Parse throws. The hp argument
				// receives damage taken: hp_max 30 and hp 22 give 8.
				this.mSwordDispList.Add(new SwordSelectList.SORT_OBJ(int.Parse(this.mJsonSword[id_list[i]]["level"].ToString()), this.mJsonSword[id_list[i]]["created_at"].ToString(), int.Parse(this.mJsonSword[id_list[i]]["hp_max"].ToString()) - int.Parse(this.mJsonSword[id_list[i]]["hp"].ToString()), this.mJsonSword[id_list[i]]["serial_id"].ToString(), SwordMasterTable.getData(int.Parse(this.mJsonSword[id_list[i]]["sword_id"].ToString())).Type, int.Parse(this.mJsonSword[id_list[i]]["sword_id"].ToString())));
			}
			this.SortGet();
			this.SetDispIdList();
			this.SetPageSwordInfo();
		}

		public void SetSwordType(int sword_type)
		{
			this.mDispSwordType = sword_type;
			this.SetDispIdList();
			this.SetPageSwordInfo();
		}

		/// <summary>
		/// Each type button passes a fixed code, with 0 meaning all types.
		/// </summary>
		public void SetSwordTypeAllBtn()
		{
			this.SetSwordType(0);
		}

		public void SetSwordTypeDaggerBtn()
		{
			this.SetSwordType(1);
		}

		public void SetSwordTypeShortSwordBtn()
		{
			this.SetSwordType(2);
		}

		public void SetSwordTypeSwordBtn()
		{
			this.SetSwordType(3);
		}

		public void SetSwordTypeLongSwordBtn()
		{
			this.SetSwordType(4);
		}

		public void SetSwordTypeLargeSwordBtn()
		{
			this.SetSwordType(5);
		}

		public void SetSwordTypeSpearBtn()
		{
			this.SetSwordType(6);
		}

		public void SetSwordTypeHalberdBtn()
		{
			this.SetSwordType(7);
		}

		public void SetSortType(int sort_type)
		{
			this.mSortType = sort_type;
			this.SetDispIdList();
			this.SetPageSwordInfo();
		}

		/// <summary>
		/// Sort codes are 0 for level, 1 for serial and 2 for damage, matching SORT_LV_, SORT_GET_
		/// and SORT_DAMAGE_.
		/// </summary>
		public void SetSortTypeGetBtn()
		{
			this.SetSortType(1);
		}

		public void SetSortTypeLvBtn()
		{
			this.SetSortType(0);
		}

		public void SetSortTypeDamageBtn()
		{
			this.SetSortType(2);
		}

		public string GetSelectSwordSerialId(int select_sword_no)
		{
			// The list index is the slot number plus six per page; for example, page 2 slot 3 is
			// index 15. An index past the end yields an empty string rather than an exception.
			if (select_sword_no + this.mPageId * 6 >= this.mSwordIdList.Count)
			{
				return string.Empty;
			}
			return this.mSwordIdList[select_sword_no + this.mPageId * 6];
		}

		public int GetPageNo()
		{
			return this.mPageId;
		}

		public int GetMaxSwordCount()
		{
			return this.mSwordIdList.Count;
		}

		private void SetDispIdList()
		{
			// Indexed by mSortType, so mSortType must be 0, 1 or 2.
			SwordSelectList.VOID_FUNC[] array = new SwordSelectList.VOID_FUNC[]
			{
				new SwordSelectList.VOID_FUNC(this.SortLv),
				new SwordSelectList.VOID_FUNC(this.SortGet),
				new SwordSelectList.VOID_FUNC(this.SortDamage)
			};
			this.mSwordIdList.Clear();
			array[this.mSortType]();
			for (int i = 0; i < this.mSwordDispList.Count; i++)
			{
				SwordSelectList.SORT_OBJ sort_OBJ = this.mSwordDispList[i];
				// When mDispSwordType is 0, every row passes the filter.
				if (sort_OBJ.sword_type == this.mDispSwordType || this.mDispSwordType == 0)
				{
					this.mSwordIdList.Add(this.mSwordDispList[i].id);
				}
			}
			// Any re-sort or filter change returns to the first page.
			this.mPageId = 0;
			// Integer division truncates toward zero. 13 swords give 12/6+1 = 3 pages, and an
			// empty list gives (-1)/6+1 = 1, so there is always at least one page.
			this.mPageMax = (this.mSwordIdList.Count - 1) / 6 + 1;
			this.mScrollObject.GetComponent<ObjectScroll>().SetDispPageNo(this.mPageId, this.mPageMax, 3, this.mPageNo, this.mPageNoBack, this.mSwordInfo);
		}

		public void SortLv()
		{
			this.mSwordDispList.Sort(new Comparison<SwordSelectList.SORT_OBJ>(this.CompareLv));
		}

		/// <summary>
		/// Higher level comes first. On equal level, the lower sword_id comes first, and the result
		/// is 0 only when both values match.
		/// </summary>
		private int CompareLv(SwordSelectList.SORT_OBJ a, SwordSelectList.SORT_OBJ b)
		{
			if (b.lv > a.lv)
			{
				return 1;
			}
			if (b.lv < a.lv)
			{
				return -1;
			}
			if (a.sword_id > b.sword_id)
			{
				return 1;
			}
			if (a.sword_id < b.sword_id)
			{
				return -1;
			}
			return 0;
		}

		public void SortGet()
		{
			this.mSwordDispList.Sort(delegate(SwordSelectList.SORT_OBJ a, SwordSelectList.SORT_OBJ b)
			{
				// Sorts descending by serial compared as text, not as a number. "9" therefore
				// comes before "10", because '9' is greater than '1'.
				return b.id.CompareTo(a.id);
			});
		}

		public void SortDamage()
		{
			this.mSwordDispList.Sort(delegate(SwordSelectList.SORT_OBJ a, SwordSelectList.SORT_OBJ b)
			{
				// hp holds damage taken, so the most damaged swords come first. List.Sort is not
				// stable, so swords with equal damage keep no fixed order.
				return b.hp.CompareTo(a.hp);
			});
		}

		public void StatusChange()
		{
			// Cycles 0, 1, 0.
			this.mStatusId++;
			if (this.mStatusId >= 2)
			{
				this.mStatusId = 0;
			}
			// Every slot is first switched to the second panel, then all are switched to the first
			// when mStatusId is 0. The loop needs at least six mSelectSword entries.
			for (int i = 0; i < 6; i++)
			{
				this.mSelectSword[i].GetComponent<FormationStatus>().mPartyStatus01.SetActive(false);
				this.mSelectSword[i].GetComponent<FormationStatus>().mPartyStatus02.SetActive(true);
			}
			if (this.mStatusId == 0)
			{
				for (int j = 0; j < 6; j++)
				{
					this.mSelectSword[j].GetComponent<FormationStatus>().mPartyStatus01.SetActive(true);
					this.mSelectSword[j].GetComponent<FormationStatus>().mPartyStatus02.SetActive(false);
				}
			}
		}

		private bool UpdatePageNo(int page_plus)
		{
			// An out-of-range move is clamped back and returns false without redrawing. For
			// example, with mPageMax 3 and mPageId 2, adding 1 gives 3, which is reset to 2 and
			// returns false.
			this.mPageId += page_plus;
			if (this.mPageId >= this.mPageMax)
			{
				this.mPageId = this.mPageMax - 1;
				return false;
			}
			if (this.mPageId < 0)
			{
				this.mPageId = 0;
				return false;
			}
			// Copies the page still on screen into the dummy slots before the real slots are
			// overwritten with the new page.
			this.CopyScrollDispInfo();
			this.SetPageSwordInfo();
			this.mScrollObject.GetComponent<ObjectScroll>().SetDispPageNo(this.mPageId, this.mPageMax, 3, this.mPageNo, this.mPageNoBack, this.mSwordInfo);
			return true;
		}

		public void SetPageNo(int page_no)
		{
			// Clamps only against mPageMax. Unlike UpdatePageNo, it does not refresh the
			// page-number labels.
			this.mPageId = page_no;
			if (this.mPageId >= this.mPageMax)
			{
				this.mPageId = this.mPageMax - 1;
			}
			this.SetPageSwordInfo();
		}

		public void SetPageSwordInfo()
		{
			for (int i = 0; i < 6; i++)
			{
				GameObject gameObject = this.mSelectSword[i];
				// Stays -1 when the sword belongs to no party.
				int party_status = -1;
				// Slots past the end of the filtered list are blanked by hiding every child.
				if (i + this.mPageId * 6 >= this.mSwordIdList.Count)
				{
					for (int j = 0; j < gameObject.transform.childCount; j++)
					{
						gameObject.transform.GetChild(j).gameObject.SetActive(false);
					}
				}
				else
				{
					// Scans parties 1 to 4 and slots 1 to 6, so mJsonParty needs all four keys. If
					// the serial appears in several parties, the status of the last match wins.
					for (int k = 1; k <= 4; k++)
					{
						for (int l = 1; l <= 6; l++)
						{
							if (this.mJsonParty[k.ToString()]["slot"][l.ToString()]["serial_id"] != null)
							{
								if (this.mSwordIdList[i + this.mPageId * 6] == this.mJsonParty[k.ToString()]["slot"][l.ToString()]["serial_id"].ToString())
								{
									party_status = int.Parse(this.mJsonParty[k.ToString()]["status"].ToString());
								}
							}
						}
					}
					// Re-shows children that an earlier blank slot may have hidden.
					for (int m = 0; m < gameObject.transform.childCount; m++)
					{
						gameObject.transform.GetChild(m).gameObject.SetActive(true);
					}
					if (this.mJsonEquip.ContainsKey("equip"))
					{
						this.mSwordInfo.SetSwordInfo(gameObject, party_status, this.mJsonSword[this.mSwordIdList[i + this.mPageId * 6]], this.mJsonEquip["equip"], true);
					}
					else
					{
						this.mSwordInfo.SetSwordInfo(gameObject, party_status, this.mJsonSword[this.mSwordIdList[i + this.mPageId * 6]], null, true);
					}
					if (this.mSetSwordInfo != null)
					{
						this.mSetSwordInfo(gameObject, this.mJsonSword[this.mSwordIdList[i + this.mPageId * 6]]);
					}
				}
			}
		}

		private void CopyScrollDispInfo()
		{
			for (int i = 0; i < this.mSelectSword.Length; i++)
			{
				// A real slot whose first status child is inactive in the hierarchy is treated as
				// empty, and its dummy is hidden. Otherwise the dummy is shown and both
				// FormationStatus components go to CopyDispInfo, dummy first.
				if (!this.GetStatus(this.mSelectSword[i]).transform.GetChild(0).gameObject.activeInHierarchy)
				{
					for (int j = 0; j < this.mSelectSwordDummy[i].transform.childCount; j++)
					{
						this.mSelectSwordDummy[i].transform.GetChild(j).gameObject.SetActive(false);
					}
				}
				else
				{
					for (int k = 0; k < this.mSelectSwordDummy[i].transform.childCount; k++)
					{
						this.mSelectSwordDummy[i].transform.GetChild(k).gameObject.SetActive(true);
					}
					this.mSwordInfo.CopyDispInfo(this.GetStatus(this.mSelectSwordDummy[i]), this.GetStatus(this.mSelectSword[i]));
				}
			}
		}

		private FormationStatus GetStatus(GameObject obj)
		{
			return obj.GetComponent<FormationStatus>();
		}

		/// <summary>
		/// Signature of the mSetSwordInfo callback.
		/// </summary>
		public delegate void SET_SWORD_DISP_FUNC(GameObject obj, JsonData json);

		private delegate void VOID_FUNC();

		/// <summary>
		/// One sortable row per sword. Its hp field holds damage taken, not current HP.
		/// </summary>
		private struct SORT_OBJ
		{
			public int lv;

			public string time;

			public int hp;

			public string id;

			public int sword_type;

			public int sword_id;

			public SORT_OBJ(int lv, string time, int hp, string id, int type, int sword_id)
			{
				this.lv = lv;
				this.time = time;
				this.hp = hp;
				this.id = id;
				this.sword_type = type;
				this.sword_id = sword_id;
			}
		}
	}
}
