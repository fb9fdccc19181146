/*
 * Builds and runs the mission screen: it loads mission progress from the server, merges it with
 * the master tables, and shows three categories (daily, main and monthly) as five-mission pages in
 * a scroll view. ServerRequest collects the server's missions into a pair of lists per category.
 * One list holds int fields and the other holds string fields. The getNotPerformance methods then
 * add the master missions the server did not return and sort both lists the same way, so each
 * index names the same mission in both. Initialize computes page counts and hands the lists to the
 * MissionList nodes, then loads bundles, starts the BGM and fades in. Category switches, scroll
 * stops, page jumps and reward claims all change missionCategory and mSelectPage, then rebuild
 * currentDisplayMission and the page labels from them.
 */
using System;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.Util;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniLinq;

namespace TORVATRA.Game.Touken.Mission
{

    /// <summary>
    /// Expects MissionClearNum, MissionFlickArrowTextureChange and HeaderContentsManager on the
    /// same GameObject, because all three are fetched with GetComponent and used without a null
    /// check.
    /// </summary>
    public class MissionManager : TORVATRAMonoBehaviour
    {

        /// <summary>
        /// Response of /mission/index; it is read only inside ServerRequest.
        /// </summary>
        JsonData json;
        /// <summary>
        /// Response of /mission/reward, passed on to the reward panel.
        /// </summary>
        JsonData json2;
        ToukenAppServerRequest toukenAppServerRequest;
        /// <summary>
        /// Each entry has the keys mission_id, status, value, mission_type, charcoal, steel,
        /// coolant, file and achievement_rate. It stays index-aligned with the string list because
        /// both are built together and sorted by the same keys.
        /// </summary>
        List<Dictionary<string, int>> dairyMissionList;//デイリーミッション情報リスト 
        /// <summary>
        /// Each entry has mission_id and status as strings, plus mission_name and mission_caption.
        /// </summary>
        List<Dictionary<string, string>> dairyMissionStringList;//デイリーミッション文字列リスト 
        List<Dictionary<string, int>> manthlyMissionList;//月間ミッション情報リスト 
        List<Dictionary<string, string>> manthlyMissionStringList;//月間ミッション文字列リスト
        List<Dictionary<string, int>> mainMissionList;//メインミッション情報リスト 
        List<Dictionary<string, string>> mainMissionStringList;//メインミッション文字列リスト
        /// <summary>
        /// Every node receives all three category lists; SetDispPageNo and setMissionPage address
        /// the nodes through mScrollObject.NodeList instead.
        /// </summary>
        public MissionList[] missionList;

        /// <summary>
        /// スクロールを停止するPageNo
        /// </summary>
        public int mSelectPage;

        /// <summary>
        /// NodeCount is read as the zero-based selected page and NodeMaxCount as the zero-based
        /// last page.
        /// </summary>
        public ListScroll mScrollObject;
        /// <summary>
        /// Indexed in step with mPageNoBack, so both arrays need the same length. SetDispPageNo's
        /// label table has five columns, so there can be at most five labels.
        /// </summary>
        public Text[] mPageNo;
        public Image[] mPageNoBack;
        /// <summary>
        /// Supplies the page-label backgrounds: mSwordListPageNo[0] for an ordinary page and [1]
        /// for the selected one.
        /// </summary>
        public SwordInfoSprite mSwordInfo;

        /// <summary>
        /// The counts are set once in Initialize and bound the index range in
        /// setCurrentDisplayMission. A reward claim only changes a status, so they stay valid
        /// afterwards.
        /// </summary>
        int dairyNum;
        int manthlyNum;
        int mainNum;
        /// <summary>
        /// デイリー最大ページ数
        /// </summary>
        public int maxDairyPageNum;
        /// <summary>
        /// デイリー最小ページ数
        /// </summary>
        public int minDairyPageNum;
        /// <summary>
        /// 月間最大ページ数
        /// </summary>
        public int maxManthlyPageNum;
        /// <summary>
        /// 月間最小ページ数
        /// </summary>
        public int minManthlyPageNum;
        /// <summary>
        /// メイン最大ページ数
        /// </summary>
        public int maxMainPageNum;
        /// <summary>
        /// メイン最小ページ数
        /// </summary>
        public int minMainPageNum;

        /// <summary>
        /// Also selects which list, page bounds and MissionList setter the paging code uses.
        /// </summary>
        int missionCategory; //ミッションカテゴリ 0=日間 1=通常 2=月間
        const int DAIRY = 0;
        const int MAIN = 1;
        const int MANTHLY = 2;
        /// <summary>
        /// Passed to SetDispPageNo as page_center, the threshold for sliding the label window away
        /// from page 1.
        /// </summary>
        public const int PAGE_NUM_CENTER_ = 3;

        /// <summary>
        /// The int overload of sortListByStatus reports each category's count of status-2 missions
        /// here. Initialize reads missionClearNum from it, and BundleLoad reads clearFlag.
        /// </summary>
        MissionClearNum missionClearNum;

        /// <summary>
        /// Shows the reward result; DataSend passes it the server response and the pressed node.
        /// </summary>
        public MissionRewardPanelManager missionRewardPanelManager;
        public PlayerData playerData;

        //ヘッダー用変数
        public GameObject GlobalMenuPos;

        /// <summary>
        /// Controls the left and right flick arrows; arrowActiveChange is its only caller here.
        /// </summary>
        MissionFlickArrowTextureChange missionFlickArrowTextureChange;

        //表示しているミッションリスト
        private Dictionary<string, int[]> currentDisplayMission;

        /// <summary>
        /// Active state of the global menu's first child in the previous frame, so Update changes
        /// CanMoveFlag only when that state flips.
        /// </summary>
        bool scrollFlag;


        #region SEとBGM

        /// <summary>
        /// ヘッダーコンテンツ
        /// </summary>
        private HeaderContentsManager headerContentsManager;

        /// <summary>
        /// SE　マルチトグル、画面タイトルボタン用。
        /// </summary>
        public AudioClip selection;
        /// <summary>
        /// SE　ページャークリック効果音。
        /// </summary>
        public AudioClip pagerClick;

        /// <summary>
        /// Replaced in BundleLoad by the loaded clip before Initialize plays it.
        /// </summary>
        public AudioClip BGM;
        /// <summary>
        /// Set only when clearFlag is true; OnDestroy stops it by name if it was set.
        /// </summary>
        public AudioClip voice;

        #endregion


        /// <summary>
        /// 報酬連打制御
        /// </summary>
        private bool rewardFlag = false;

