/*
 * Drives the album's paged card list. Sword IDs enter mJsonSword through InitData or UpdateData.
 * SetIdList pairs each ID with its master-table type, and SetDispIdList filters them by the chosen
 * type into mSwordIdList and returns the scroll to page 0. SetPageSwordInfo then fills the three
 * scroll nodes (previous, current and next page) with ten cards each. Type filters come from the
 * sort popup through ExecuteSort followed by SortFixBtn, and SetDispPageNo draws the page-number
 * buttons. InitData must run first, because it caches the card components that every later refresh
 * writes to.
 */
using TORVATRA.Game.Touken.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using TORVATRA.Game.Touken.Album;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Master;
using static TORVATRA.Game.Touken.API.Album;

namespace TORVATRA.Game.Touken.Common
{
public class AlbumScrollList : TORVATRAMonoBehaviour
{
	/// <summary>
	/// Indexes of the three scroll nodes, matching the previous, current and next page slots in
	/// SetPageSwordInfo.
	/// </summary>
	public const int NODE_LEFT_ = 0;
	public const int NODE_MAIN_ = 1;
	public const int NODE_RIGHT_ = 2;

	/// <summary>
	/// Cards per page; every page/slot index in this class is computed as slot + page * 10.
	/// </summary>
	public const int PAGE_MEMBER_MAX_ = 10;

	public const int SORT_LV_ = 0;
	public const int SORT_GET_ = 1;
	public const int SORT_DAMAGE_ = 2;
	public const int SWORD_TYPE_ALL_ = -1;

	public const int PAGE_NUM_MAX_ = 5;
	/// <summary>
	/// Threshold passed to SetDispPageNo that decides when the page-number row starts following the
	/// selected page.
	/// </summary>
	public const int PAGE_NUM_CENTER_ = 3;

	public const int SWORD_SELECT_NOT_ = -1;

	public const int STATUS_NO_01_ = 0;
	public const int STATUS_NO_02_ = 1;
	public const int STATUS_NO_MAX_ = 2;

	public SwordInfoSprite      mSwordInfo;
	public AlbumInfoSprite		mAlbumInfo;										//エフェクト制御

	public GameObject[]			mListParent;									//ソート作製親

	public ListScroll			mScrollObject;									//スクロール制御

	/// <summary>
	/// Keyed by the decimal string of a sword ID; UpdateData stores the ID itself as the value.
	/// </summary>
	public Dictionary<string,JsonData> mJsonSword = new Dictionary<string, JsonData>();		//刀剣情報Json

	/// <summary>
	/// IDs that pass the current type filter, in display order; page p holds entries p*10 to
	/// p*10+9.
	/// </summary>
	private List<string>		mSwordIdList = new List<string>();				//刀剣リスト

	private List<SORT_OBJ>			mSwordDispList=new List<SORT_OBJ>();			//刀剣ソート用情報

	/// <summary>
	/// One row per scroll node, ten cards per row; the row a node uses is chosen by parsing that
	/// node's tag.
	/// </summary>
	private AlbumStatus[,]		mSwordListObj = new AlbumStatus[3,PAGE_MEMBER_MAX_] ;				//刀剣リスト表示用オブジェクト

	public Text[]				mPageNo;
	public Image[]				mPageNoBack;

	/// <summary>
	/// Page last rendered by AddFuncUpdatePageNo, used to skip refreshes when the scroll has not
	/// moved.
	/// </summary>
	private int					mSelectPage;									//表示ページ
	//------+------+------+------+------+------+------+------+------+------
	private int 				mDispSwordType;
	private int					mSortType;
	//------+------+------+------+------+------+------+------+------+------
	
	public delegate void SET_SWORD_DISP_FUNC(GameObject obj,JsonData json);

	private delegate void VOID_FUNC();

	public SET_SWORD_DISP_FUNC mSetSwordInfo;
    public GameObject OrderContent;
    public SORT_TYPE sortType;
    public GameObject SortPopContent;
    
