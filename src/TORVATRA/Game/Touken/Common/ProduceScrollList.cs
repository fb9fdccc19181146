/*
 * Builds the paged equipment list. It merges equipment and sword JSON by serial_id and drops
 * serials already equipped on swords. It sorts the rest by rank and fills ten cards per page
 * across three scroll nodes (left, main, right). InitData wires the card grid and loads data.
 * SetIdList builds the source list. SetDispIdList sorts, filters and resets to page 0.
 * SetPageSwordInfo draws the current page and its neighbours. Button handlers rerun these steps,
 * page handlers redraw, and SetDispPageNo refreshes the page-number buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Produce;
using TORVATRA.Game.Touken.Master;
using LitJson;
using System.Collections.Generic;
using System;


    namespace TORVATRA.Game.Touken.Common
    {
    	//============
        //【刀装リスト情報クラス】
        //============
    	public class ProduceScrollList : TORVATRAMonoBehaviour
        {

            public delegate void SET_SWORD_DISP_FUNC(GameObject obj,JsonData json);

            // 1ページ刀数（5*2配置の場合は10で設定する）
            public const int NODE_LEFT_		= 0;
        	public const int NODE_MAIN_		= 1;
        	public const int NODE_RIGHT_	= 2;

            /// <summary>
            /// Page p shows list indices p*10 to p*10+9, so page 2 starts at index 20.
            /// </summary>
            public const int PAGE_MEMBER_MAX_ = 10;
			public const int SORT_LV_		= 0;
			public const int SORT_GET_		= 1;
			public const int SORT_DAMAGE_	= 2;
			public const int SWORD_TYPE_ALL_ = -1;
			/// <summary>
			/// SetDispPageNo builds rows of five page numbers and uses the center value to decide
			/// when to shift the row.
			/// </summary>
			public const int PAGE_NUM_MAX_	= 5;
			public const int PAGE_NUM_CENTER_= 3;
			public const int SWORD_SELECT_NOT_ = -1;

			public const int STATUS_NO_01_ = 0;
			public const int STATUS_NO_02_ = 1;
			public const int STATUS_NO_MAX_ = 2;

            public SwordInfoSprite mSwordInfo;
			public EquipInfoSprite mEquipInfo;
			
			/// <summary>
			/// There is one parent per page node. Each child carries a Content with a left and a
			/// right slot, so InitData takes two cards per child.
			/// </summary>
			public GameObject[] mListParent;

            //---------
            // ScrollListScript.cs上で、PageNodeをそれぞれ0 1 2番目とした時のタグ番号
            //主発生している配列番号なので、指している配列は元の配列に依存する。
            // それぞれの場所に一番近いオブジェクトがnullだったら、非表示扱い

            public ListScroll mScrollObject;
			
            //---------

			public Text[] mPageNo;
			public Image[] mPageNoBack;

			/// <summary>
			/// Keyed by serial_id. UpdateData overwrites entries with the same serial and never
			/// removes one.
			/// </summary>
			private Dictionary<string, JsonData> mJsonSword = new Dictionary<string, JsonData>();
			private Dictionary<string, JsonData> mJsonEquipment = new Dictionary<string, JsonData>();
			private Dictionary<string, JsonData> mJsonParty = new Dictionary<string, JsonData>();
			private Dictionary<string, JsonData> mJsonEquip = new Dictionary<string, JsonData>();
			
			/// <summary>
			/// Rows are indexed by a node's tag and columns by card slot. With 3 rows and 10
			/// columns, there can be at most 3 list parents with at most 5 children each.
			/// </summary>
			public EquipStatus[,] mSwordListObj = new EquipStatus[3,10];	//JSONのサイズが分からないためここで定義
			
			public SET_SWORD_DISP_FUNC mSetSwordInfo;

			/// <summary>
			/// mEquipIdList is the sorted and filtered list of serials that pages index into.
			/// mEquipDispList holds the master id and serial pairs it is built from.
			/// </summary>
			private List<string> mEquipIdList	   = new List<string>();
			private List<SORT_OBJ> mEquipDispList	= new List<SORT_OBJ>();
			
			/// <summary>
			/// The page drawn last. Page handlers compare it with NodeCount to skip redrawing an
			/// unchanged page.
			/// </summary>
			private int mSelectPage;
			private int mDispSwordType;
			private int mSortType;
			private int mStatusId;

			//刀装一覧から選んだ時に前の刀装にする
			private List<String> SelectedEquipIDs = new List<String>();

            //刀装ランク一覧

			private int[] StoneSoldier = new int[]{1,2,3};
			/// <summary>
			/// Each rank group lists three consecutive master ids. RankCheck returns an id's
			/// position, 0 to 2, inside its group.
			/// </summary>
			private int[] LanceSoldier = new int[]{4,5,6};
			private int[] LightSoldier = new int[]{7,8,9};
			private int[] HeavySoldier = new int[]{10,11,12};
			private int[] ShieldSoldier = new int[]{13,14,15};
			private int[] LightRider = new int[]{16,17,18};
			private int[] HeavyRider = new int[]{19,20,21};
			private int[] EliteSoldier = new int[]{22,23,24};
			private int[] BowSoldier = new int[]{25,26,27};
			private int[] GunSoldier = new int[]{28,29,30};


            private void Start () 
            {
				
			}

			//編成情報を初期化
			//リストが呼び出された時に呼ばれる関数。
			public 	void InitData(JsonData json)
			{
				
				//Jsonをスクロールリストへ渡すとき、3次元ならばJsonデータを渡せるが、それ以上はだめ
				//ここでObjectを書き換えて渡す
				for(int first=0; first<mListParent.Length; first++)
				{
					// Restarts for each parent so that every row fills from column 0.
					int second_count= 0;

					for(int third=0; third< mListParent[first].transform.childCount; third++)
					{
						//左から2次元目に現在の編成の左右のスクリプトを配置する。
						mSwordListObj[first,second_count] = mListParent[first].transform.GetChild(third).GetComponent<Content>().LeftEqPos.GetComponent <EquipStatus>();
						second_count++;
						mSwordListObj[first,second_count] = mListParent[first].transform.GetChild(third).GetComponent<Content>().RightEqPos.GetComponent <EquipStatus>();
						second_count++;

					}
				}

				// InitScroll runs before NodeCount is read, so mSelectPage starts from the
				// scroll's initial page.
				mScrollObject.InitScroll();
					
				mSelectPage = mScrollObject.NodeCount;
				mSortType = SORT_GET_;
				mDispSwordType = 0;

				// Must come before the loops below, which read the dictionaries that UpdateData
				// fills.
				UpdateData(json);

				List<string> sword_equip_id_list = new List<string>();
				foreach (string jsonDataKey in mJsonEquipment.Keys)
				{
                    // Equipment whose master type is 100 is kept out of the display list.
                    if (EquipMasterTable.getData(int.Parse(mJsonEquipment[jsonDataKey]["equip_id"].ToString())).Type != 100)
                    {
					    sword_equip_id_list.Add(jsonDataKey);
                    }
				}

				List<string> sword_id_list = new List<string>();
				foreach (string jsonData in mJsonSword.Keys)
				{
					sword_id_list.Add(jsonData);
				}

				SetIdList(sword_equip_id_list,sword_id_list);
				
				mStatusId = STATUS_NO_01_;
			}
			//更新データの取り込み判定
			public void UpdateData(JsonData json)
			{
				// Either array may be missing, and only the ones present are merged.
				if (json.Contains("equip"))
				{
					for (int i = 0; i < json["equip"].Count; i++)
					{
						mJsonEquipment[json["equip"][i]["serial_id"].ToString()] = json["equip"][i];
					}
				}
				if (json.Contains("sword"))
				{
					for (int i = 0; i < json["sword"].Count; i++)
					{
						mJsonSword[json["sword"][i]["serial_id"].ToString()] = json["sword"][i];
					}
				}
			}

			//表示リストの更新
			public void SetIdList(List<string> id_list,List<string> sword_id_list)
			{
				mEquipDispList.Clear();
				for(int i = 0;i < id_list.Count;i++)
				{
					// The Dictionary indexer throws for a missing key, so id_list may hold only
					// keys of mJsonEquipment.
					if( null != mJsonEquipment[id_list[i]])
					{

						mEquipDispList.Add(new SORT_OBJ(
							mJsonEquipment[id_list[i]]["equip_id"].ToString(),
							mJsonEquipment[id_list[i]]["serial_id"].ToString()));
					}
				}

				//Jsonの刀装情報に存在している装備を表示しないようにする
				SelectedEquipIDs.Clear();

				for (int i=0; i<sword_id_list.Count; i++)
				{
					// Serials equipped on any sword are collected here and later removed from the
					// list. The list is cleared first, so each call starts from the current swords.
					if(null != mJsonSword[sword_id_list[i]]["equip_serial_id1"])
					{
						SelectedEquipIDs.Add(mJsonSword[sword_id_list[i]]["equip_serial_id1"].ToString());
					}
					if(null != mJsonSword[sword_id_list[i]]["equip_serial_id2"])
					{
						SelectedEquipIDs.Add(mJsonSword[sword_id_list[i]]["equip_serial_id2"].ToString());
					}
					if(null != mJsonSword[sword_id_list[i]]["equip_serial_id3"])
					{
						SelectedEquipIDs.Add(mJsonSword[sword_id_list[i]]["equip_serial_id3"].ToString());
					}
				}

				//2つのリストを元に作成した表示対象のIndexリストを引数に
				SetDispIdList();
				// SetDispIdList resets the view to page 0 and sets NodeMaxCount, which
				// SetPageSwordInfo then relies on.
				SetPageSwordInfo();
			}


			//****************************
			
			// 刀種変更イベント
			public void SetSwordType(int sword_type)
			{
				// The rebuild that follows sorts with SortLv and returns the view to the first
				// page.
				mDispSwordType = sword_type;
				SetDispIdList();
				SetPageSwordInfo();
			}
			public void SetSwordTypeAllBtn()
			{
				SetSwordType(0);
			}
			public void SetSwordTypeDaggerBtn()
			{
				SetSwordType((int)ToukenDefine.SWORD_TYPE.DAGGER_);
			}
			public void SetSwordTypeShortSwordBtn()
			{
				SetSwordType((int)ToukenDefine.SWORD_TYPE.SHORT_BLADED_SWORD_);
			}
			public void SetSwordTypeSwordBtn()
			{
				SetSwordType((int)ToukenDefine.SWORD_TYPE.SWORD_);
			}
			public void SetSwordTypeLongSwordBtn()
			{
				SetSwordType((int)ToukenDefine.SWORD_TYPE.LONG_BLADED_SWORD_);
			}
			public void SetSwordTypeLargeSwordBtn()
			{
				SetSwordType((int)ToukenDefine.SWORD_TYPE.LARGE_BLADED_SWORD_);
			}
			public void SetSwordTypeSpearBtn()
			{
				SetSwordType((int)ToukenDefine.SWORD_TYPE.SPEAR_);
			}
			public void SetSwordTypeHalberdBtn()
			{
				SetSwordType((int)ToukenDefine.SWORD_TYPE.HALBERD_);
			}

			// 並び替え種別変更
			public void SetSortType(int sort_type)
			{
				mSortType = sort_type;
				SetDispIdList();
				SetPageSwordInfo();
			}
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
			
			//****************************
			
			private struct SORT_OBJ
			{
				public string		EquipmentID;
				public string		EquipmentSerialID;
				
				public SORT_OBJ(string EquipmentID,string EquipmentSerialID)
				{
					this.EquipmentID		= EquipmentID;
					this.EquipmentSerialID	= EquipmentSerialID;
				}
			}
			
			private delegate void VOID_FUNC();

            //「はがね」を左へ移動するボタン判定のメソッド //
			public string GetSelectSwordSerialId(int select_sword_no)
			{
                // Maps a slot on the current page to a list index. For example, page 2 slot 3
                // gives 23. If the list has 23 or fewer entries, this returns an empty string.
                if(select_sword_no + mScrollObject.NodeCount * PAGE_MEMBER_MAX_ >= mEquipIdList.Count)
				{
					return string.Empty;
				}

                //mScrollObject.NodeCountは、現在表示されているページ番号。
                return mEquipIdList[select_sword_no + mScrollObject.NodeCount * PAGE_MEMBER_MAX_];
			}

			public int GetPageNo()
			{
				return mScrollObject.NodeCount;
			}

            //Updateせずに呼び出される関数。独自のメソッドを定義した場合、それを引数として渡す
			private void SetDispIdList()
			{
				// Only SortLv is in the table, and it runs through index 0.
				VOID_FUNC[] sort_func = new VOID_FUNC[]{
					SortLv
				};


				mEquipIdList.Clear();
				
				// ソート実行
				sort_func[0]();

                //------前のページに戻して、刀装を一覧に戻したときに、消えた刀装を表示してくれる
				for(int i = 0; i < mEquipDispList.Count; i++)
				{
					// Serials equipped on any sword are left out of the paged list.
					if(SelectedEquipIDs.Contains(mEquipDispList[i].EquipmentSerialID)) continue;
					mEquipIdList.Add(mEquipDispList[i].EquipmentSerialID);
				}
				//-------
				

				mScrollObject.NodeCount		= 0;
				// 23 entries give (22)/10 = 2, so three pages. With an empty list, integer
				// division gives (-1)/10 = 0, so there is one empty page.
				mScrollObject.NodeMaxCount	= (mEquipIdList.Count - 1) / PAGE_MEMBER_MAX_;
				mSelectPage = mScrollObject.NodeCount;

				// Passes the page count, which is one more than the last page index.
				SetDispPageNo(mScrollObject.NodeCount,mScrollObject.NodeMaxCount + 1,PAGE_NUM_CENTER_,mPageNo,mPageNoBack,mSwordInfo);

			}

            //ListScrollの下にスクリプトのオプション、そこから刀装のマスターIDを取得しソート用のメソッドへ渡す
			private int RankCheck(int EquipId)
			{
				// Checks the group starts from highest to lowest, so an id lands in the last group
				// whose first id it reaches. For example, 17 falls in LightRider at index 1. An id
				// above 30 or below 1 gets -1 from IndexOf.
				if (EquipId >= GunSoldier[0])
				{
					return Array.IndexOf(GunSoldier, EquipId);
				}
				else if (EquipId >= BowSoldier[0])
				{
					return Array.IndexOf(BowSoldier, EquipId);
				}
				else if (EquipId >= EliteSoldier[0])
				{
					return Array.IndexOf(EliteSoldier, EquipId);
				}
				else if (EquipId >= HeavyRider[0])
				{
					return Array.IndexOf(HeavyRider, EquipId);
				}
				else if (EquipId >= LightRider[0])
				{
					return Array.IndexOf(LightRider, EquipId);
				}
				else if (EquipId >= ShieldSoldier[0])
				{
					return Array.IndexOf(ShieldSoldier, EquipId);
				}
				else if (EquipId >= HeavySoldier[0])
				{
					return Array.IndexOf(HeavySoldier, EquipId);
				}
				else if (EquipId >= LightSoldier[0])
				{
					return Array.IndexOf(LightSoldier, EquipId);
				}
				else if (EquipId >= LanceSoldier[0])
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
				mEquipDispList.Sort(new Comparison<SORT_OBJ>(CompareLv));
			}
			
			private int CompareLv(SORT_OBJ a,SORT_OBJ b)
			{
				// Sorts rank in descending order and, for equal ranks, master id in ascending
				// order. For example, ids 3 (rank 2) and 4 (rank 0) give -1, so 3 comes first.
				if(RankCheck(int.Parse(b.EquipmentID)) > RankCheck(int.Parse(a.EquipmentID))){ return 1; }
				else if(RankCheck(int.Parse(b.EquipmentID)) < RankCheck(int.Parse(a.EquipmentID))){ return -1; }
				else
				{
					//rankが一緒だったら刀装IDの順にする
					if(int.Parse(a.EquipmentID) > int.Parse(b.EquipmentID)){ return 1; }
					else if(int.Parse(a.EquipmentID) < int.Parse(b.EquipmentID)){ return -1; }
					else return 0;
				}
                
			}

			

			//ステータス反転ボタンで呼ばれる
			public void StatusChange()
			{
				// Cycles 0, 1, 0, and so on.
				mStatusId = mStatusId + 1;
				if(mStatusId >= 2)
				{
					mStatusId = 0;
				}
			}

            //ページ移動ボタンで呼ばれる
			public void	AddFuncUpdatePageNo()
			{
				// Runs after the scroll has changed NodeCount. It redraws only when the page
				// actually changed.
				if(mSelectPage == mScrollObject.NodeCount) return;
				// Needs a ProduceScript on this same object for the pager sound.
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(gameObject.GetComponent<ProduceScript>().PagerSE);
				mSelectPage = mScrollObject.NodeCount;
				SetPageSwordInfo();
				SetDispPageNo(mScrollObject.NodeCount,mScrollObject.NodeMaxCount + 1,PAGE_NUM_CENTER_,mPageNo,mPageNoBack,mSwordInfo);
			}

            //任意の番号にページを飛ばすボタンを押したときに呼ばれる。処理は上と同じ
			public void SetPageNo(int page_no)
			{
				mScrollObject.NodeCount = page_no;
				// Page numbers past the last page are clamped to it.
				if(mScrollObject.NodeCount >= mScrollObject.NodeMaxCount) mScrollObject.NodeCount = mScrollObject.NodeMaxCount;
				if(mSelectPage == mScrollObject.NodeCount) return;
				mSelectPage = mScrollObject.NodeCount;
				SetPageSwordInfo();
				SetDispPageNo(mScrollObject.NodeCount,mScrollObject.NodeMaxCount + 1,PAGE_NUM_CENTER_,mPageNo,mPageNoBack,mSwordInfo);
			}
			
			public void SetPageSwordInfo()
			{

				//ページ情報読み込み刀装情報カード取得[カード3種（左・中央・右）/10枚] NodeCountは現在の中央Nodeを持つ
				int[] sword_info_no = new int[3]{
                    mScrollObject.NodeCount - 1, mScrollObject.NodeCount, mScrollObject.NodeCount + 1
                };


				// Clears the highlighted cards held by ProduceScript before the page is redrawn.
				foreach(GameObject hilight_obj in gameObject.GetComponent<ProduceScript>().SelectList)
				{
					hilight_obj.GetComponent<EquipStatus>().EqContent.SetActive(false);
					hilight_obj.GetComponent<EquipStatus>().DisMoveContent.SetActive(false);
					// Turning EqContent off and then on again restarts it.
					hilight_obj.GetComponent<EquipStatus>().EqContent.SetActive(true);
				}
				gameObject.GetComponent<ProduceScript>().SelectList.Clear();

				// Index 0, 1 or 2 picks the previous, current or next page, in the same order as
				// NodeList.
				for(int search_page = 0; search_page < mSwordListObj.GetLength(0); search_page++)
				{
					// A neighbour page outside 0 to NodeMaxCount blanks a node. Index -1 hides the
					// left node's children. Index NodeMaxCount+1 hides the right node's children.
					if(sword_info_no[search_page] < 0 || sword_info_no[search_page] > mScrollObject.NodeMaxCount)
					{
						for(int disp_off = 0; disp_off < mScrollObject.NodeList[NODE_LEFT_].transform.childCount; disp_off++)
						{
							mScrollObject.NodeList[NODE_LEFT_].transform.GetChild(disp_off).gameObject.SetActive(sword_info_no[search_page] >= 0);
						}
						for(int disp_off = 0; disp_off < mScrollObject.NodeList[NODE_RIGHT_].transform.childCount; disp_off++)
						{
							mScrollObject.NodeList[NODE_RIGHT_].transform.GetChild(disp_off).gameObject.SetActive(sword_info_no[search_page] <= mScrollObject.NodeMaxCount);
						}
						continue;
					}

					//非表示切り替え
					for(int disp_off = 0; disp_off < mScrollObject.NodeList[search_page].transform.childCount; disp_off++)
					{
						mScrollObject.NodeList[search_page].transform.GetChild(disp_off).gameObject.SetActive(true);
					}

					//ページ内10枚一括更新
					int pageTag = int.Parse (mScrollObject.NodeList[search_page].transform.tag); 
					// The node's tag, not its place in NodeList, picks the card row.
					for(int sword_num = 0;sword_num < PAGE_MEMBER_MAX_;sword_num++)
					{
						GameObject sword_obj = mSwordListObj[pageTag, sword_num].gameObject;
						//情報がないカードの場合非表示状態へ
						if( sword_num + sword_info_no[search_page] * PAGE_MEMBER_MAX_ >= mEquipIdList.Count)
						{
							// Slots past the list's end hide their children. For example, with 23
							// entries, page 2 shows slots 0 to 2 only.
							for(int object_off = 0; object_off < sword_obj.transform.childCount; object_off++)
							{
								sword_obj.transform.GetChild(object_off).gameObject.SetActive(false);
							}
						}
						else
						{
							//非表示状態を解除する
							for(int object_off = 0; object_off < sword_obj.transform.childCount; object_off++)
							{
								sword_obj.transform.GetChild(object_off).gameObject.SetActive(true);
							}

							// Page 1 slot 4 reads list index 14. Its master equip_id chooses what
							// the card shows.
							int disp_sword_id = int.Parse(mJsonEquipment[mEquipIdList[sword_num + sword_info_no[search_page] * PAGE_MEMBER_MAX_]]["equip_id"].ToString());
							
							mEquipInfo.SetEquipInfo(sword_obj, disp_sword_id);
						}
					}
				}
			}

			//=============================================
			//	ページ一覧表示更新
			//=============================================
			public static void SetDispPageNo(int page_select,int page_max,int page_center,Text[] page_no,Image[] page_no_back,SwordInfoSprite info)
			{
				//表示ページの中央ページ番号判定
				int[,] center_page = {
					{1,2,3,4,5}
					,{page_select - 1,page_select,page_select + 1,page_select + 2,page_select + 3}
					,{page_max - PAGE_NUM_MAX_ + 1,page_max - PAGE_NUM_MAX_ + 2,page_max - PAGE_NUM_MAX_ + 3,page_max - PAGE_NUM_MAX_ + 4,page_max - PAGE_NUM_MAX_ + 5}
				};

				// Row 0 shows 1 to 5, row 1 shows a window centred on the current page, and row 2
				// shows the last five pages. For example, with 8 pages and page index 4, 4+1 ≥ 3
				// and 4+3 < 8, so row 1 shows 4 to 8. Page index 5 gives 5+3 ≥ 8, so row 2 shows 4
				// to 8.
				int disp_id = 0;
				if(page_max > page_no.Length)
				{
					if(page_select + 1 >= page_center) disp_id = 1;
					if(page_select + page_center >= page_max) disp_id = 2;
				}

				for(int disp_off = 0; disp_off < page_no.Length; disp_off++)
				{
					// Buttons past the page count are hidden both as objects and as components.
					if(disp_off >= page_max)
					{
						page_no_back[disp_off].gameObject.SetActive(false);
						
						page_no_back[disp_off].enabled		= false;
						page_no[disp_off].enabled 	= false;
					}
					else
					{
						page_no_back[disp_off].gameObject.SetActive(true);

						page_no_back[disp_off].enabled		= true;
						page_no[disp_off].enabled 	= true;

						page_no[disp_off].text			= center_page[disp_id,disp_off].ToString();
						page_no[disp_off].color			= new Color(1.0f,1.0f,1.0f);
						page_no_back[disp_off].sprite	= info.mSwordListPageNo[0];
						// Labels are 1-based, so the label equal to page_select+1 gets black text
						// and the second sprite.
						if(center_page[disp_id,disp_off]-1 == page_select)
						{
							page_no[disp_off].color		= new Color(0.0f,0.0f,0.0f);
							page_no_back[disp_off].sprite	= info.mSwordListPageNo[1];
						}
					}
				}
			}

			//----------------下位の関数
		    //クリック検出 //スクリプトをアタッチした親の場所情報から->
			public EquipStatus GetSwordObj(int no)
			{
				// Returns the card at slot no in the row named by the main node's tag.
				return mSwordListObj[int.Parse (mScrollObject.NodeList[NODE_MAIN_].transform.tag), no];
			}
		}
		
    }