        /// <summary>
        /// Runs on every enable. Each run resets to the main category, rebuilds
        /// currentDisplayMission and fetches the mission data again.
        /// </summary>
        void OnEnable()
        {

            missionCategory = MAIN;
            currentDisplayMission = new Dictionary<string, int[]>();
            missionClearNum = this.GetComponent<MissionClearNum>();
            missionFlickArrowTextureChange = this.GetComponent<MissionFlickArrowTextureChange>();
            mScrollObject.InitScroll();
            // The page is taken from the scroll after InitScroll, so the first scroll stop on this
            // same page does nothing in AddFuncUpdatePageNo.
            mSelectPage = mScrollObject.NodeCount;
            StartCoroutine(ServerRequest());
        }

        /// <summary>
        /// Stops the secretary voice by clip name, so it does not keep playing after the screen is
        /// destroyed.
        /// </summary>
        void OnDestroy()
        {
            if (voice != null)
            {
                SoundManager.Instance.StopSound(voice.name);
            }
        }

        /// <summary>
        /// サーバリクエスト
        /// </summary>
        IEnumerator ServerRequest()
        {
            // The reward request in DataSend passes false as the third argument instead of true.
            toukenAppServerRequest = new ToukenAppServerRequest(this);
            yield return StartCoroutine(toukenAppServerRequest.api("/mission/index", null, true));
            // The response's mission object is keyed by arbitrary strings; each value carries
            // mission_id, status and value.
            json = toukenAppServerRequest.getReceiveJsonData();

            dairyMissionList = new List<Dictionary<string, int>>();
            dairyMissionStringList = new List<Dictionary<string, string>>();

            manthlyMissionList = new List<Dictionary<string, int>>();
            manthlyMissionStringList = new List<Dictionary<string, string>>();

            mainMissionList = new List<Dictionary<string, int>>();
            mainMissionStringList = new List<Dictionary<string, string>>();

            List<int> dairyMissionClearId = new List<int>();
            List<int> manthlyMissionClearId = new List<int>();
            List<int> mainMissionClearId = new List<int>();

            // If the server lists no missions, every category is filled only by the
            // getNotPerformance passes below.
            if (json["mission"].Count > 0)
            {
                // The JSON object is iterated as an IDictionary to get its keys.
                foreach (string key in ((IDictionary)json["mission"]).Keys)
                {
                    int missionId = JsonUtil.toInt(json["mission"][key]["mission_id"]);

                    MissionMaster mm = new MissionMaster();
                    MissionRewardMaster mrm = new MissionRewardMaster();
                    // A mission whose master or reward row cannot be read is skipped and is not
                    // added to any clear-id list.
                    try
                    {
                        mm = MissionMasterTable.getData(missionId);
                        mrm = MissionRewardMasterTable.getData(missionId);
                    }
                    catch
                    {
                        continue;
                    }
                    int categoryId = mm.Mission_category;

                    //非表示ミッションで未達成の場合は表示しない
                    if (mm.Visible_flag == 0 && JsonUtil.toInt(json["mission"][key]["status"]) == 1)
                    {
                        continue;
                    }

                    // Both dictionaries are filled side by side; only the int one carries rewards,
                    // value and rate, and only the string one carries texts.
                    Dictionary<string, int> missionParam = new Dictionary<string, int>();
                    Dictionary<string, string> missionParam2 = new Dictionary<string, string>();

                    missionParam.Add("mission_id", missionId);
                    missionParam2.Add("mission_id", missionId.ToString());

                    missionParam.Add("status", JsonUtil.toInt(json["mission"][key]["status"]));
                    missionParam2.Add("status", json["mission"][key]["status"].ToString());

                    missionParam.Add("value", JsonUtil.toInt(json["mission"][key]["value"]));

                    missionParam.Add("mission_type", mm.Mission_type);
                    missionParam2.Add("mission_name", mm.Mission_name);
                    missionParam2.Add("mission_caption", mm.Caption);
                    missionParam.Add("charcoal", mrm.Charcoal);
                    missionParam.Add("steel", mrm.Steel);
                    missionParam.Add("coolant", mrm.Coolant);
                    missionParam.Add("file", mrm.File);

                    // The rate is truncated toward zero: value 2 of amount 3 gives 66.66, stored
                    // as 66; value 3 of amount 10 gives 30.
                    MissionConditionMaster mcm = MissionConditionMasterTable.getData(missionId);
                    int achievementAmount = mcm.Achievement_amount;
                    missionParam.Add("achievement_rate", (int)((float)missionParam["value"] / (float)achievementAmount * 100));


                    // Master category 2 goes to daily, 4 to monthly and 1 to main; missions with
                    // any other category are not shown. Every listed id is recorded, whatever its
                    // status, so the next pass knows the server already covered it.
                    if (categoryId == 2)
                    {
                        dairyMissionList.Add(missionParam);
                        dairyMissionStringList.Add(missionParam2);
                        dairyMissionClearId.Add(missionId);
                    }
                    else if (categoryId == 4)
                    {
                        manthlyMissionList.Add(missionParam);
                        manthlyMissionStringList.Add(missionParam2);
                        manthlyMissionClearId.Add(missionId);
                    }
                    else if (categoryId == 1)
                    {
                        mainMissionList.Add(missionParam);
                        mainMissionStringList.Add(missionParam2);
                        mainMissionClearId.Add(missionId);
                    }
                }

            }
            #region API未発生ミッション処理
            // These passes must run before Initialize, which reads the list counts. They also do
            // all the sorting and report the claimable counts to missionClearNum.
            getNotPerformanceDairyMission(dairyMissionClearId);
            getNotPerformanceManthlyMission(manthlyMissionClearId);
            getNotPerformanceMainMission(mainMissionClearId);
            #endregion
            // The request object is disposed only after the JSON has been taken from it.
            toukenAppServerRequest.Dispose();
            // Started rather than yielded, so ServerRequest ends here while Initialize goes on.
            StartCoroutine(Initialize());


        }



        #region [API未発生のミッションの処理]