	void Start()
	{

	}

	public void ResetDisableCard()
	{
        // Loop bounds come from the scene hierarchy, so each parent must have at most ten children
        // and there must be at most three parents.
        for (int i = 0; i < mListParent.Length; i ++)
		{
		    for (int j=0; j<mListParent[i].transform.childCount;j++)
		    {
        		mSwordListObj[i,j].GetComponent<AlbumStatus>().SelectButton.gameObject.SetActive(false);  
                mSwordListObj[i,j].GetComponent<AlbumStatus>().Empty.gameObject.SetActive(true);
		    }
		}
	}

	/// <summary>
	/// Order matters: the card cache is filled before anything renders, and the filter and sort are
	/// reset before the list is built.
	/// </summary>
	public void InitData(List<int> SwordIds)
	{
		for (int i = 0; i < mListParent.Length; i ++)
		{
			for (int j=0; j<mListParent[i].transform.childCount;j++)
			{
				mSwordListObj[i,j] = mListParent[i].transform.GetChild(j).GetComponent<AlbumStatus>();
			}
		}
		mScrollObject.InitScroll();
		mSelectPage = mScrollObject.NodeCount;

		mSortType    = SORT_GET_;
		mDispSwordType = 0;

		UpdateData(SwordIds);

		//初期化
		List<string> l_list = new List<string>();
		// Uses every key in mJsonSword, including IDs added by earlier calls, not just the ones
		// passed in.
		foreach(var key in mJsonSword.Keys)
			l_list.Add(key);

		SetIdList(l_list);
        
        SetPageSwordInfo();

		mStatusId = STATUS_NO_01_;
	}



	public void UpdateData(List<int> SwordIds)
	{
		// A repeated ID overwrites its own entry, so duplicates collapse into one.
		for(int n=0;n<SwordIds.Count;n++)
		{
			mJsonSword[SwordIds[n].ToString()] = SwordIds[n];
		}
	}

	private int mStatusId;


	/// <summary>
	/// Every ID must be a key of mJsonSword, or the dictionary lookup throws. Each value is parsed
	/// back to an int to look up its type in SwordMasterTable.
	/// </summary>
	public void SetIdList(List<string> id_list)
	{
		mSwordDispList.Clear();
		for(int count=0; count<id_list.Count; count++)
		{
			mSwordDispList.Add(new SORT_OBJ(int.Parse(mJsonSword[id_list[count]].ToString()),SwordMasterTable.getData(int.Parse(mJsonSword[id_list[count]].ToString())).Type));
		}

		SetDispIdList();
		SetPageSwordInfo();
	}


	/// <summary>
	/// Pairs a sword ID with its master-table type so SetDispIdList can filter without further
	/// table lookups.
	/// </summary>
	struct SORT_OBJ
	{
		public int sword_id;		//刀剣Id
		public int sword_type;		//属性



		public SORT_OBJ(int sword_id,int sword_type)
		{
			this.sword_id = sword_id;
			this.sword_type = sword_type;
		}
	}



   	public enum SORT_TYPE
	{
		ALL = 0,
		DAGGER,
		SHORT,
		HITTING,
		LONG,
		LARGE,
		SPEAR,
		HALBERD,
	}


