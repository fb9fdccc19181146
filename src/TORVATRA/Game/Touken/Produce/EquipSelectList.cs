/*
 * Builds a paged, sorted list of equipment serials from JSON and lets the player swipe between
 * pages of ten slots. InitData merges the JSON into dictionaries through UpdateData. SetIdList
 * then drops serials fitted to any sword, SetDispIdList sorts and pages the rest, and
 * SetPageSwordInfo fills the slots; all of this must run before swiping. Update runs a two-state
 * machine: UpdateStay waits for a swipe to start, and UpdateSwipeCheck acts on release. A page
 * change copies the slots into dummies, refills the slots and starts the scroll coroutine;
 * GetSelectEquipSerialId maps a slot back to its serial.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken;

namespace TORVATRA.Game.Touken.Produce
{
    public class EquipSelectList : TORVATRAMonoBehaviour
    {
        public Camera mCanvasCamera;
        public EquipInfoSprite mEquipInfo;

        /// <summary>
        /// Visible slots. SetPageSwordInfo indexes 0 to PAGE_MEMBER_MAX_ - 1, so at least ten
        /// entries are needed. CopyScrollDispInfo indexes mSelectSwordDummy in parallel, so it must
        /// have at least as many entries.
        /// </summary>
        public List<GameObject> mSelectEquip = new List<GameObject>();
        public List<GameObject> mSelectSwordDummy = new List<GameObject>();

        public GameObject mScrollObject;

        public Text[] mPageNo;
        public Image[] mPageNoBack;

        public delegate void SET_SWORD_DISP_FUNC(GameObject obj, JsonData json);
        public SET_SWORD_DISP_FUNC mSetSwordInfo;


        private delegate void VOID_FUNC();

        /// <summary>
        /// Pairs a master equip id with its serial: the first drives sorting, and the second drives
        /// filtering and the display lookup.
        /// </summary>
        private struct SORT_OBJ
        {
            public string EquipmentID;
            public string EquipmentSerialID;

            public SORT_OBJ( string EquipmentID, string EquipmentSerialID)
            {
                this.EquipmentID = EquipmentID;
                this.EquipmentSerialID = EquipmentSerialID;
            }
        };

        /// <summary>
        /// Slots per page. It fixes both the page count in SetDispIdList and the list index of a
        /// slot, which is slot + page * 10.
        /// </summary>
        public const int PAGE_MEMBER_MAX_ = 10;

        public const int SORT_LV_ = 0;
        public const int SORT_GET_ = 1;
        public const int SORT_DAMAGE_ = 2;


        public const int SWORD_TYPE_ALL_ = -1;

        /// <summary>
        /// These values are indices into the func_list array in Update, so they must match its
        /// order: 0 is UpdateStay, 1 is UpdateSwipeCheck.
        /// </summary>
        private const int UPDATE_RNO_STAY_ = 0;
        private const int UPDATE_RNO_SWIPE_CHECK_ = 1;

        private const float SCROLL_SPEED_ = 100.0f;

        public const int PAGE_NUM_MAX_ = 5;
        public const int PAGE_NUM_CENTER_ = 3;


        public const int SWORD_SELECT_NOT_ = -1;

        private int mDispSwordType = 0;
        private int mSortType = 0;
        private int mPageId = 0;
        private int mPageMax = 0;

        private int mRNo = UPDATE_RNO_STAY_;

        private int mStatusId = 0;

        public const int STATUS_NO_01_ = 0;
        public const int STATUS_NO_02_ = 1;
        public const int STATUS_NO_MAX_ = 2;

        /// <summary>
        /// Sword entries keyed by serial_id; SetIdList reads their three equip slot fields.
        /// </summary>
        private Dictionary<string, JsonData> mJsonSword = new Dictionary<string, JsonData>();
        /// <summary>
        /// Equipment keyed by serial_id, holding only entries whose master Type is not 100. Entries
        /// persist across UpdateData calls and are overwritten but never removed.
        /// </summary>
        private Dictionary<string, JsonData> mJsonEquipment = new Dictionary<string, JsonData>();
        private Dictionary<string, JsonData> mJsonParty = new Dictionary<string, JsonData>();
        /// <summary>
        /// Holds the raw equip array under the single key "equip"; SetPageSwordInfo only checks
        /// that this key exists.
        /// </summary>
        private Dictionary<string, JsonData> mJsonEquip = new Dictionary<string, JsonData>();

        /// <summary>
        /// Serials actually shown, sorted and without fitted ones; slot i of page p reads index i +
        /// p * PAGE_MEMBER_MAX_.
        /// </summary>
        private List<string> mEquipIdList = new List<string>();
      
        private List<SORT_OBJ> mEquipDispList = new List<SORT_OBJ>();

        /// <summary>
        /// Serials fitted to any sword, rebuilt on each SetIdList call; duplicates do no harm
        /// because only Contains is used on it.
        /// </summary>
        private List<string> SelectedEquipIDs = new List<string>();
        
        /// <summary>
        /// Ten groups of three consecutive master ids, covering 1 to 30 in ascending order.
        /// RankCheck relies on this order to pick a group by its first id and returns the position,
        /// 0 to 2, inside that group.
        /// </summary>
        int[] StoneSoldier = new int[] { 1, 2, 3 };
        int[] LanceSoldier = new int[] { 4, 5, 6 };
        int[] LightSoldier = new int[] { 7, 8, 9 };
        int[] HeavySoldier = new int[] { 10, 11, 12 };
        int[] ShieldSoldier = new int[] { 13, 14, 15 };
        int[] LightRider = { 16, 17, 18 };
        int[] HeavyRider = { 19, 20, 21 };
        int[] EliteSoldier = { 22, 23, 24 };
        int[] BowSoldier = { 25, 26, 27 };
        int[] GunSoldier = { 28, 29, 30 };
        
        /// <summary>
        /// Sets the scroll speed and hides the scroll dummy before the first Update.
        /// </summary>
        void Start()
        {
            mScrollObject.GetComponent<EquipObjectScroll>().mMoveSpeedX = SCROLL_SPEED_;
            mScrollObject.GetComponent<EquipObjectScroll>().mScrollObjDummy.SetActive(false);

        }

        /// <summary>
        /// The delegate array is rebuilt every frame and indexed by mRNo, which only ever holds 0
        /// or 1.
        /// </summary>
        public void Update()
        {
            VOID_FUNC[] func_list = {
                                        UpdateStay,
                                        UpdateSwipeCheck,                                       
                                    };

            func_list[mRNo]();
        }

        public void UpdateStay()
        {
            // The swipe start is recorded in world space through the canvas camera, so later
            // CheckSwipe calls compare positions in the same space.
            if (mScrollObject.GetComponent<EquipObjectScroll>().CheckStartSwipe() == true)
            {
                mScrollObject.GetComponent<EquipObjectScroll>().SetSwipeStartPos(mCanvasCamera.ScreenToWorldPoint(Input.mousePosition));

                mRNo = UPDATE_RNO_SWIPE_CHECK_;
            }
        }

        public void UpdateSwipeCheck()
        {
            // CheckSwipe runs on every frame while this state lasts, but its code is only acted on
            // in the frame when CheckStartSwipe turns false, so the code read at release decides
            // the move.
            int swipe_code = mScrollObject.GetComponent<EquipObjectScroll>().CheckSwipe(mCanvasCamera.ScreenToWorldPoint(Input.mousePosition));


            if (mScrollObject.GetComponent<EquipObjectScroll>().CheckStartSwipe() == false)
            {
                // Code 4 steps back a page and scrolls right, and code 3 steps forward and scrolls
                // left. The scroll only starts when UpdatePageNo accepted the change, so a swipe
                // past either end shows nothing.
                if (swipe_code == 4)
                {
                    if (UpdatePageNo(-1) == true)
                    {
                        StartCoroutine(mScrollObject.GetComponent<EquipObjectScroll>().MoveRight());
                    }
                }

                if (swipe_code == 3)
                {
                    if (UpdatePageNo(1) == true)
                    {
                        StartCoroutine(mScrollObject.GetComponent<EquipObjectScroll>().MoveLeft());
                    }
                }

                mRNo = UPDATE_RNO_STAY_;
            }
        }

        /// <summary>
        /// Moves the page first and then clamps it, returning false without touching the display
        /// when the result is out of range. Example: with mPageMax 3 and mPageId 2, a +1 gives 3,
        /// which is clamped back to 2 and returns false.
        /// </summary>
        private bool UpdatePageNo(int page_plus)
        {
            mPageId += page_plus;

            if (mPageId >= mPageMax)
            {
                mPageId = mPageMax - 1;
                return false;
            }
            else if (mPageId < 0)
            {
                mPageId = 0;
                return false;
            }

            // The dummies must receive the outgoing page before SetPageSwordInfo overwrites the
            // slots with the new one.
            CopyScrollDispInfo();

            SetPageSwordInfo();

            mScrollObject.GetComponent<EquipObjectScroll>().SetDispPageNo(mPageId, mPageMax, PAGE_NUM_CENTER_, mPageNo, mPageNoBack, mEquipInfo);
            return true;
        }

       
        private void CopyScrollDispInfo()
        {
            for (int i = 0; i < mSelectEquip.Count; ++i)
            {
                // A slot whose status object's first child is inactive was emptied by
                // SetPageSwordInfo, so its dummy is hidden rather than copied.
                if (GetStatus(mSelectEquip[i]).transform.GetChild(0).gameObject.activeInHierarchy == false)
                {
                    for (int j = 0; j < mSelectSwordDummy[i].transform.childCount; ++j)
                    {
                        mSelectSwordDummy[i].transform.GetChild(j).gameObject.SetActive(false);
                    }
                }
                else
                {
                    for (int j = 0; j < mSelectSwordDummy[i].transform.childCount; ++j)
                    {
                        mSelectSwordDummy[i].transform.GetChild(j).gameObject.SetActive(true);
                    }


                    mEquipInfo.CopyDispInfo(GetStatus(mSelectSwordDummy[i]), GetStatus(mSelectEquip[i]));                   
                }

                
            }           
        }

        public void InitData(JsonData json)
        {            
            mSortType = SORT_GET_;

            mDispSwordType = 0;

            // UpdateData merges first, so the loops below see the new entries along with any left
            // from earlier calls.
            UpdateData(json);

            List<string> equip_serial_id_list = new List<string>();

            foreach (var data in mJsonEquipment.Keys)
            {

                // This repeats the Type 100 filter already applied when entries were stored;
                // int.Parse throws on a non-numeric equip_id.
                if (EquipMasterTable.getData(int.Parse( mJsonEquipment[data]["equip_id"].ToString()) ).Type != 100)
                {
                    equip_serial_id_list.Add(data);
                }
            }

            List<string> sword_id_list = new List<string>();
            foreach (var data in mJsonSword.Keys)
            {
                sword_id_list.Add(data);
            }

            SetIdList(equip_serial_id_list, sword_id_list);
            SetPageSwordInfo();

            mStatusId = STATUS_NO_01_;

            mRNo = UPDATE_RNO_STAY_;
        }

        /// <summary>
        /// Merges rather than replaces: an entry with an existing key overwrites the old one, and
        /// keys absent from json are kept. Missing sections are skipped.
        /// </summary>
        public void UpdateData(JsonData json)
        {

            if (json.Contains("sword") == true)
            {
                for (int i = 0; i < json["sword"].Count; ++i)
                {
                    mJsonSword[ json["sword"][i]["serial_id"].ToString() ] = json["sword"][i];
                }
            }

            if (json.Contains("equip") == true)
            {
                for (int i = 0; i < json["equip"].Count; ++i)
                {
                    // Entries whose master Type is 100 never enter mJsonEquipment, so they can
                    // neither be listed nor looked up by SetIdList.
                    if (EquipMasterTable.getData(int.Parse(json["equip"][i]["equip_id"].ToString())).Type != 100)
                    {
                        mJsonEquipment[json["equip"][i]["serial_id"].ToString()] = json["equip"][i];
                    }
                }
            }

            if (json.Contains("party") == true)
            {
                for (int i = 0; i < json["party"].Count; ++i)
                {
                    mJsonParty[json["party"][i]["party_no"].ToString()] = json["party"][i];
                }
            }

            if (json.Contains("equip") == true)
            {
                // Stores the whole array, Type 100 entries included, replacing any earlier one.
                mJsonEquip["equip"] = json["equip"];
            }
        }       

        /// <summary>
        /// Each id in id_list must be a key of mJsonEquipment, and each id in sword_id_list a key
        /// of mJsonSword, because the Dictionary indexer throws KeyNotFoundException for a missing
        /// key. The null check only catches a stored null value.
        /// </summary>
        public void SetIdList(List<string> id_list, List<string> sword_id_list)
        {
            mEquipDispList.Clear();
            SelectedEquipIDs.Clear();

            for (int i = 0; i < id_list.Count; ++i)
            {
                if (mJsonEquipment[id_list[i]] != null)
                {
                    mEquipDispList.Add(new SORT_OBJ(mJsonEquipment[id_list[i]]["equip_id"].ToString(), mJsonEquipment[id_list[i]]["serial_id"].ToString()));
                }
            }


            for (int i = 0; i < sword_id_list.Count; ++i)
            {
                // Every filled slot of the three fitted slots is recorded per character, so a
                // serial fitted in any slot is not shown as selectable.
                if (mJsonSword[sword_id_list[i]]["equip_serial_id1"] != null)
                {
                    SelectedEquipIDs.Add(mJsonSword[sword_id_list[i]]["equip_serial_id1"].ToString());
                }
                if (mJsonSword[sword_id_list[i]]["equip_serial_id2"] != null)
                {
                    SelectedEquipIDs.Add(mJsonSword[sword_id_list[i]]["equip_serial_id2"].ToString());
                }
                if (mJsonSword[sword_id_list[i]]["equip_serial_id3"] != null)
                {
                    SelectedEquipIDs.Add(mJsonSword[sword_id_list[i]]["equip_serial_id3"].ToString());
                }
            }
        
        // SetDispIdList must run first, because SetPageSwordInfo reads the rebuilt mEquipIdList
        // and the reset page number.
        SetDispIdList();
        SetPageSwordInfo();
        }

        private void SetDispIdList()
        {
            VOID_FUNC[] sort_list = {
                                        SortLv,                                        
                                    };

            mEquipIdList.Clear();


            // The table holds only SortLv, so index 0 is always used.
            sort_list[0]();


            for (int i = 0; i < mEquipDispList.Count; ++i)
            {
                if (SelectedEquipIDs.Contains(mEquipDispList[i].EquipmentSerialID) == true)
                {
                    continue;
                }

                mEquipIdList.Add(mEquipDispList[i].EquipmentSerialID);
            }

            mPageId = 0;
            // Ceiling division with integer truncation toward zero. 23 serials give (22 / 10) + 1
            // = 3 pages and 10 serials give 1 page. An empty list gives (-1 / 10) + 1 = 1, so
            // there is always at least one page.
            mPageMax = ((mEquipIdList.Count - 1) / PAGE_MEMBER_MAX_) + 1;
            mScrollObject.GetComponent<EquipObjectScroll>().SetDispPageNo(mPageId, mPageMax, PAGE_NUM_CENTER_, mPageNo, mPageNoBack, mEquipInfo);

        }

        /// <summary>
        /// Fills the ten slots for the current page. A slot that maps to a serial gets all its
        /// children shown; a slot past the end of the list gets them hidden. Example: on page 2,
        /// slot 3 reads list index 23.
        /// </summary>
        public void SetPageSwordInfo()
        {
            for (int i = 0; i < PAGE_MEMBER_MAX_; ++i)
            {
                GameObject sword_obj = mSelectEquip[i];

                if ((i + mPageId*PAGE_MEMBER_MAX_) >= mEquipIdList.Count)
                {
                    for (int j = 0; j < sword_obj.transform.childCount; ++j)
                    {
                        sword_obj.transform.GetChild(j).gameObject.SetActive(false);
                    }

                    continue;
                }

                for (int j = 0; j < sword_obj.transform.childCount; ++j)
                {
                    sword_obj.transform.GetChild(j).gameObject.SetActive(true);
                }
                // Slot details are only set once an equip array has been stored; otherwise the
                // slot's children are shown without new info.
                if (mJsonEquip.ContainsKey("equip") == true)
                {
                    int equipID = int.Parse(mJsonEquipment[mEquipIdList[i + mPageId * PAGE_MEMBER_MAX_]]["equip_id"].ToString());
                    mEquipInfo.SetEquipInfo(sword_obj, equipID);
                }
            }


        }

        /// <summary>
        /// Tests the groups from the highest first id downward, so the first group whose start is
        /// not above the id wins. Example: 17 falls to LightRider, which starts at 16, and returns
        /// 1. An id above 30 reaches GunSoldier, and an id below 1 reaches StoneSoldier, without
        /// being in them, so Array.IndexOf then returns -1.
        /// </summary>
        private int RankCheck(int EquipId)
        {
            if (GunSoldier[0] <= EquipId)
            {
                return Array.IndexOf(GunSoldier, EquipId);
            }
            else if (BowSoldier[0] <= EquipId)
            {
                return Array.IndexOf(BowSoldier, EquipId);
            }
            else if (EliteSoldier[0] <= EquipId)
            {
                return Array.IndexOf(EliteSoldier, EquipId);
            }
            else if (HeavyRider[0] <= EquipId)
            {
                return Array.IndexOf(HeavyRider, EquipId);
            }
            else if (LightRider[0] <= EquipId)
            {
                return Array.IndexOf(LightRider, EquipId);
            }
            else if (ShieldSoldier[0] <= EquipId)
            {
                return Array.IndexOf(ShieldSoldier, EquipId);
            }
            else if (HeavySoldier[0] <= EquipId)
            {
                return Array.IndexOf(HeavySoldier, EquipId);
            }
            else if (LightSoldier[0] <= EquipId)
            {
                return Array.IndexOf(LightSoldier, EquipId);
            }
            else if (LanceSoldier[0] <= EquipId)
            {
                return Array.IndexOf(LanceSoldier, EquipId);
            }
            else
            {
                return Array.IndexOf(StoneSoldier, EquipId);
            }
        }
        public void SortLv()
        {
            mEquipDispList.Sort(CompareLv);
        }

        /// <summary>
        /// Orders by RankCheck result descending, then by master id ascending. Example: 18 (rank 2)
        /// comes before 16 (rank 0), and of 4 and 1, both rank 0, 1 comes first. List.Sort is
        /// unstable, so pairs with equal master ids keep no fixed order.
        /// </summary>
        private int CompareLv(SORT_OBJ a, SORT_OBJ b)
        {
            if (RankCheck(int.Parse(b.EquipmentID)) > RankCheck(int.Parse(a.EquipmentID)))
            {
                return 1;
            }
            else if (RankCheck(int.Parse(b.EquipmentID)) < RankCheck(int.Parse(a.EquipmentID)))
            {
                return -1;
            }
            else
            {
                if (int.Parse(a.EquipmentID) > int.Parse(b.EquipmentID))
                {
                    return 1;
                }
                else if (int.Parse(a.EquipmentID) < int.Parse(b.EquipmentID))
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
       

        /// <summary>
        /// Unity's GetComponent returns null when the object has no EquipStatus, and the callers
        /// use the result without checking it.
        /// </summary>
        private EquipStatus GetStatus(GameObject obj)
        {
            return obj.GetComponent<EquipStatus>();
        }
        /// <summary>
        /// Maps a slot number on the current page to its serial, or returns an empty string for a
        /// slot past the end. Example: on page 1 with 12 serials, slot 4 gives index 14 and returns
        /// empty.
        /// </summary>
        public string GetSelectEquipSerialId(int select_equip_no)
        {
            if (select_equip_no + mPageId * PAGE_MEMBER_MAX_ >= mEquipIdList.Count)
            {
                return string.Empty;
            }

            return mEquipIdList[select_equip_no + mPageId * PAGE_MEMBER_MAX_];
        }

   }
}