        /// <summary>
        /// 未発生のデイリーミッションを取得する。
        /// </summary>
        private void getNotPerformanceDairyMission(List<int> missionClearIdList)
        {
            // All daily missions in the master; only those the server did not return become new
            // entries.
            List<MissionMaster> allMissionList = MissionMasterTable.getDairyData();
            #region 連番取得のためのカウント
            int notClearDairyNum = 0;
            allMissionList.ForEach(obj =>
                notClearDairyNum++
            );
            #endregion

            MissionMaster missionM = new MissionMaster();
            MissionRewardMaster missionRM = new MissionRewardMaster();

            // For each master mission, a linear scan of the recorded ids decides whether the
            // server already supplied it.
            for (int i = 0; i < allMissionList.Count; i++)
            {
                bool isClear = false;

                for (int ii = 0; ii < missionClearIdList.Count; ii++)
                {
                    if (missionClearIdList[ii] == allMissionList[i].Mission_id)
                    {
                        isClear = true;
                        break;
                    }
                }

                // A mission the server did not return is listed with status 1, value 0 and a 0%
                // rate.
                if (false == isClear)
                {
                    int missionId = allMissionList[i].Mission_id;
                    try
                    {
                        missionM = MissionMasterTable.getData(missionId);
                        missionRM = MissionRewardMasterTable.getData(missionId);
                    }
                    catch
                    {
                    }


                    Dictionary<string, int> missionParam = new Dictionary<string, int>();
                    Dictionary<string, string> missionParam2 = new Dictionary<string, string>();

                    missionParam.Add("mission_id", missionId);
                    missionParam2.Add("mission_id", missionId.ToString());

                    missionParam.Add("status", 1);
                    missionParam2.Add("status", "1");

                    missionParam.Add("value", 0);

                    missionParam.Add("mission_type", missionM.Mission_type);
                    missionParam2.Add("mission_name", missionM.Mission_name);
                    missionParam2.Add("mission_caption", missionM.Caption);
                    missionParam.Add("charcoal", missionRM.Charcoal);
                    missionParam.Add("steel", missionRM.Steel);
                    missionParam.Add("coolant", missionRM.Coolant);
                    missionParam.Add("file", missionRM.File);
                    missionParam.Add("achievement_rate", 0);//達成率
                    // Only visible missions are listed; the check reads the row loaded just above.
                    if (missionM.Visible_flag != 0)
                    {
                        dairyMissionList.Add(missionParam);
                        dairyMissionStringList.Add(missionParam2);
                    }

                }
            }

            // The list is first sorted by id, then regrouped by status. Where keeps order, so ids
            // stay ascending within each group. Example: ids 5 (status 3), 2 (status 1) and 7
            // (status 2) become 2, 5, 7, then 7, 2, 5.
            dairyMissionList = sortIntListASC(dairyMissionList);
            dairyMissionStringList = sortStringListASC(dairyMissionStringList);

            dairyMissionList = sortListByStatus(dairyMissionList, DAIRY);
            dairyMissionStringList = sortListByStatus(dairyMissionStringList);
        }

        /// <summary>
        /// 未発生の月間ミッションを取得する。
        /// </summary>
        private void getNotPerformanceManthlyMission(List<int> missionClearIdList)
        {
            // Same merge as the daily pass, using the monthly master rows and lists.
            List<MissionMaster> allMissionList = MissionMasterTable.getManthlyData();
            #region 連番取得のためのカウント
            int notClearManthlyNum = 0;
            allMissionList.ForEach(obj =>
                notClearManthlyNum++
            );
            #endregion
            MissionMaster missionM = new MissionMaster();
            MissionRewardMaster missionRM = new MissionRewardMaster();

            for (int i = 0; i < allMissionList.Count; i++)
            {
                bool isClear = false;

                for (int ii = 0; ii < missionClearIdList.Count; ii++)
                {
                    if (missionClearIdList[ii] == allMissionList[i].Mission_id)
                    {
                        isClear = true;
                        break;
                    }
                }

                if (false == isClear)
                {
                    int missionId = allMissionList[i].Mission_id;
                    try
                    {
                        missionM = MissionMasterTable.getData(missionId);
                        missionRM = MissionRewardMasterTable.getData(missionId);
                    }
                    catch
                    {
                    }

                    Dictionary<string, int> missionParam = new Dictionary<string, int>();
                    Dictionary<string, string> missionParam2 = new Dictionary<string, string>();

                    missionParam.Add("mission_id", missionId);
                    missionParam2.Add("mission_id", missionId.ToString());

                    missionParam.Add("status", 1);
                    missionParam2.Add("status", "1");

                    missionParam.Add("value", 0);

                    missionParam.Add("mission_type", missionM.Mission_type);
                    missionParam2.Add("mission_name", missionM.Mission_name);
                    missionParam2.Add("mission_caption", missionM.Caption);
                    missionParam.Add("charcoal", missionRM.Charcoal);
                    missionParam.Add("steel", missionRM.Steel);
                    missionParam.Add("coolant", missionRM.Coolant);
                    missionParam.Add("file", missionRM.File);
                    missionParam.Add("achievement_rate", 0);//達成率
                    //達成率は0に。月間はけっこう早く達成するし、伸びもしないので誤解しないように0で
                    if (missionM.Visible_flag != 0)
                    {
                        manthlyMissionList.Add(missionParam);
                        manthlyMissionStringList.Add(missionParam2);
                    }
                }
            }

            // Same two-step ordering as the daily lists; this call reports the monthly claimable
            // count.
            manthlyMissionList = sortIntListASC(manthlyMissionList);
            manthlyMissionStringList = sortStringListASC(manthlyMissionStringList);

            manthlyMissionList = sortListByStatus(manthlyMissionList, MANTHLY);
            manthlyMissionStringList = sortListByStatus(manthlyMissionStringList);
        }