    #region Sort Setting
    /// <summary>
    /// Only records the selection; nothing is filtered until SortFixBtn runs. If several toggles
    /// are on, the last one in child order wins, and a toggle whose name is not listed leaves
    /// sortType unchanged.
    /// </summary>
    public void ExecuteSort()
    {
        for(int i=0;i<OrderContent.transform.childCount;i++)
        {
            if(OrderContent.transform.GetChild(i).GetComponent<Toggle>().isOn)
            {
                switch(OrderContent.transform.GetChild(i).name)
                {
                    case "AllBtn":
                        sortType = SORT_TYPE.ALL;
                        break;
                    case "SmallSwordBtn":
                        sortType = SORT_TYPE.DAGGER;
                        break;
                    case "ShortSwordBtn":
                        sortType = SORT_TYPE.SHORT;
                        break;
                    case "HittingSwordBtn":
                        sortType = SORT_TYPE.HITTING;
                        break;
                    case "LongSwordBtn":
                        sortType = SORT_TYPE.LONG;
                        break;
                    case "LargeSwordBtn":
                        sortType = SORT_TYPE.LARGE;
                        break;
                    case "SpearSwordBtn":
                        sortType = SORT_TYPE.SPEAR;
                        break;
                    case "HalberdSwordBtn":
                        sortType = SORT_TYPE.HALBERD;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Each case passes the enum's numeric value (ALL=0 to HALBERD=7) as the type filter, closes
    /// the popup and resets the back-key callback.
    /// </summary>
    public void SortFixBtn()
    {
        switch(sortType)
        {
            case SORT_TYPE.ALL:
                SetSwordTypeAllBtn();
                break;
            case SORT_TYPE.DAGGER:
                SetSwordTypeDaggerBtn();
                break;
            case SORT_TYPE.SHORT:
                SetSwordTypeShortSwordBtn();
                break;
            case SORT_TYPE.HITTING:
                SetSwordTypeSwordBtn();
                break;
            case SORT_TYPE.LONG:
                SetSwordTypeLongSwordBtn();
                break;
            case SORT_TYPE.LARGE:
                SetSwordTypeLargeSwordBtn();
                break;
            case SORT_TYPE.SPEAR:
                SetSwordTypeSpearBtn();
                break;
            case SORT_TYPE.HALBERD:
                SetSwordTypeHalberdBtn();
                break;
        }
        SortPopContent.SetActive(false);
        SingletonMonoBehaviour<SceneManager>.Instance.BackKeyControl.ResetSetBackKeyCallBack();
    }


	/// <summary>
	/// 0 means all types; any other value keeps only swords whose master Type equals it. Cards are
	/// blanked first, and the list restarts at page 0.
	/// </summary>
	public void SetSwordType(int sword_type)
	{
			mDispSwordType = sword_type;
			ResetDisableCard();
			SetDispIdList();
			SetPageSwordInfo();
	}
	
	public void SetSwordTypeAllBtn()
	{
		SetSwordType(0);
	}
	public void SetSwordTypeDaggerBtn()
	{
		SetSwordType(1);
	}	
	public void SetSwordTypeShortSwordBtn()
	{
		SetSwordType(2);
	}
	public void SetSwordTypeSwordBtn()
	{
		SetSwordType(3);
	}
	public void SetSwordTypeLongSwordBtn()
	{
		SetSwordType(4);
	}
	public void SetSwordTypeLargeSwordBtn()
	{
		SetSwordType(5);
	}
	public void SetSwordTypeSpearBtn()
	{
		SetSwordType(6);
	}
	public void SetSwordTypeHalberdBtn()
	{
		SetSwordType(7);
	}

	/// <summary>
	/// Rebuilding the list also returns the scroll to page 0.
	/// </summary>
	public void SetSortType(int sort_type)
	{
			mSortType = sort_type;
			SetDispIdList();
			SetPageSwordInfo();
	}
    #endregion
	
	public void SetSortTypeGetBtn()
	{
		SetSortType(SORT_GET_);
	}
	public void SetSortTypeLvBtn()
	{
		SetSortType(SORT_LV_);
	}
	public void SetSortTypeDamageBtn()
	{
		SetSortType(SORT_DAMAGE_);
	}


	/// <summary>
	/// Converts a slot on the current page into a list index: slot 3 on page 1 reads entry 13. It
	/// returns an empty string past the end of the list.
	/// </summary>
	public string GetSelectSwordSerialId(int select_sword_no)
	{
		if(select_sword_no + mScrollObject.NodeCount * PAGE_MEMBER_MAX_ >= mSwordIdList.Count)
			return string.Empty;
		return mSwordIdList[select_sword_no+mScrollObject.NodeCount * PAGE_MEMBER_MAX_];
	}

	/**
	 * ページ取得
	 * 
	 * @return int page_no	ページ番号
	 * */
	public int GetPageNo()
	{
		return mScrollObject.NodeCount;
	}


	/**
	 * 表示するIDリスト作成
	 * 
	 * */	
	private void SetDispIdList()
	{
		// Filter rule: keep an entry when the filter is 0 or its type equals the filter.
		mSwordIdList.Clear();
		for(int count=0; count<mSwordDispList.Count; count++)
		{
			SORT_OBJ c_obj = mSwordDispList[count];
			if(c_obj.sword_type != mDispSwordType && mDispSwordType != 0)
				continue;
			mSwordIdList.Add(mSwordDispList[count].sword_id.ToString());
		}
		
		mScrollObject.NodeCount = 0;
		// Index of the last page. For example, 25 IDs give (24)/10 = 2, so there are three pages.
		// An empty list gives -1/10, which is 0 because integer division truncates toward zero.
		mScrollObject.NodeMaxCount = (mSwordIdList.Count - 1) / PAGE_MEMBER_MAX_;
		mSelectPage = mScrollObject.NodeCount;
		SetDispPageNo(mScrollObject.NodeCount,mScrollObject.NodeMaxCount+1,PAGE_NUM_CENTER_,mPageNo,mPageNoBack,mAlbumInfo);
	}

	/// <summary>
	/// Same filtering as SetDispIdList, but the page-number row highlights pageNo. A pageNo past
	/// the last page falls back to 0, the NodeCount just set. The scroll position itself stays at
	/// 0.
	/// </summary>
	public void SetDispIdListWithPageNo(int pageNo)
	{
		mSwordIdList.Clear();
		for(int count=0; count<mSwordDispList.Count; count++)
		{
			SORT_OBJ c_obj = mSwordDispList[count];
			if(c_obj.sword_type != mDispSwordType && mDispSwordType != 0)
				continue;
			mSwordIdList.Add(mSwordDispList[count].sword_id.ToString());
		}
		
		mScrollObject.NodeCount = 0;
		mScrollObject.NodeMaxCount = (mSwordIdList.Count - 1) / PAGE_MEMBER_MAX_;
        
        if(pageNo > mScrollObject.NodeMaxCount)
            pageNo = mScrollObject.NodeCount;
        
		SetDispPageNo(pageNo,mScrollObject.NodeMaxCount+1,PAGE_NUM_CENTER_,mPageNo,mPageNoBack,mAlbumInfo);
	}

	private void AddFuncUpdatePageNo()
	{
		// Leaves early when the page is unchanged, so the pager sound plays and cards refresh only
		// on a real page change.
		if(mSelectPage == mScrollObject.NodeCount)
			return;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(SingletonMonoBehaviour<AlbumManager>.Instance.PagerClick);
		mSelectPage = mScrollObject.NodeCount;
		
		SetPageSwordInfo();

		SetDispPageNo(mScrollObject.NodeCount,mScrollObject.NodeMaxCount+1,PAGE_NUM_CENTER_,mPageNo,mPageNoBack,mAlbumInfo);
	}


	/**
	 * ページセット
	 * 
	 * @param int page_no	ページ番号
	 * */
	public void SetPageNo(int page_no)
	{
		mScrollObject.NodeCount =page_no;
		// Values above the last page are clamped to it before the cards are refreshed.
		if(mScrollObject.NodeCount >= mScrollObject.NodeMaxCount) mScrollObject.NodeCount = mScrollObject.NodeMaxCount;

		SetPageSwordInfo();
	}

	/**
	 * 表示する刀剣情報設定
	 * 
	 * */
	public void SetPageSwordInfo()
	{
		// Pages shown by the previous, current and next nodes. For example, on page 2 of a list
		// with pages 0 to 2, the right node gets 3, which is out of range, so it is hidden.
		int [] no = {mScrollObject.NodeCount-1,mScrollObject.NodeCount,mScrollObject.NodeCount+1};
		for(int i=0 ; i<mSwordListObj.GetLength(0) ; i ++)
		{
			int count = 0;
			// An out-of-range neighbour page has its node's children hidden instead of filled. The
			// SetActive arguments evaluate to false here.
			if(no[i]<0 || no[i] > mScrollObject.NodeMaxCount)
			{
				if(i == NODE_LEFT_)
				for(int j=0;j<mScrollObject.NodeList[0].transform.childCount;j++)
					mScrollObject.NodeList[0].transform.GetChild(j).gameObject.SetActive((no[i] >= 0));
				if(i == NODE_RIGHT_)
				for(int j=0;j<mScrollObject.NodeList[2].transform.childCount;j++)
					mScrollObject.NodeList[2].transform.GetChild(j).gameObject.SetActive((no[i] <= mScrollObject.NodeMaxCount));
				continue;
			}
			
			for(int j=0;j<mScrollObject.NodeList[i].transform.childCount;j++)
				mScrollObject.NodeList[i].transform.GetChild(j).gameObject.SetActive(true);

			// The node's tag selects which row of mSwordListObj its cards live in.
			count = int.Parse(mScrollObject.NodeList[i].transform.tag);
			for(int count1=0; count1 < PAGE_MEMBER_MAX_; count1++)
			{
				GameObject obj = mSwordListObj[count,count1].gameObject;
				// A slot past the list end is shown as an empty card with no open button and no ID
				// text. With 23 IDs, slot 3 of page 2 (index 23) is empty.
				if(count1 + no[i] * PAGE_MEMBER_MAX_ >= mSwordIdList.Count)
				{
					for(int j=0;j<obj.transform.childCount;j++)
					{
		                obj.GetComponent<AlbumStatus>().Empty.SetActive(true);
		                obj.GetComponent<AlbumStatus>().OpenButton.SetActive(false);
                        obj.GetComponent<AlbumStatus>().SwordID.text = string.Empty;
					}
					
				}
				
				for(int j=0;j<obj.transform.childCount;j++)
					obj.transform.GetChild(j).gameObject.SetActive(true);
				
				if(count1 + no[i] * PAGE_MEMBER_MAX_< mSwordIdList.Count)
				{
					mAlbumInfo.SetSwordInfo(obj,mJsonSword[mSwordIdList[count1+no[i] * PAGE_MEMBER_MAX_]]);
                    
                    obj.GetComponent<AlbumStatus>().SwordID.text = mSwordIdList[count1 + no[i] * PAGE_MEMBER_MAX_] +  "番";
                    obj.GetComponent<AlbumStatus>().OpenButton.GetComponent<CardScript>().ID = int.Parse(mSwordIdList[count1+no[i] * PAGE_MEMBER_MAX_]);

                    // Each listed card starts as empty and unselectable. It switches to filled
                    // only if its ID appears in AlbumManager's album sword list.
                    obj.GetComponent<AlbumStatus>().Empty.SetActive(true);
                    obj.GetComponent<AlbumStatus>().SelectButton.gameObject.SetActive(false);    
				    foreach(SwordClass sword in base.GetComponent<AlbumManager>().AlbumData.Album.sword)				    
                    if(sword.sword_id.ToString() == mSwordIdList[count1+no[i] * PAGE_MEMBER_MAX_])
                    {
                        obj.GetComponent<AlbumStatus>().Empty.SetActive(false);
                        obj.GetComponent<AlbumStatus>().SelectButton.gameObject.SetActive(true);    
                        Formation.FormationAssetSword asset = (Formation.FormationAssetSword)base.gameObject.GetComponent<AlbumManager>().AlbumCardDic[sword.sword_id].GetComponent<Formation.FormationAssetSword>();
                        obj.GetComponent<AlbumStatus>().SwordImage.sprite = asset.mCardChara;
                        obj.GetComponent<AlbumStatus>().SwordNameImage.sprite = asset.mCardName;
                        int rarity = SwordMasterTable.getData(sword.sword_id).Rarity;
                        int type = SwordMasterTable.getData(sword.sword_id).Type;
                        
                        // Rarity and type are treated as 1-based indexes into the CardInfoSprite
                        // arrays.
                        obj.GetComponent<AlbumStatus>().SwordBG.sprite =  base.gameObject.GetComponent<AlbumManager>().CardInfoSprite.mSwordBg[rarity-1];
                        obj.GetComponent<AlbumStatus>().SwordFrame.sprite = base.gameObject.GetComponent<AlbumManager>().CardInfoSprite.mSwordFrame[rarity-1];
                        obj.GetComponent<AlbumStatus>().TypeTextImage.sprite =  base.gameObject.GetComponent<AlbumManager>().CardInfoSprite.mSwordTypeName[type-1];

                        obj.GetComponent<AlbumStatus>().UltimateSymbol.SetActive(SwordMasterTable.IsKiwame(sword.sword_id));
                        obj.GetComponent<AlbumStatus>().KiraKira.SetActive(SwordMasterTable.IsKiwame(sword.sword_id));
                        obj.GetComponent<AlbumStatus>().SwordImage.sprite = base.gameObject.GetComponent<AlbumManager>().AlbumCardDic[sword.sword_id].GetComponent<Formation.FormationAssetSword>().mCardChara;
					}
				}
			}
		}
	}



	/**
	 * ページ番号表示
	 * 
	 * @param int page_select	現在の選択ページ
	 * @param int page_max		ページ数
	 * @param int page_center	こちらの数値を境に配置する数値が変わる
	 * @param Text[] page_no	文字描画
	 * 
	 * */
	static	public void SetDispPageNo(int page_select,int page_max,int page_center,Text[] page_no,Image[] page_no_back,AlbumInfoSprite info)
	{
		// Three candidate label rows: the first five pages, a window starting one before the
		// selected page, and the last five pages. Labels are 1-based, while page_select is
		// 0-based.
		int [,] disp_no = {{1,2,3,4,5},{page_select-1,page_select,page_select+1,page_select+2,page_select+3},{page_max-4,page_max-3,page_max-2,page_max-1,page_max}};
		int flag = 0;
		// The row only scrolls when there are more pages than label slots. With 5 slots, 8 pages
		// and page_select 3, flag is 1 and the labels are 2 to 6. With page_select 6, 6+3 >= 8
		// gives flag 2 and labels 4 to 8.
		if(page_max > page_no.Length)
		{
			if(page_select+1 >= page_center)flag = 1;
			if(page_select+page_center >= page_max)flag = 2;
		}
		for(int count=0; count<page_no.Length; count++)
		{
			// Slots beyond the page count are hidden; with 3 pages only the first three labels
			// show.
			if(count >= page_max)
			{
				page_no_back[count].enabled = false;
				page_no[count].enabled = false;
				continue;
			}
			page_no_back[count].enabled = true;
			page_no[count].enabled = true;
			page_no[count].text = disp_no[flag,count].ToString();
			page_no[count].color = new Color(1,1,1);
			page_no_back[count].sprite = info.mSwordListPageNo[0];
			// Highlights the label whose 0-based page equals page_select; in the flag 1 case it
			// sits in the middle slot.
			if(disp_no[flag,count]-1 == page_select)
			{
				page_no[count].color = new Color(0,0,0);				
				page_no_back[count].sprite = info.mSwordListPageNo[1];
			}
		}
	}

	
	/// <summary>
	/// Returns card no from the row used by the current (middle) scroll node.
	/// </summary>
	public AlbumStatus GetSwordObj(int no)
	{
		return mSwordListObj[int.Parse(mScrollObject.NodeList[NODE_MAIN_].transform.tag),no];
	}

}
}
