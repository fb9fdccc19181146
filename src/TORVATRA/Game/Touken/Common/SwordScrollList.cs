/*
 * Shows a paged list of swords, six per page. Sword, party and equip JSON are kept keyed by id,
 * and each sword becomes a SORT_OBJ entry that can be sorted and filtered into the ordered id list
 * mSwordIdList. The previous, current and next pages are drawn into the slot components of three
 * scroll nodes. Button handlers only stage filter and sort choices in the Prov fields, and SortBtn
 * or Reload applies them. InitData must run before anything else because it caches the slots,
 * resets the scroller and loads the data.
 */
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Master;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace TORVATRA.Game.Touken.Common
{
	/// <summary>
	/// One sort entry per sword, built from that sword's JSON in SetIdList.
	/// </summary>
	public class SORT_OBJ
	{
		public int lv;

		public string time;

		/// <summary>
		/// The hp/hp_max ratio rather than raw hp, e.g. 30/60 gives 0.5.
		/// </summary>
		public float hp;

		public string id;

		public int sword_type;

		public int sword_id;

		public SORT_OBJ(int lv, string time, float hp, string id, int type, int sword_id)
		{
			this.lv = lv;
			this.time = time;
			this.hp = hp;
			this.id = id;
			this.sword_type = type;
			this.sword_id = sword_id;
		}
	}
	public class SwordScrollList : TORVATRAMonoBehaviour
	{
		private delegate bool EQUIP_FUNC(JsonData json_equip);

		public delegate void SET_SWORD_DISP_FUNC(GameObject obj, JsonData json);

		private delegate void VOID_FUNC();

		public const int NODE_LEFT_ = 0;

		public const int NODE_MAIN_ = 1;

		public const int NODE_RIGHT_ = 2;

		public const int PAGE_MEMBER_MAX_ = 6;

		public const int SORT_LV_ = 0;

		public const int SORT_GET_ = 1;

		public const int SORT_DAMAGE_ = 2;

		public const int EQUIP_NOT_ = -1;

		public const int EQUIP_PRODUCE_ = 0;

		public const int EQUIP_HORSE_ = 1;

		public const int EQUIP_ITEM_ = 2;

		public const int SWORD_TYPE_ALL_ = -1;

		public const int PAGE_NUM_MAX_ = 5;

		public const int PAGE_NUM_CENTER_ = 3;

		public const int SWORD_SELECT_NOT_ = -1;

		public const int STATUS_NO_01_ = 0;

		public const int STATUS_NO_02_ = 1;

		public const int STATUS_NO_MAX_ = 2;

		public AudioClip mSelectSe;

		public SwordInfoSprite mSwordInfo;

		public GameObject[] mListParent;

		public ListScroll mScrollObject;

		public Dictionary<string, JsonData> mJsonSword = new Dictionary<string, JsonData>();

		private Dictionary<string, JsonData> mJsonParty = new Dictionary<string, JsonData>();

		private Dictionary<string, JsonData> mJsonEquip = new Dictionary<string, JsonData>();

		private List<string> mSwordIdList = new List<string>();

		private List<SORT_OBJ> mSwordDispList = new List<SORT_OBJ>();

		/// <summary>
		/// Row i holds the FormationStatus of each child of mListParent[i]. SetPageSwordInfo picks
		/// a row by parsing a scroll node's tag.
		/// </summary>
		private FormationStatus[,] mSwordListObj = new FormationStatus[3, PAGE_MEMBER_MAX_];

		public Text[] mPageNo;

		public Image[] mPageNoBack;

		/// <summary>
		/// The page whose slots were last filled; AddFuncUpdatePageNo compares against it to skip a
		/// redundant redraw.
		/// </summary>
		public int mSelectPage;

		public SwordScrollList.SET_SWORD_DISP_FUNC mSetSwordInfo;

		private int mDispSwordType;

		/// <summary>
		/// The Prov fields hold choices staged by the buttons; the matching fields without Prov are
		/// the ones SetDispIdList reads.
		/// </summary>
		private int mDispSwordTypeProv;

		private int mSortType;

		private int mSortTypeProv;

		private int mEquipType;

		private int mEquipTypeProv;

		/// <summary>
		/// 0 or 1; picks which of the two party status panels each slot shows.
		/// </summary>
		private int mStatusId;

		private void Start()
		{
		}

		/// <summary>
		/// The slots must be cached before SetIdList, since its redraw writes into them. InitScroll
		/// must run before NodeCount is read. Sort 0 is by level and sword type 0 lets every type
		/// through; equip -1 means no equip filter. The json must contain "now".
		/// </summary>
		public void InitData(JsonData json)
		{
			this.mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;
			for (int i = 0; i < this.mListParent.Length; i++)
			{
				for (int j = 0; j < this.mListParent[i].transform.childCount; j++)
				{
					this.mSwordListObj[i, j] = this.mListParent[i].transform.GetChild(j).GetComponent<FormationStatus>();
				}
			}
			this.mScrollObject.InitScroll();
			this.mSelectPage = this.mScrollObject.NodeCount;
			this.mSortType = 0;
			this.mDispSwordType = 0;
			this.mEquipType = -1;
			SwordInfoSprite.mNowTime = json["now"].ToString();
			this.UpdateData(json);
			// Seeds the list with every stored sword, in dictionary order; SetIdList sorts it
			// afterwards.
			List<string> list = new List<string>();
			foreach (string current in this.mJsonSword.Keys)
			{
				list.Add(current);
			}
			this.SetIdList(list);
			this.mStatusId = 0;
			// Syncs the staged choices with the applied ones, so a button that repeats the current
			// choice returns early.
			this.mDispSwordTypeProv = this.mDispSwordType;
			this.mSortTypeProv = this.mSortType;
			this.mEquipTypeProv = this.mEquipType;
		}

		/// <summary>
		/// Merges into the stored data: entries with the same key are overwritten and absent ones
		/// are kept. The whole "equip" node is replaced.
		/// </summary>
		public void UpdateData(JsonData json)
		{
			if (json.Contains("sword"))
			{
				for (int i = 0; i < json["sword"].Count; i++)
				{
					this.mJsonSword[json["sword"][i]["serial_id"].ToString()] = json["sword"][i];
				}
			}
			if (json.Contains("party"))
			{
				for (int i = 0; i < json["party"].Count; i++)
				{
					this.mJsonParty[json["party"][i]["party_no"].ToString()] = json["party"][i];
				}
			}
			if (json.Contains("equip"))
			{
				this.mJsonEquip["equip"] = json["equip"];
			}
		}

		/// <summary>
		/// Every id must exist in mJsonSword and its sword_id in SwordMasterTable. The call then
		/// rebuilds the visible list, jumps to page 0 and redraws.
		/// </summary>
		public void SetIdList(List<string> id_list)
		{
			this.mSwordDispList.Clear();
			for (int i = 0; i < id_list.Count; i++)
			{
				this.mSwordDispList.Add(new SORT_OBJ(int.Parse(this.mJsonSword[id_list[i]]["level"].ToString()), this.mJsonSword[id_list[i]]["created_at"].ToString(), float.Parse(this.mJsonSword[id_list[i]]["hp"].ToString()) / float.Parse(this.mJsonSword[id_list[i]]["hp_max"].ToString()), this.mJsonSword[id_list[i]]["serial_id"].ToString(), SwordMasterTable.getData(int.Parse(this.mJsonSword[id_list[i]]["sword_id"].ToString())).Type, int.Parse(this.mJsonSword[id_list[i]]["sword_id"].ToString())));
			}
			this.SetDispIdList();
			this.SetPageSwordInfo();
		}

		/// <summary>
		/// Only the hp ratio of the matching entry is refreshed. The list is neither re-sorted nor
		/// redrawn here, and other entry fields keep their old values.
		/// </summary>
		public void SetSwordJson(string serial_id, JsonData json)
		{
			this.mJsonSword[serial_id] = json;
			for (int i = 0; i < this.mSwordDispList.Count; i++)
			{
				if (this.mSwordDispList[i].id == serial_id)
				{
					this.mSwordDispList[i].hp = float.Parse(json["hp"].ToString()) / float.Parse(json["hp_max"].ToString());
					break;
				}
			}
		}

		/// <summary>
		/// Staging a sword type clears the staged equip filter, because SetDispIdList ignores the
		/// type while an equip filter is set.
		/// </summary>
		public void SetSwordType(int sword_type)
		{
			if (this.mDispSwordTypeProv == sword_type && this.mEquipTypeProv == -1)
			{
				return;
			}
			this.mDispSwordTypeProv = sword_type;
			this.mEquipTypeProv = -1;
		}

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
			// The inline assignment stores 6 before the call, so SetSwordType returns early unless
			// an equip filter is staged. Either way the staged type ends as 6 with no equip
			// filter.
			this.SetSwordType(this.mDispSwordTypeProv = 6);
		}

		public void SetSwordTypeHalberdBtn()
		{
			this.SetSwordType(this.mDispSwordTypeProv = 7);
		}

		/// <summary>
		/// Leaves the staged sword type untouched; it just stops mattering while an equip filter is
		/// set.
		/// </summary>
		public void SetEquipType(int equip_type)
		{
			if (this.mEquipTypeProv == equip_type)
			{
				return;
			}
			this.mEquipTypeProv = equip_type;
		}

		public void SetEquipTypeProduce()
		{
			this.SetEquipType(0);
		}

		public void SetEquipTypeHorse()
		{
			this.SetEquipType(1);
		}

		public void SetEquipTypeItem()
		{
			this.SetEquipType(2);
		}

		public void SetSortType(int sort_type)
		{
			if (this.mSortTypeProv == sort_type)
			{
				return;
			}
			this.mSortTypeProv = sort_type;
		}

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

		/// <summary>
		/// Applies the staged choices and rebuilds the list, which returns to page 0.
		/// </summary>
		public void SortBtn()
		{
			this.mDispSwordType = this.mDispSwordTypeProv;
			this.mSortType = this.mSortTypeProv;
			this.mEquipType = this.mEquipTypeProv;
			this.SetDispIdList();
			this.SetPageSwordInfo();
		}

		/// <summary>
		/// Applies the staged choices like SortBtn but tries to keep the current page. NodeCount is
		/// saved first because SetDispIdList resets it to 0. Example: 20 swords give a last page of
		/// (20-1)/6 = 3, so a saved page 5 becomes 3. With six or fewer swords the list shows page
		/// 0.
		/// </summary>
		public void Reload()
		{
			int nodeCount = this.mScrollObject.NodeCount;
			this.mDispSwordType = this.mDispSwordTypeProv;
			this.mSortType = this.mSortTypeProv;
			this.mEquipType = this.mEquipTypeProv;
			this.SetDispIdList();
			if (this.mSwordIdList.Count <= PAGE_MEMBER_MAX_)
			{
				this.mScrollObject.NodeCount = 0;
			}
			else
			{
				this.mScrollObject.NodeCount = Math.Min(nodeCount, (this.mSwordIdList.Count - 1) / PAGE_MEMBER_MAX_);
			}
			this.mScrollObject.NodeMaxCount = (this.mSwordIdList.Count - 1) / PAGE_MEMBER_MAX_;
			this.mSelectPage = this.mScrollObject.NodeCount;
			SwordScrollList.SetDispPageNo(this.mScrollObject.NodeCount, this.mScrollObject.NodeMaxCount + 1, 3, this.mPageNo, this.mPageNoBack, this.mSwordInfo);
			this.SetPageSwordInfo();
		}

		/// <summary>
		/// Maps a slot on the current page to a list index, e.g. page 2 slot 4 gives 16. An index
		/// past the end returns string.Empty.
		/// </summary>
		public string GetSelectSwordSerialId(int select_sword_no)
		{
			if (select_sword_no + this.mScrollObject.NodeCount * PAGE_MEMBER_MAX_ >= this.mSwordIdList.Count)
			{
				return string.Empty;
			}
			return this.mSwordIdList[select_sword_no + this.mScrollObject.NodeCount * PAGE_MEMBER_MAX_];
		}

		public int GetPageNo()
		{
			return this.mScrollObject.NodeCount;
		}

		public int GetMaxSwordCount()
		{
			return this.mSwordIdList.Count;
		}

		/// <summary>
		/// Sorts the entries first, then filters them in that order, so the id list keeps the sort.
		/// mSortType must be 0 to 2 and mEquipType -1 to 2. An equip filter takes precedence over
		/// the sword-type filter.
		/// </summary>
		private void SetDispIdList()
		{
			SwordScrollList.VOID_FUNC[] array = new SwordScrollList.VOID_FUNC[]
			{
				new SwordScrollList.VOID_FUNC(this.SortLv),
				new SwordScrollList.VOID_FUNC(this.SortGet),
				new SwordScrollList.VOID_FUNC(this.SortDamage)
			};
			this.mSwordIdList.Clear();
			array[this.mSortType]();
			for (int i = 0; i < this.mSwordDispList.Count; i++)
			{
				SwordScrollList.EQUIP_FUNC[] array2 = new SwordScrollList.EQUIP_FUNC[]
				{
					new SwordScrollList.EQUIP_FUNC(this.equipFilterProduce),
					new SwordScrollList.EQUIP_FUNC(this.equipFilterHorse),
					new SwordScrollList.EQUIP_FUNC(this.equipFilterItem)
				};
				if (this.mEquipType != -1)
				{
					if (!array2[this.mEquipType](this.mJsonSword[this.mSwordDispList[i].id]))
					{
						continue;
					}
				}
				else if (this.mSwordDispList[i].sword_type != this.mDispSwordType && this.mDispSwordType != 0)
				{
					continue;
				}
				this.mSwordIdList.Add(this.mSwordDispList[i].id);
			}
			this.mScrollObject.NodeCount = 0;
			// Integer division gives the last page index. With no swords, (0-1)/6 truncates to 0,
			// so one page still exists.
			this.mScrollObject.NodeMaxCount = (this.mSwordIdList.Count - 1) / PAGE_MEMBER_MAX_;
			this.mSelectPage = this.mScrollObject.NodeCount;
			SwordScrollList.SetDispPageNo(this.mScrollObject.NodeCount, this.mScrollObject.NodeMaxCount + 1, 3, this.mPageNo, this.mPageNoBack, this.mSwordInfo);
		}

		public void SortLv()
		{
			this.mSwordDispList.Sort(new Comparison<SORT_OBJ>(this.CompareLv));
		}

		/// <summary>
		/// Orders by level, highest first, with ties broken by ascending sword_id.
		/// </summary>
		private int CompareLv(SORT_OBJ a, SORT_OBJ b)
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
			this.mSwordDispList.Sort(new Comparison<SORT_OBJ>(this.CompareGet));
		}

		/// <summary>
		/// Parses serial ids as integers and orders them descending, so higher serials come first;
		/// a non-numeric id throws.
		/// </summary>
		private int CompareGet(SORT_OBJ a, SORT_OBJ b)
		{
			if (int.Parse(a.id) < int.Parse(b.id))
			{
				return 1;
			}
			if (int.Parse(a.id) > int.Parse(b.id))
			{
				return -1;
			}
			return 0;
		}

		public void SortDamage()
		{
			// Orders by ascending hp ratio, putting the most damaged swords first.
			this.mSwordDispList.Sort((SORT_OBJ a, SORT_OBJ b) => a.hp.CompareTo(b.hp));
		}

		/// <summary>
		/// Receives a sword's JSON and matches it if any of equip_serial_id1 to 3 holds a value.
		/// The keys are read directly, so each sword JSON needs them, with null meaning empty.
		/// </summary>
		private bool equipFilterProduce(JsonData json_equip)
		{
			for (int i = 1; i <= 3; i++)
			{
				string key = "equip_serial_id" + i.ToString();
				if (json_equip[key] != null)
				{
					return true;
				}
			}
			return false;
		}

		private bool equipFilterHorse(JsonData json_equip)
		{
			return json_equip["horse_serial_id"] != null;
		}

		private bool equipFilterItem(JsonData json_equip)
		{
			return json_equip["item_id"] != null;
		}

		/// <summary>
		/// Toggles 0 and 1, then shows the matching panel on all 18 slots across the three rows.
		/// </summary>
		public void StatusChange()
		{
			this.mStatusId++;
			if (this.mStatusId >= 2)
			{
				this.mStatusId = 0;
			}
			for (int i = 0; i <= 2; i++)
			{
				for (int j = 0; j < PAGE_MEMBER_MAX_; j++)
				{
					this.mSwordListObj[i, j].mPartyStatus01.SetActive(this.mStatusId == 0);
					this.mSwordListObj[i, j].mPartyStatus02.SetActive(this.mStatusId == 1);
				}
			}
		}

		/// <summary>
		/// Redraws slots and page labels only when the scroller's page differs from the page last
		/// drawn.
		/// </summary>
		public void AddFuncUpdatePageNo()
		{
			if (this.mSelectPage == this.mScrollObject.NodeCount)
			{
				return;
			}
			this.mSelectPage = this.mScrollObject.NodeCount;
			this.SetPageSwordInfo();
			SwordScrollList.SetDispPageNo(this.mScrollObject.NodeCount, this.mScrollObject.NodeMaxCount + 1, 3, this.mPageNo, this.mPageNoBack, this.mSwordInfo);
		}

		/// <summary>
		/// Clamps only above, to NodeMaxCount. If the result equals the page already drawn, nothing
		/// is redrawn.
		/// </summary>
		public void SetPageNo(int page_no)
		{
			this.mScrollObject.NodeCount = page_no;
			if (this.mScrollObject.NodeCount >= this.mScrollObject.NodeMaxCount)
			{
				this.mScrollObject.NodeCount = this.mScrollObject.NodeMaxCount;
			}
			this.AddFuncUpdatePageNo();
		}

		/// <summary>
		/// NodeList entries 0, 1 and 2 show the previous, current and next page, and pages outside
		/// 0..NodeMaxCount are skipped. A slot past the list end has its children hidden. For a
		/// filled slot, parties "1" to "4" and their slots "1" to "6" must all exist. The last
		/// party containing the serial supplies the status, which stays -1 if none does. Example:
		/// page 1, slot 2 shows list index 8.
		/// </summary>
		public void SetPageSwordInfo()
		{
			int[] array = new int[]
			{
				this.mScrollObject.NodeCount - 1,
				this.mScrollObject.NodeCount,
				this.mScrollObject.NodeCount + 1
			};
			for (int i = 0; i < this.mSwordListObj.GetLength(0); i++)
			{
				if (array[i] >= 0 && array[i] <= this.mScrollObject.NodeMaxCount)
				{
					int num = int.Parse(this.mScrollObject.NodeList[i].transform.tag);
					for (int j = 0; j < PAGE_MEMBER_MAX_; j++)
					{
						GameObject gameObject = this.mSwordListObj[num, j].gameObject;
						int status = -1;
						if (j + array[i] * PAGE_MEMBER_MAX_ >= this.mSwordIdList.Count)
						{
							for (int k = 0; k < gameObject.transform.childCount; k++)
							{
								gameObject.transform.GetChild(k).gameObject.SetActive(false);
							}
						}
						else
						{
							for (int l = 1; l <= 4; l++)
							{
								for (int m = 1; m <= 6; m++)
								{
									if (this.mJsonParty[l.ToString()]["slot"][m.ToString()]["serial_id"] != null)
									{
										if (this.mSwordIdList[j + array[i] * PAGE_MEMBER_MAX_] == this.mJsonParty[l.ToString()]["slot"][m.ToString()]["serial_id"].ToString())
										{
											status = int.Parse(this.mJsonParty[l.ToString()]["status"].ToString());
										}
									}
								}
							}
							for (int n = 0; n < gameObject.transform.childCount; n++)
							{
								gameObject.transform.GetChild(n).gameObject.SetActive(true);
							}
							if (this.mJsonEquip.ContainsKey("equip"))
							{
								this.mSwordInfo.SetSwordInfo(gameObject, status, this.mJsonSword[this.mSwordIdList[j + array[i] * PAGE_MEMBER_MAX_]], this.mJsonEquip["equip"], true);
							}
							else
							{
								this.mSwordInfo.SetSwordInfo(gameObject, status, this.mJsonSword[this.mSwordIdList[j + array[i] * PAGE_MEMBER_MAX_]], null, true);
							}
							if (this.mSetSwordInfo != null)
							{
								this.mSetSwordInfo(gameObject, this.mJsonSword[this.mSwordIdList[j + array[i] * PAGE_MEMBER_MAX_]]);
							}
						}
					}
				}
			}
			// Re-enables the scroller's input once all three pages are filled.
			this.mScrollObject.UseBtUnLock();
		}

		/// <summary>
		/// page_select is zero-based and the labels are one-based. Row 0 is the leading window, row
		/// 1 starts one before the selection, and row 2 is the trailing window. Example with 10
		/// pages, 5 labels and center 3: select 0 shows 1 to 5. Select 4 shows 4 to 8, because 4+3
		/// &lt; 10. Select 7 shows 6 to 10, because 7+3 &gt;= 10. With page_max at most the label
		/// count, row 0 is used and the extra labels are hidden.
		/// </summary>
		public static void SetDispPageNo(int page_select, int page_max, int page_center, Text[] page_no, Image[] page_no_back, SwordInfoSprite info)
		{
			int[,] array = new int[,]
			{
				{
					1,
					2,
					3,
					4,
					5
				},
				{
					page_select - 1,
					page_select,
					page_select + 1,
					page_select + 2,
					page_select + 3
				},
				{
					page_max - 4,
					page_max - 3,
					page_max - 2,
					page_max - 1,
					page_max
				}
			};
			int num = 0;
			if (page_max > page_no.Length)
			{
				if (page_select + 1 >= page_center)
				{
					num = 1;
				}
				if (page_select + page_center >= page_max)
				{
					num = 2;
				}
			}
			for (int i = 0; i < page_no.Length; i++)
			{
				if (i >= page_max)
				{
					page_no_back[i].gameObject.SetActive(false);
					page_no[i].enabled = false;
				}
				else
				{
					page_no_back[i].gameObject.SetActive(true);
					page_no[i].enabled = true;
					page_no[i].text = array[num, i].ToString();
					page_no[i].color = new Color(1f, 1f, 1f);
					page_no_back[i].sprite = info.mSwordListPageNo[0];
					// The label for the selected page gets black text and the second page sprite.
					if (array[num, i] - 1 == page_select)
					{
						page_no[i].color = new Color(0f, 0f, 0f);
						page_no_back[i].sprite = info.mSwordListPageNo[1];
					}
				}
			}
		}

		/// <summary>
		/// Reads from the middle node, NodeList[1], which holds the current page.
		/// </summary>
		public FormationStatus GetSwordObj(int no)
		{
			return this.mSwordListObj[int.Parse(this.mScrollObject.NodeList[1].transform.tag), no];
		}
	}
}