        /// <summary>
        /// 未発生のメインミッションを取得する。
        /// </summary>
        private void getNotPerformanceMainMission(List<int> missionClearIdList)
        {
            // Same merge as the daily pass, using the main master rows and lists.
            List<MissionMaster> allMissionList = MissionMasterTable.getMainData();
            #region 連番取得のためのカウント
            int notClearMainNum = 0;
            allMissionList.ForEach(obj =>
                notClearMainNum++
            );
            #endregion
            MissionMaster missionM = new MissionMaster();
            MissionRewardMaster missionRM = new MissionRewardMaster();

            for (int i = 0; i < allMissionList.Count; i++)
            {
                bool isClear = false;

                for (int ii = 0; ii < missionClearIdList.Count; ii++)
                {
                    if (missionClearIdList[ii] == allMissionList[i].Mission_id)
                    {
                        isClear = true;
                        break;
                    }
                }

                if (false == isClear)
                {
                    int missionId = allMissionList[i].Mission_id;
                    try
                    {
                        missionM = MissionMasterTable.getData(missionId);
                        missionRM = MissionRewardMasterTable.getData(missionId);
                    }
                    catch
                    {
                    }

                    Dictionary<string, int> missionParam = new Dictionary<string, int>();
                    Dictionary<string, string> missionParam2 = new Dictionary<string, string>();

                    missionParam.Add("mission_id", missionId);
                    missionParam2.Add("mission_id", missionId.ToString());

                    missionParam.Add("status", 1);
                    missionParam2.Add("status", "1");

                    missionParam.Add("value", 0);

                    missionParam.Add("mission_type", missionM.Mission_type);
                    missionParam2.Add("mission_name", missionM.Mission_name);
                    missionParam2.Add("mission_caption", missionM.Caption);
                    missionParam.Add("charcoal", missionRM.Charcoal);
                    missionParam.Add("steel", missionRM.Steel);
                    missionParam.Add("coolant", missionRM.Coolant);
                    missionParam.Add("file", missionRM.File);
                    missionParam.Add("achievement_rate", 0);//達成率
                    if (missionM.Visible_flag != 0)
                    {
                        mainMissionList.Add(missionParam);
                        mainMissionStringList.Add(missionParam2);
                    }
                }
            }

            // Same two-step ordering as the daily lists; this call reports the main claimable
            // count.
            mainMissionList = sortIntListASC(mainMissionList);
            mainMissionStringList = sortStringListASC(mainMissionStringList);

            mainMissionList = sortListByStatus(mainMissionList, MAIN);
            mainMissionStringList = sortListByStatus(mainMissionStringList);
        }

        #endregion


        #region[並び替えメソッド]

        //ミッションidの昇順にソート
        private List<Dictionary<string, int>> sortIntListASC(List<Dictionary<string, int>> list)
        {
            List<Dictionary<string, int>> sortedList = new List<Dictionary<string, int>>();
            // OrderBy is a stable sort, and it returns a new List; callers must store the result
            // and pass it on again to the MissionList nodes.
            IOrderedEnumerable<Dictionary<string, int>> sorted = list.OrderBy(dec => dec["mission_id"]);
            foreach (Dictionary<string, int> listContent in sorted)
            {
                sortedList.Add(listContent);
            }

            return sortedList;
        }

        //ミッションidの昇順にソート
        private List<Dictionary<string, string>> sortStringListASC(List<Dictionary<string, string>> list)
        {
            List<Dictionary<string, string>> sortedList = new List<Dictionary<string, string>>();
            // Ids are parsed so that "10" sorts after "9", matching the int list's order and
            // keeping the two lists aligned.
            IOrderedEnumerable<Dictionary<string, string>> sorted = list.OrderBy(dec => int.Parse(dec["mission_id"]));
            foreach (Dictionary<string, string> listContent in sorted)
            {
                sortedList.Add(listContent);
            }
            return sortedList;
        }

        //ミッションの完了状態ごとにソート
        private List<Dictionary<string, int>> sortListByStatus(List<Dictionary<string, int>> list, int category)
        {
            // Builds a new list with status-2 entries first, then status 1, then status 3. Entries
            // with any other status are dropped.
            List<Dictionary<string, int>> sortedList = new List<Dictionary<string, int>>();

            //報酬受け取り可能なミッションの数
            int rewardClearNum = list.Count(dec => dec["status"] == 2);

            //報酬受け取り可能なミッション
            IEnumerable<Dictionary<string, int>> sorted =
                list.Where(dec => dec["status"] == 2);
            foreach (Dictionary<string, int> listContent in sorted)
            {
                sortedList.Add(listContent);
            }

            //未完了のミッション
            sorted = list.Where(dec => dec["status"] == 1);
            foreach (Dictionary<string, int> listContent in sorted)
            {
                sortedList.Add(listContent);
            }

            //報酬受け取り済みのミッション
            sorted = list.Where(dec => dec["status"] == 3);
            foreach (Dictionary<string, int> listContent in sorted)
            {
                sortedList.Add(listContent);
            }

            // This runs on every re-sort, including after a claim, so the counter always matches
            // the current list.
            missionClearNum.setClearNum(rewardClearNum, category);

            return sortedList;
        }

        /// <summary>
        /// Mirrors the int overload's grouping exactly, so index alignment holds; it does not
        /// update missionClearNum.
        /// </summary>
        private List<Dictionary<string, string>> sortListByStatus(List<Dictionary<string, string>> list)
        {
            List<Dictionary<string, string>> sortedList = new List<Dictionary<string, string>>();

            //報酬受け取り可能なミッション
            IEnumerable<Dictionary<string, string>> sorted = list.Where(dec => dec["status"] == "2");
            foreach (Dictionary<string, string> listContent in sorted)
            {
                sortedList.Add(listContent);
            }

            //未完了のミッション
            sorted = list.Where(dec => dec["status"] == "1");
            foreach (Dictionary<string, string> listContent in sorted)
            {
                sortedList.Add(listContent);
            }

            //報酬受け取り済みのミッション
            sorted = list.Where(dec => dec["status"] == "3");
            foreach (Dictionary<string, string> listContent in sorted)
            {
                sortedList.Add(listContent);
            }

            return sortedList;
        }

        #endregion

        /// <summary>
        /// Runs after every category list has been sorted, so missionClearNum already holds all
        /// three counts.
        /// </summary>
        IEnumerator Initialize()
        {
            ConfManager.Instance.PlayerData.missionCount = missionClearNum.missionClearNum;

            //汎用uGUI部品初期化
            yield return StartCoroutine(ConfManager.Instance.gameObject.GetComponent<CommonItemManager>().initCommonSpriteWithoutAssets());
            // Runs only after the common sprites have been initialized by the preceding yield.
            missionRewardPanelManager.initItemIcon();

            dairyNum = dairyMissionList.Count;
            manthlyNum = manthlyMissionList.Count;
            mainNum = mainMissionList.Count;

            // Five missions per page, rounded up: 12 missions give ceil(2.4) = 3 pages, and 0
            // missions give 0 pages.
            maxDairyPageNum = (int)Mathf.Ceil((float)dairyNum / 5.0f);
            maxManthlyPageNum = (int)Mathf.Ceil((float)manthlyNum / 5.0f);
            maxMainPageNum = (int)Mathf.Ceil((float)mainNum / 5.0f);

            // Uses the page taken from the scroll in OnEnable and the page counts just computed.
            arrowActiveChange();

            // Must run after the counts are set, because it uses them as index bounds.
            setCurrentDisplayMission();

            // Each node gets the same list references; after a claim the re-sorted lists are new
            // objects and must be handed over again.
            for (int i = 0; i < missionList.Length; i++)
            {
                missionList[i].setDairyList(dairyMissionList, dairyMissionStringList);
                missionList[i].setManthlyList(manthlyMissionList, manthlyMissionStringList);
                missionList[i].setMainList(mainMissionList, mainMissionStringList);
                missionList[i].setMaxPageNum(maxDairyPageNum, maxMainPageNum, maxManthlyPageNum);
                missionList[i].setMissionNum(dairyNum, mainNum, manthlyNum);
                missionList[i].setMission();
            }

            // The screen opens on the main category, so the scroll's last index is the last main
            // page: 3 pages give 2.
            mScrollObject.NodeMaxCount = maxMainPageNum - 1;

            //報酬プレハブ初期処理
            playerData = ConfManager.Instance.PlayerData;
            // The reward panel gets the player data before its animator and item sprites are set
            // up.
            missionRewardPanelManager.setPalyerData(playerData);
            missionRewardPanelManager.setAnimator();
            missionRewardPanelManager.setCommonItemSprite();


            // BundleLoad replaces BGM with the loaded clip, so the BGM call below must follow it.
            yield return StartCoroutine(BundleLoad());

            #region SE&BGM 鳴らす。
            //ゲーム開始前に流すとノイズが発生してしまうようなので、
            //ロード終了後にBGM処理をするように移動。
            SoundManager.Instance.PlayBGM(BGM);
            #endregion

            
            // The fade-in comes last, after data, nodes and sounds are ready.
            SceneManager.Instance.FadeIn(null, "FadeFlag");
        }

