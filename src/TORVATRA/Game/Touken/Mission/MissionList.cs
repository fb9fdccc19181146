/*
 * Fills a page of up to five mission panels from the daily, main or monthly mission list. Each
 * mission is one dictionary of numbers and one of strings at the same index. Callers store the
 * lists, counts and page maxima first. setMission then builds a name-to-object lookup for each
 * panel and shows the main list on a page chosen from this node's name. The category page setters
 * and setPageNum share one paging routine: page p starts at mission 5p and fills panels in order
 * until the category count runs out. It hides the unfilled panels, or the whole page when p is
 * past the last page.
 */
using System.Collections.Generic;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Mission
{
    public class MissionList : TORVATRAMonoBehaviour
    {
        /// <summary>
        /// Category codes held in missionCategory; they pick which pair of lists setIntMissionList
        /// and setStringMissionList return.
        /// </summary>
        const int
            DAIRY = 0,
            MAIN = 1,
            MANTHLY = 2;

        /// <summary>
        /// Panels per page; page p begins at mission index VIEW_MISSION_COUNT * p. mission needs at
        /// least this many entries because the hide loops index up to it.
        /// </summary>
        const int VIEW_MISSION_COUNT = 5;

        /// <summary>
        /// Starting pages that setDefaultPage uses for the objects named Node1, Node2 and Node3.
        /// </summary>
        public const int
            DEFAULT_PAGE_NODE1 = 2,
            DEFAULT_PAGE_NODE2 = 0,
            DEFAULT_PAGE_NODE3 = 1;

        //各ミッション情報
        private List<Dictionary<string, int>> dairyMissionList;
        /// <summary>
        /// Parallel to dairyMissionList: entry i of both lists describes the same mission, and the
        /// monthly and main pairs below work the same way.
        /// </summary>
        private List<Dictionary<string, string>> dairyMissionStringList;
        private List<Dictionary<string, int>> manthlyMissionList;
        private List<Dictionary<string, string>> manthlyMissionStringList;
        private List<Dictionary<string, int>> mainMissionList;
        private List<Dictionary<string, string>> mainMissionStringList;

        //表示パネル
        public GameObject[] mission;
        /// <summary>
        /// One lookup per mission panel, built by setMission in the order of mission, so entry k
        /// drives mission[k].
        /// </summary>
        private List<Dictionary<string, GameObject>> missionPanelList;

        //ページ情報
        private int dairyMissionNum;
        private int manthlyMissionNum;
        private int mainMissionNum;
        /// <summary>
        /// Together with currentPageNum and currentMaxPageNum, these describe the category shown
        /// last; setPageNum reads them without setting them.
        /// </summary>
        private int currentMissionNum;
        private int minDairyPageNum;
        private int maxDairyPageNum;
        private int minManthlyPageNum;
        private int maxManthlyPageNum;
        private int minMainPageNum;
        private int maxMainPageNum;
        private int currentPageNum;
        private int currentMaxPageNum;

        public GameObject childNode;
        //アチーブメント情報
        public MissionTextureSet missionTextureSet;
        /// <summary>
        /// Set by setMainMission and the category page setters; setPageNum reads it through the
        /// list selectors.
        /// </summary>
        private int missionCategory;

        /// <summary>
        /// When getAchievementIcon returns this sprite, the panel's Icon image is disabled instead
        /// of shown.
        /// </summary>
        public Sprite NoneSprite;

        /// <summary>
        /// Re-enabling the object discards the panel lookups, so setMission has to run again
        /// afterwards.
        /// </summary>
        void OnEnable()
        {
            missionPanelList = new List<Dictionary<string, GameObject>>();
        }

        /// <summary>
        /// Any other object name leaves currentPageNum as it was.
        /// </summary>
        private void setDefaultPage()
        {
            switch (transform.name)
            {
                case "Node1":
                    currentPageNum = DEFAULT_PAGE_NODE1;
                    break;
                case "Node2":
                    currentPageNum = DEFAULT_PAGE_NODE2;
                    break;
                case "Node3":
                    currentPageNum = DEFAULT_PAGE_NODE3;
                    break;

            }
        }

        /// <summary>
        /// Shows the main category at the node's default page. With 12 main missions, a max of 3
        /// pages and page 1, counting starts at 5 and panels take missions 5 to 9. The count ends
        /// at 10, and 10 % 5 is 0, so all five panels stay visible.
        /// </summary>
        public void setMainMission()
        {
            missionCategory = MAIN;
            setDefaultPage();

            currentMissionNum = mainMissionNum;
            currentMaxPageNum = maxMainPageNum;

            // Node1 leaves childNode as it is; the other nodes switch it on.
            if (transform.name != "Node1")
            {
                childNode.SetActive(true);
            }

            // All panels are shown first; the steps below then hide the ones this page doesn't
            // fill.
            for (int i = 0; i < mission.Length; i++)
            {
                mission[i].SetActive(true);
            }

            int dataAssignCount = 0;
            dataAssignCount = 0 + (VIEW_MISSION_COUNT * currentPageNum);
            // Pages 0 to currentMaxPageNum - 1 are filled. A later page hides all five panels, and
            // because its count stays a multiple of 5, the trailing hide step then does nothing.
            if (currentPageNum <= currentMaxPageNum - 1)
            {
                // return only ends the step for the current panel; once the count reaches
                // currentMissionNum, the remaining panels are passed over. The fill takes effect
                // through the components that setMissionPanel writes, not through obj.
                missionPanelList.ForEach(obj =>
                {
                    if (dataAssignCount < currentMissionNum)
                    {
                        obj = setMissionPanel(obj, mainMissionList, mainMissionStringList, dataAssignCount);
                        dataAssignCount++;
                        return;
                    }
                });
            }
            else
            {
                for (int i = 0; i < VIEW_MISSION_COUNT; i++)
                {
                    mission[i].SetActive(false);
                }
            }

            // Hides the panels after the last filled one. On page 2 of 12 missions, panels take
            // missions 10 and 11, the count ends at 12, and 12 % 5 is 2, so mission[2] to
            // mission[4] are hidden.
            if (dataAssignCount % VIEW_MISSION_COUNT > 0)
            {
                for (int i = dataAssignCount % VIEW_MISSION_COUNT; i < VIEW_MISSION_COUNT; i++)
                {
                    mission[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Each panel must have Thum/TextImage, AchievementContent/Icon, TextBox/MissionName,
        /// TextBox/TextArea and a TimeLimit under each of the four TextBox/UnderArea children.
        /// FindChild returns null for a missing name, and the following member access then throws.
        /// </summary>
        public void setMission()
        {
            for (int i = 0; i < mission.Length; i++)
            {
                Dictionary<string, GameObject> missionPanelDic = new Dictionary<string, GameObject>();
                missionPanelDic.Add("Thum", mission[i].transform.FindChild("Thum").gameObject);
                missionPanelDic.Add("TextImage", mission[i].transform.FindChild("Thum").transform.FindChild("TextImage").gameObject);
                missionPanelDic.Add("Icon", mission[i].transform.FindChild("AchievementContent").transform.FindChild("Icon").gameObject);
                missionPanelDic.Add("MissionName", mission[i].transform.FindChild("TextBox").transform.FindChild("MissionName").gameObject);
                missionPanelDic.Add("TextArea", mission[i].transform.FindChild("TextBox").transform.FindChild("TextArea").gameObject);
                missionPanelDic.Add("Charcoal", mission[i].transform.FindChild("TextBox").transform.FindChild("UnderArea").transform.FindChild("Charcoal").transform.FindChild("TimeLimit").gameObject);
                missionPanelDic.Add("Material", mission[i].transform.FindChild("TextBox").gameObject.transform.FindChild("UnderArea").transform.FindChild("Material").transform.FindChild("TimeLimit").gameObject);
                missionPanelDic.Add("CoolingWater", mission[i].transform.FindChild("TextBox").transform.FindChild("UnderArea").transform.FindChild("CoolingWater").transform.FindChild("TimeLimit").gameObject);
                missionPanelDic.Add("Grindstone", mission[i].transform.FindChild("TextBox").transform.FindChild("UnderArea").transform.FindChild("Grindstone").transform.FindChild("TimeLimit").gameObject);
                missionPanelList.Add(missionPanelDic);
            }
            // The lists, counts and maxima must already be stored, because this immediately fills
            // the main page.
            setMainMission();
        }

        //ミッションリスト格納
        public void setDairyList(List<Dictionary<string, int>> iList, List<Dictionary<string, string>> sList)
        {
            // Keeps references to the caller's lists, so later changes to them appear on the next
            // page fill.
            dairyMissionList = iList;
            dairyMissionStringList = sList;
        }

        //ミッションリスト格納
        public void setManthlyList(List<Dictionary<string, int>> iList, List<Dictionary<string, string>> sList)
        {
            manthlyMissionList = iList;
            manthlyMissionStringList = sList;
        }

        //ミッションリスト格納
        public void setMainList(List<Dictionary<string, int>> iList, List<Dictionary<string, string>> sList)
        {
            mainMissionList = iList;
            mainMissionStringList = sList;
        }

        //ページ情報格納
        public void setMaxPageNum(int maxDairyPageNum, int maxMainPageNum, int maxManthlyPageNum)
        {
            // Each value is the page count for its category; a page index at or above it is shown
            // with all panels hidden.
            this.maxDairyPageNum = maxDairyPageNum;
            this.maxMainPageNum = maxMainPageNum;
            this.maxManthlyPageNum = maxManthlyPageNum;
        }

        //ページ情報格納
        public void setMissionNum(int dairyNum, int mainNum, int manthlyNum)
        {
            // Each count must not exceed the length of its lists, since filling indexes them up to
            // count - 1.
            dairyMissionNum = dairyNum;
            mainMissionNum = mainNum;
            manthlyMissionNum = manthlyNum;
        }

        //ミッションリスト割り当て
        private List<Dictionary<string, int>> setIntMissionList()
        {
            // Any other category value falls back to the main list, as setStringMissionList does.
            switch (missionCategory)
            {
                case (MAIN):
                    return mainMissionList;
                case (DAIRY):
                    return dairyMissionList;
                case (MANTHLY):
                    return manthlyMissionList;
                default:
                    return mainMissionList;
            }
        }

        //ミッションリスト割り当て
        private List<Dictionary<string, string>> setStringMissionList()
        {
            switch (missionCategory)
            {
                case (MAIN):
                    return mainMissionStringList;
                case (DAIRY):
                    return dairyMissionStringList;
                case (MANTHLY):
                    return manthlyMissionStringList;
                default:
                    return mainMissionStringList;
            }
        }

        /// <summary>
        /// Writes one mission's data into a panel's components and returns the same lookup. The
        /// indexers throw KeyNotFoundException if a mission dictionary lacks any key read here.
        /// </summary>
        Dictionary<string, GameObject> setMissionPanel(Dictionary<string, GameObject> missionPanel,
                                                        List<Dictionary<string, int>> missionIntList,
                                                        List<Dictionary<string, string>> missionStringList,
                                                        int missionPanelNum)
        {
            // Element 0 goes to the Thum image and element 1 to its TextImage child, so the
            // returned array needs at least two sprites.
            Sprite[] iconSprites = missionTextureSet.getMissionIconTexture(missionIntList[missionPanelNum]["mission_type"]);
            missionPanel["Thum"].GetComponent<Image>().sprite = iconSprites[0];
            missionPanel["TextImage"].GetComponent<Image>().sprite = iconSprites[1];
            Sprite ach = missionTextureSet.getAchievementIcon(missionIntList[missionPanelNum]["status"],
                                                    missionIntList[missionPanelNum]["achievement_rate"]);
            if (ach != NoneSprite)
            {
                missionPanel["Icon"].GetComponent<Image>().enabled = true;
                missionPanel["Icon"].GetComponent<Image>().sprite = ach;
            }
            else
                missionPanel["Icon"].GetComponent<Image>().enabled = false;
            missionPanel["MissionName"].GetComponent<Text>().text = missionStringList[missionPanelNum]["mission_name"];
            missionPanel["TextArea"].GetComponent<Text>().text = missionStringList[missionPanelNum]["mission_caption"];
            // The resource values map to panel entries with different names: steel to Material,
            // coolant to CoolingWater and file to Grindstone.
            missionPanel["Charcoal"].GetComponent<Text>().text = missionIntList[missionPanelNum]["charcoal"].ToString();
            missionPanel["Material"].GetComponent<Text>().text = missionIntList[missionPanelNum]["steel"].ToString();
            missionPanel["CoolingWater"].GetComponent<Text>().text = missionIntList[missionPanelNum]["coolant"].ToString();
            missionPanel["Grindstone"].GetComponent<Text>().text = missionIntList[missionPanelNum]["file"].ToString();
            return missionPanel;
        }

        //表示パネルに詰める情報、ページ数を切り替える
        public void setPageNum(int Num)
        {
            // Only the page changes; the category, count and max page come from the last category
            // call. Before any such call the max page is 0, so every page hides all five panels.
            if (currentPageNum != Num)
            {
                currentPageNum = Num;
            }

            for (int i = 0; i < mission.Length; i++)
            {
                mission[i].SetActive(true);
            }

            // The selectors follow missionCategory, so the same page number can show daily, main
            // or monthly missions.
            List<Dictionary<string, int>> missionList = setIntMissionList();
            List<Dictionary<string, string>> missionStringList = setStringMissionList();

            int dataAssignCount = 0;
            dataAssignCount = 0 + (VIEW_MISSION_COUNT * currentPageNum);
            if (currentPageNum <= currentMaxPageNum - 1)
            {
                missionPanelList.ForEach(obj =>
                {
                    if (dataAssignCount < currentMissionNum)
                    {
                        obj = setMissionPanel(obj, missionList, missionStringList, dataAssignCount);
                        dataAssignCount++;
                        return;
                    }
                });
            }
            else
            {
                for (int i = 0; i < VIEW_MISSION_COUNT; i++)
                {
                    mission[i].SetActive(false);
                }
            }

            if (dataAssignCount % VIEW_MISSION_COUNT > 0)
            {
                for (int i = dataAssignCount % VIEW_MISSION_COUNT; i < VIEW_MISSION_COUNT; i++)
                {
                    mission[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Unlike setMainMission, this takes the page from the caller and always switches childNode
        /// on.
        /// </summary>
        public void setMainPageNum(int Num)
        {
            missionCategory = MAIN;
            currentMissionNum = mainMissionNum;
            currentMaxPageNum = maxMainPageNum;
            currentPageNum = Num;
            childNode.SetActive(true);

            for (int i = 0; i < mission.Length; i++)
            {
                mission[i].SetActive(true);
            }


            int dataAssignCount = 0;
            dataAssignCount = 0 + (VIEW_MISSION_COUNT * currentPageNum);
            if (currentPageNum <= currentMaxPageNum - 1)
            {
                missionPanelList.ForEach(obj =>
                {
                    if (dataAssignCount < currentMissionNum)
                    {
                        obj = setMissionPanel(obj, mainMissionList, mainMissionStringList, dataAssignCount);
                        dataAssignCount++;
                        return;
                    }
                });
            }
            else
            {
                for (int i = 0; i < VIEW_MISSION_COUNT; i++)
                {
                    mission[i].SetActive(false);
                }
            }

            if (dataAssignCount % VIEW_MISSION_COUNT > 0)
            {
                for (int i = dataAssignCount % VIEW_MISSION_COUNT; i < VIEW_MISSION_COUNT; i++)
                {
                    mission[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Same paging routine as setMainPageNum, run over the daily lists, count and max page.
        /// </summary>
        public void setDairyPageNum(int Num)
        {
            missionCategory = DAIRY;
            currentMissionNum = dairyMissionNum;
            currentMaxPageNum = maxDairyPageNum;
            currentPageNum = Num;
            childNode.SetActive(true);

            for (int i = 0; i < mission.Length; i++)
            {
                mission[i].SetActive(true);
            }

            int dataAssignCount = 0;
            dataAssignCount = 0 + (VIEW_MISSION_COUNT * currentPageNum);
            if (currentPageNum <= currentMaxPageNum - 1)
            {
                missionPanelList.ForEach(obj =>
                {
                    if (dataAssignCount < currentMissionNum)
                    {
                        obj = setMissionPanel(obj, dairyMissionList, dairyMissionStringList, dataAssignCount);
                        dataAssignCount++;
                        return;
                    }
                });
            }
            else
            {
                for (int i = 0; i < VIEW_MISSION_COUNT; i++)
                {
                    mission[i].SetActive(false);
                }
            }

            if (dataAssignCount % VIEW_MISSION_COUNT > 0)
            {
                for (int i = dataAssignCount % VIEW_MISSION_COUNT; i < VIEW_MISSION_COUNT; i++)
                {
                    mission[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Same paging routine, run over the monthly lists, count and max page.
        /// </summary>
        public void setManthlyPageNum(int Num)
        {
            missionCategory = MANTHLY;
            currentMissionNum = manthlyMissionNum;
            currentMaxPageNum = maxManthlyPageNum;
            currentPageNum = Num;
            childNode.SetActive(true);

            for (int i = 0; i < mission.Length; i++)
            {
                mission[i].SetActive(true);
            }


            int dataAssignCount = 0;
            dataAssignCount = 0 + (VIEW_MISSION_COUNT * currentPageNum);
            if (currentPageNum <= currentMaxPageNum - 1)
            {
                missionPanelList.ForEach(obj =>
                {
                    if (dataAssignCount < currentMissionNum)
                    {
                        obj = setMissionPanel(obj, manthlyMissionList, manthlyMissionStringList, dataAssignCount);
                        dataAssignCount++;
                        return;
                    }
                });
            }
            else
            {
                for (int i = 0; i < VIEW_MISSION_COUNT; i++)
                {
                    mission[i].SetActive(false);
                }
            }

            if (dataAssignCount % VIEW_MISSION_COUNT > 0)
            {
                for (int i = dataAssignCount % VIEW_MISSION_COUNT; i < VIEW_MISSION_COUNT; i++)
                {
                    mission[i].SetActive(false);
                }
            }
        }
    }
}