        /// <summary>
        /// バンドルファイル読み込み
        /// </summary>
        IEnumerator BundleLoad()
        {

			// Collects the header bundles, the optional voice, the BGM and two SE paths for one
			// batch load.
			List<string> BundleList           = new List<string>();     // 読み込み対象のBundleファイルへのパス一覧

			// The path is built from the secretary in playerData, which Initialize assigns before
			// starting this coroutine.
			string        voicePath           = VoicePathUtil.GetVoicePath("Mission", playerData.secretary, 25);	// ボイスのAssetパス
			string        bgmPath             = TORVATRA.Game.Touken.Util.AssetPathUtil.GetBGMPath(2);

            string        sePath1             = TORVATRA.Game.Touken.Util.AssetPathUtil.GetSEPath(3, true);			//汎用SEとして3番を取得しておく
            string        sePath2             = TORVATRA.Game.Touken.Util.AssetPathUtil.GetSEPath(4, true);			//ページャーのSEも。4番を取得しておく。

			//ヘッダーコンテンツを初期化
			headerContentsManager = this.gameObject.GetComponent<HeaderContentsManager> ();
			// Header bundles are loaded in the same batch and handed back through Assets to
			// headerContentsManager.Initialize.
			List<string> HeaderPathList = headerContentsManager.HeaderBundlePath ();
			foreach (string Path in HeaderPathList) {
				BundleList.Add (Path);
			}

			// The voice is queued only when clearFlag is set. The lookup at the second clearFlag
			// check needs the same condition, because the dictionary indexer throws if the key was
			// never loaded.
			if( missionClearNum.clearFlag ){
				BundleList.Add(voicePath);
			}
            BundleList.Add(bgmPath);
            BundleList.Add(sePath1);
            BundleList.Add(sePath2);

            Dictionary<string, UnityEngine.Object> Assets = new Dictionary<string, UnityEngine.Object>();
            // The counter is initialized with the same list that LoadAssets receives.
            AssetBundleManager.Instance.InitCount(BundleList);

			// 警告アイコン表示
			StartCoroutine( SceneManager.Instance.ProgressCheck(false) );

            // 読み込み開始
            yield return StartCoroutine(AssetBundleManager.Instance.LoadAssets(BundleList, Assets));

            // 読み込んだAssetを取得
            BGM = Assets[bgmPath] as AudioClip;
            // If the loaded asset is not an AudioClip, the as cast yields null.
            selection = Assets[sePath1] as AudioClip;
            // Played by AddFuncUpdatePageNo whenever the page actually changes.
            pagerClick = Assets[sePath2] as AudioClip;

            //ヘッダーコンテンツにPathを渡して、ヘッダーコンテンツを初期化
            headerContentsManager.Initialize( Assets );

            //ヘッダーコンテンツに必要な効果音をセット
            headerContentsManager.headerButton.SE = selection;
            // The header button and the global menu share the selection SE.
            headerContentsManager.globalMenu.SE = selection;


			if( missionClearNum.clearFlag ){
				voice = Assets[voicePath] as AudioClip;

				// Current voices and sounds are stopped before the voice plays, so it does not
				// overlap them.
				SoundManager.Instance.StopVoice();
				SoundManager.Instance.StopSound( null );
				SoundManager.Instance.PlaySound( voice, "VOICE" ); 
			}

        }

        #region[カテゴリ変更処理]

        //デイリーミッションに切り替え
        public void setDairyMission()
        {
            //デイリーミッション表示時は無反応する
            if (missionCategory == DAIRY)
            {
                // A press on the category already shown does nothing, not even the SE.
                return;
            }

            // 効果音を再生する。
            SoundManager.Instance.PlaySE( this.selection );

            // DAIRY is 0, so it is used here as the first page index as well as the category.
            missionCategory = DAIRY;
            mSelectPage = DAIRY;
            setCurrentDisplayMission();
            // NodeCount is set before InitScroll, so the scroll rebuilds on the first page.
            mScrollObject.NodeCount = DAIRY;
            mScrollObject.InitScroll();
            // With no daily missions, the page count is 0 and the last index is -1.
            mScrollObject.NodeMaxCount = maxDairyPageNum - 1;

            // Refreshes the page labels, the node pages and the arrows for the new category.
            setMissionPage();
        }

        //月間ミッションに切り替え
        public void setManthlyMission()
        {
            //月間ミッション表示時は無反応する
            if (missionCategory == MANTHLY)
            {
                return;
            }

            // 効果音を再生する。
            SoundManager.Instance.PlaySE( this.selection );

            // Same switch steps as the daily case; only the category and the page bound differ.
            missionCategory = MANTHLY;
            mSelectPage = DAIRY;
            setCurrentDisplayMission();
            mScrollObject.NodeCount = DAIRY;
            mScrollObject.InitScroll();
            // The last scroll index comes from the monthly page count.
            mScrollObject.NodeMaxCount = maxManthlyPageNum - 1;

            setMissionPage();
        }

        //メインミッションに切り替え
        public void setMainMission()
        {
            //メインミッション表示時は無反応する
            if (missionCategory == MAIN)
            {
                return;
            }

            // 効果音を再生する。
            SoundManager.Instance.PlaySE( this.selection );

            // Same switch steps as the daily case; only the category and the page bound differ.
            missionCategory = MAIN;
            mSelectPage = DAIRY;
            setCurrentDisplayMission();
            mScrollObject.NodeCount = DAIRY;
            mScrollObject.InitScroll();
            // The last scroll index comes from the main page count.
            mScrollObject.NodeMaxCount = maxMainPageNum - 1;

            setMissionPage();
        }


        /// <summary>
        /// スクロールが停止した際に呼ばれる処理
        /// </summary>
        void AddFuncUpdatePageNo()
        {
            //スクロールを停止したときページを変えていない場合は処理を行わない
            if (mSelectPage == mScrollObject.NodeCount)
            {
                // A scroll that settles on the same page plays no SE and refreshes nothing.
                return;
            }

            // 効果音を再生する。
            SoundManager.Instance.PlaySE( pagerClick );

            // The new page must be stored before setCurrentDisplayMission, which reads
            // mSelectPage.
            mSelectPage = mScrollObject.NodeCount;
            setCurrentDisplayMission();

            // NodeMaxCount + 1 turns the last zero-based index into a page count.
            SetDispPageNo(
                mScrollObject.NodeCount,
                mScrollObject.NodeMaxCount + 1,
                PAGE_NUM_CENTER_,
                mPageNo,
                mPageNoBack,
                mSwordInfo);
            // Counting from -1, the nodes are given pages mSelectPage - 1, mSelectPage,
            // mSelectPage + 1 and so on, clamped to the range 0 to maxMainPageNum. Example: on
            // page 0, the first node gets 0, not -1.
            int i = -1;
            mScrollObject.NodeList.ForEach(
                obj =>
                {

                    if (mSelectPage + i < DAIRY)
                    {
                        obj.GetComponent<MissionList>().setPageNum(DAIRY);
                    }
                    else if (mSelectPage + i > maxMainPageNum)
                    {
                        obj.GetComponent<MissionList>().setPageNum(maxMainPageNum);
                    }
                    else
                    {
                        obj.GetComponent<MissionList>().setPageNum(mSelectPage + i);
                    }
                    i++;
                }
                );
            // Uses the new mSelectPage to decide which arrows stop flickering.
            arrowActiveChange();
        }

        //ミッションのページ遷移
        void setMissionPage()
        {
            // Same label refresh as after a scroll; the values come from the NodeCount and
            // NodeMaxCount just set.
            SetDispPageNo(
                mScrollObject.NodeCount,
                mScrollObject.NodeMaxCount + 1,
                PAGE_NUM_CENTER_,
                mPageNo,
                mPageNoBack,
                mSwordInfo);

            // As in AddFuncUpdatePageNo, node k is given page mSelectPage + k - 1, clamped below
            // or above as each case shows.
            int i = -1;
            switch (missionCategory)
            {
                case DAIRY:
                    mScrollObject.NodeList.ForEach(
                        obj =>
                    {
                        // A node that would fall before page 0 is given mSelectPage + 2 instead:
                        // on page 0 with i = -1, that is page 2.
                        if (mSelectPage + i < DAIRY)
                        {
                            obj.GetComponent<MissionList>().setDairyPageNum(mSelectPage + 2);
                        }
                        else if (mSelectPage + i > maxDairyPageNum)
                        {
                            obj.GetComponent<MissionList>().setDairyPageNum(maxDairyPageNum);
                        }
                        else
                        {
                            obj.GetComponent<MissionList>().setDairyPageNum(mSelectPage + i);
                        }
                        i++;
                    }
                        );
                    break;
                case MAIN:
                    mScrollObject.NodeList.ForEach(
                        obj =>
                    {
                        if (mSelectPage + i < DAIRY)
                        {
                            // Same rule as the daily case, applied through the main setter.
                            obj.GetComponent<MissionList>().setMainPageNum(mSelectPage + 2);
                        }
                        else if (mSelectPage + i > maxMainPageNum)
                        {
                            obj.GetComponent<MissionList>().setMainPageNum(maxMainPageNum);
                        }
                        else
                        {
                            obj.GetComponent<MissionList>().setMainPageNum(mSelectPage + i);
                        }
                        i++;
                    }
                        );
                    break;
                case MANTHLY:
                    mScrollObject.NodeList.ForEach(
                        obj =>
                    {
                        if (mSelectPage + i < DAIRY)
                        {
                            // Same rule as the daily case, applied through the monthly setter.
                            obj.GetComponent<MissionList>().setManthlyPageNum(mSelectPage + 2);
                        }
                        else if (mSelectPage + i > maxManthlyPageNum)
                        {
                            obj.GetComponent<MissionList>().setManthlyPageNum(maxManthlyPageNum);
                        }
                        else
                        {
                            obj.GetComponent<MissionList>().setManthlyPageNum(mSelectPage + i);
                        }
                        i++;
                    }
                        );
                    break;
            }

            arrowActiveChange();
        }

        //ジャンプ
        public void jumpPage(Text pageNum)
        {
            // Page labels are 1-based, so label "3" means page index 2. Jumping to the page
            // already shown does nothing, and int.Parse throws on non-numeric text.
            if (mSelectPage == (int.Parse(pageNum.text) - 1))
            {
                return;
            }
            mSelectPage = mScrollObject.NodeCount;
            mSelectPage = int.Parse(pageNum.text) - 1;
            // NodeCount is set before InitScroll, so the scroll is rebuilt on the chosen page.
            mScrollObject.NodeCount = int.Parse(pageNum.text) - 1;

            mScrollObject.InitScroll();
            setCurrentDisplayMission();
            setMissionPage();
        }

        /// <summary>
        /// Rebuilds the scroll and the page contents at the current NodeCount, keeping the category
        /// and page; the reward handlers call it.
        /// </summary>
        private void pageReset()
        {
            mScrollObject.InitScroll();
            setCurrentDisplayMission();
            setMissionPage();
        }
        #endregion


        #region [ページネーションメソッド]

        /// <summary>
        /// 指定ページ周辺のページ数表示を行う
        /// </summary>
        /// <param name="page_select">選択ページ</param>
        /// <param name="page_max">最大ページ数</param>
        /// <param name="page_center">表示するページ最大数</param>
        /// <param name="page_no">ページネーション表示用テキスト</param>
        /// <param name="page_no_back">ページネーション表示用背景</param>
        /// <param name="info">情報管理Script</param>
        public static void SetDispPageNo(int page_select, int page_max, int page_center, Text[] page_no,Image[] page_no_back, SwordInfoSprite info)
        {

            //ページネーションのテキスト
            int[,] num ={{ 1, 2, 3, 4, 5 },
                         { page_select-1, page_select, page_select+1, page_select + 2, page_select + 3 },
                         { page_max-4, page_max- 3,page_max -2,page_max -1, page_max } };

            //表示するページネーションの位置
            int pageNo=0;

            //ページ最大数がページネーションの表示上限より多い場合
            if (page_max > page_no.Length)
            {
                //左のページを
                if (page_select + 1 >= page_center)
                {
                    // Middle window: the labels are page_select through page_select + 4 minus one
                    // each, that is, page_select - 1 to page_select + 3. Since labels are 1-based,
                    // the selected page sits in the third slot. Example: page_select 4 with 10
                    // pages shows 3 to 7, and 5 is highlighted.
                    pageNo = 1;
                }

                //右に表示
                if (page_select + page_center >= page_max)
                {
                    // Checked after the middle rule, so it overrides it near the end. Example:
                    // page_select 8 with 10 pages gives 11 >= 10, so the labels are 6 to 10 and 9
                    // is highlighted. With no more pages than labels, the window stays at 1 to 5.
                    pageNo = 2;
                }
            }

            //ページネーションの表示
            for (int i = 0; i < page_no.Length; i++) {

                //ページ最大数を越えているものは非表示
                if (i >= page_max)
                {
                    // Slots past the page count are hidden; with 2 pages, slots 3 to 5 are off.
                    page_no_back[i].enabled = false;
                    page_no[i].enabled = false;
                }

                //最大数まで表示
                else
                {
                    page_no_back[i].enabled = true;
                    page_no[i].enabled = true;
                    //ページ数
                    page_no[i].text = num[pageNo,i].ToString();
                    page_no[i].color = new Color(1, 1, 1);
                    page_no_back[i].sprite = info.mSwordListPageNo[0];

                    //選択ページは背景色を塗りつぶして表示
                    if ((num[pageNo, i] - 1) == page_select)
                    {
                        page_no[i].color = new Color(0, 0, 0);
                        page_no_back[i].sprite = info.mSwordListPageNo[1];
                    }

                }
            }
        }
        #endregion

        /// <summary>
        /// Both arrows are first returned to flickering if they were stopped. Then the left arrow
        /// stops on the first page and the right arrow stops on the last (count - 1).
        /// </summary>
        private void arrowActiveChange()
        {

            //アクティブになっていない場合は上下左右の矢印を点滅開始するための処理
            if (!missionFlickArrowTextureChange.getLeftArrowActive())
            {
                missionFlickArrowTextureChange.setFlickLeftArrow();
            }

            if (!missionFlickArrowTextureChange.getRightArrowActive())
            {
                missionFlickArrowTextureChange.setFlickRightArrow();
            }



            switch (missionCategory)
            {
                case DAIRY:
                    if (mSelectPage == minDairyPageNum)
                    {
                        missionFlickArrowTextureChange.setNoFlickLeftArrow();
                    }
                    // With 3 daily pages, the right arrow stops on index 2.
                    if (mSelectPage == maxDairyPageNum - 1)
                    {
                        missionFlickArrowTextureChange.setNoFlickRightArrow();
                    }
                    break;
                case MAIN:
                    if (mSelectPage == minMainPageNum)
                    {
                        missionFlickArrowTextureChange.setNoFlickLeftArrow();
                    }
                    // Same rule against the main page count.
                    if (mSelectPage == maxMainPageNum - 1)
                    {
                        missionFlickArrowTextureChange.setNoFlickRightArrow();
                    }
                    break;

            }

        }

        /// <summary>
        /// 表示中のミッション一覧情報をセットする
        /// </summary>
        private void setCurrentDisplayMission()
        {
            // The slot keys "1" to "5" must match the names of the pushed nodes, because
            // clearButton and DataSend look them up by node.name.
            int displayCount = 1;

            //表示するミッション一覧をクリア
            currentDisplayMission.Clear();

            //表示しているミッション一覧を更新する
            for (int i = 0 + mSelectPage * 5; i < 5 + mSelectPage *5; i++)
            {
                int[] content;

                switch (missionCategory)
                {
                    case DAIRY:

                        // This break leaves only the switch. The loop goes on, and displayCount
                        // still advances for the empty slot.
                        if (i >= dairyNum)
                        {
                            break;
                        }

                        // Element 0 is the status checked in DataSend, and element 1 is the
                        // mission id sent to the server.
                        content = new int[] { dairyMissionList[i]["status"], dairyMissionList[i]["mission_id"] };
                        currentDisplayMission.Add(displayCount.ToString(), content);
                        break;
                    case MAIN:
                        if (i >= mainNum)
                        {
                            break;
                        }

                        content = new int[] { mainMissionList[i]["status"], mainMissionList[i]["mission_id"] };
                        currentDisplayMission.Add(displayCount.ToString(), content);
                        break;
                    case MANTHLY:
                        if (i >= manthlyNum)
                        {
                            break;
                        }

                        content = new int[] { manthlyMissionList[i]["status"], manthlyMissionList[i]["mission_id"] };
                        currentDisplayMission.Add(displayCount.ToString(), content);
                        break;
                }
                displayCount++;
            }
        }

        /// <summary>
        /// ミッションごとの報酬受け取りボタンが押された場合の処理
        /// </summary>
        /// <param name="node"></param>
        public void clearButton(GameObject node)
        {
            // While a claim is in progress the press is ignored. A node name with no entry in
            // currentDisplayMission makes the indexer throw.
            if (!rewardFlag)
            {
                StartCoroutine(DataSend(currentDisplayMission[node.name][1], node));
            }
        }


        /// <summary>
        /// 報酬受け取り時のAPI処理
        /// </summary>
        /// <param name="missionId"></param>
        /// <returns></returns>
        IEnumerator DataSend(int missionId, GameObject node)
        {
            //報酬受け取り済みではないミッションのボタンが押された場合
            if (currentDisplayMission[node.name][0] == 2)
            {

                // Set only for a claimable mission; for any other status the coroutine does
                // nothing and the flag stays false.
                rewardFlag = true;

                //ボタンの機能を止める
                node.GetComponent<Toggle>().interactable = false;

                // The mission id is the only parameter the request sends.
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("mission_id", missionId.ToString());

                //サーバへ送信
                toukenAppServerRequest = new ToukenAppServerRequest(this);
                // The request runs to completion before the panel and the lists are updated.
                yield return StartCoroutine(toukenAppServerRequest.api("/mission/reward", param, false));
                json2 = toukenAppServerRequest.getReceiveJsonData();
                param.Clear();

                //報酬を受け取った際の処理
                missionRewardPanelManager.rewardPanelActive(true);
                // The back key is rebound to close the reward panel.
                SceneManager.Instance.BackKeyControl.ResetSetBackKeyCallBack();
                SceneManager.Instance.BackKeyControl.SetBackKeyCallBack(missionRewardPanelManager.rewardPanelDeactive);
                missionRewardPanelManager.setPushNode(node);
                // The panel reads the reward content from the server's reply.
                missionRewardPanelManager.getRewardData(json2);

                // Disposed only after the reply has been passed to the panel.
                toukenAppServerRequest.Dispose();

                // The local copy is updated to match the claim instead of fetching /mission/index
                // again.
                switch (missionCategory)
                {
                    case DAIRY:
                        resetDairyMission(node);
                        break;
                    case MAIN:
                        resetMainMission(node);
                        break;
                    case MANTHLY:
                        resetManthlyMission(node);
                        break;
                }
                // pageReset has already rebuilt the slots; this repeats it from the re-sorted
                // list.
                setCurrentDisplayMission();
                // Cleared last, so another claim can start only after the lists and page are
                // rebuilt.
                rewardFlag = false;
            }
        }

        /// <summary>
        /// デイリーの処理
        /// </summary>
        private void resetDairyMission(GameObject node)
        {
            // Matches by mission id, because the slot's index no longer points into the list once
            // the list is re-sorted.
            IEnumerable<Dictionary<string, int>> sorted =
                dairyMissionList.Where(dec => dec["mission_id"] == currentDisplayMission[node.name][1]);
            foreach (Dictionary<string, int> dec in sorted)
            {
                dec["status"] = 3;
            }

            // The string copy is updated by the same id, so the two lists stay aligned after
            // sorting.
            IEnumerable<Dictionary<string, string>> sorted2 =
                dairyMissionStringList.Where(dec => dec["mission_id"] == currentDisplayMission[node.name][1].ToString());
            foreach (Dictionary<string, string> dec in sorted2)
            {
                dec["status"] = "3";
            }

            // After the claim, the mission moves to the status-3 group at the end, and
            // missionClearNum gets the lower count. Example: a page of A(2), B(2), C(1) becomes B,
            // C, A after claiming A.
            dairyMissionList = sortIntListASC(dairyMissionList);
            dairyMissionStringList = sortStringListASC(dairyMissionStringList);
            dairyMissionList = sortListByStatus(dairyMissionList, DAIRY);
            dairyMissionStringList = sortListByStatus(dairyMissionStringList);

            // The sorts return new List objects, so the nodes must receive the new references.
            for (int i = 0; i < missionList.Length; i++)
            {
                missionList[i].setDairyList(dairyMissionList, dairyMissionStringList);
            }

            // Stays on the current page, which may now show different missions.
            pageReset();
        }
        /// <summary>
        /// マンスリーの処理
        /// </summary>
        private void resetManthlyMission(GameObject node)
        {
            IEnumerable<Dictionary<string, int>> sorted =
                manthlyMissionList.Where(dec => dec["mission_id"] == currentDisplayMission[node.name][1]);
            foreach (Dictionary<string, int> dec in sorted)
            {
                dec["status"] = 3;
            }

            IEnumerable<Dictionary<string, string>> sorted2 =
                manthlyMissionStringList.Where(dec => dec["mission_id"] == currentDisplayMission[node.name][1].ToString());
            foreach (Dictionary<string, string> dec in sorted2)
            {
                dec["status"] = "3";
            }

            // Same steps as the daily case, applied to the monthly lists.
            manthlyMissionList = sortIntListASC(manthlyMissionList);
            manthlyMissionStringList = sortStringListASC(manthlyMissionStringList);
            manthlyMissionList = sortListByStatus(manthlyMissionList, MANTHLY);
            manthlyMissionStringList = sortListByStatus(manthlyMissionStringList);

            // The nodes get the new monthly list references.
            for (int i = 0; i < missionList.Length; i++)
            {
                missionList[i].setManthlyList(manthlyMissionList, manthlyMissionStringList);
            }

            pageReset();
        }
        /// <summary>
        /// メインの処理
        /// </summary>
        private void resetMainMission(GameObject node)
        {
            IEnumerable<Dictionary<string, int>> sorted =
                mainMissionList.Where(dec => dec["mission_id"] == currentDisplayMission[node.name][1]);
            foreach (Dictionary<string, int> dec in sorted)
            {
                dec["status"] = 3;
            }

            IEnumerable<Dictionary<string, string>> sorted2 =
                mainMissionStringList.Where(dec => dec["mission_id"] == currentDisplayMission[node.name][1].ToString());

            foreach (Dictionary<string, string> dec in sorted2)
            {
                dec["status"] = "3";
            }

            // Same steps as the daily case, applied to the main lists.
            mainMissionList = sortIntListASC(mainMissionList);
            mainMissionStringList = sortStringListASC(mainMissionStringList);
            mainMissionList = sortListByStatus(mainMissionList, MAIN);
            mainMissionStringList = sortListByStatus(mainMissionStringList);

            // The nodes get the new main list references.
            for (int i = 0; i < missionList.Length; i++)
            {
                missionList[i].setMainList(mainMissionList, mainMissionStringList);
            }

            pageReset();
        }

        /// <summary>
        /// メニュー展開中にリスト移動出来ないようにする処理
        /// </summary>
        void Update()
        {
            // With nothing under GlobalMenuPos, the scroll lock is left as it is.
            if (GlobalMenuPos.transform.childCount != 0)
            {
                // Scrolling is allowed again on the frame the menu goes from active to inactive.
                if (!GlobalMenuPos.transform.GetChild(0).gameObject.activeInHierarchy && scrollFlag)
                {
                    mScrollObject.CanMoveFlag = true;
                }
                // Scrolling is locked on the frame the menu becomes active.
                if (GlobalMenuPos.transform.GetChild(0).gameObject.activeInHierarchy && !scrollFlag)
                {
                    mScrollObject.CanMoveFlag = false;
                }
                // Stores this frame's state, so each change is acted on only once.
                scrollFlag = GlobalMenuPos.transform.GetChild(0).gameObject.activeInHierarchy;
            }
        }

    }
}
