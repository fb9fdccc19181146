/*
 * Reads party and sword state from a LitJson tree and turns it into sortie checks, stat totals and
 * the on/off look of party selection tabs. The tree holds "party" entries keyed by party number
 * text, each with a "status" and "slot" entries that carry a "serial_id", plus "sword" records
 * keyed by serial id. getSwordInfoInt resolves a slot to its sword record and feeds both the
 * totals and getPartyBadStatus, which in turn drives the sortie checks and most of the tab
 * methods. The tab methods find objects tagged SelectablePartyTag, parse each name as a party
 * number and may lower CustomScroll.NodeMaxCount.
 */
using TORVATRA.Game.Touken.Master;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.ViewHelper
{
    /// <summary>
    /// パーティーの状態を保持する
    /// </summary>
    public class PartyData
    {
        /// <summary>
        /// Values of a party's "status" field. getPartyBadStatus treats 0 as an empty party and 2
        /// as a party away on expedition.
        /// </summary>
        public const int NOT_OPEN = 0;
        public const int WAITING = 1;
        public const int EXPEDITION = 2;

        // 出撃不可能理由
        public const int REASON_NONE = 0;
        /// <summary>
        /// Reasons returned by getPartyBadStatus; only the first failing check is reported.
        /// </summary>
        public const int REASON_PARTY_CONQUEST = 1; // 遠征中部隊
        public const int REASON_PARTY_EMPTY = 2; // 未編成部隊
        public const int REASON_STATUS_REPAIR = 3; // 手入れ中
        public const int REASON_STATUS_ADSENCE = 4; // 刀剣不在不良
        public const int REASON_LEADER_INJURY = 5; // 旗手中傷

        /// <summary>
        /// GetTotalRange loops up to this count, while the other slot loops use a literal 6.
        /// </summary>
        public const int MAX_PARTY_SWORD_SLOT_COUNT = 6;
        public const int MAX_PARTY_COUNT = 4;
    }

    /// <summary>
    /// パーティー系の示す内容、判定をここに記述します。
    /// </summary>
    public static class PartyHelper
    {
        /// <summary>
        /// Follows party, then slot, then serial_id, reads that record under "sword" and returns
        /// paramName parsed as an int. The record's own serial_id text must equal the key, or the
        /// result is 0. A serial_id or value that does not parse leaves 0, and any exception while
        /// walking the tree is caught and also gives 0. So 0 cannot tell a missing sword from a
        /// stored zero.
        /// </summary>
        public static int getSwordInfoInt(int PartyNo, int SwordNo, string paramName, JsonData data)
        {
            //出陣部隊の個別刀剣IDを取得
            int serial_id = 0;
            int sword_id = 0;
            int num = 0;

            try
            {
                //出陣部隊の個別刀剣IDを取得
                int.TryParse(data["party"][PartyNo.ToString()]["slot"][SwordNo.ToString()]["serial_id"].ToString(), out serial_id);

                //個別刀剣IDから個別刀剣idを特定
                if (data["sword"][serial_id.ToString()]["serial_id"].ToString() == serial_id.ToString())
                {
                    //個別刀剣idのパラメータを返す
                    int.TryParse(data["sword"][serial_id.ToString()][paramName].ToString(), out num);
                    return num;
                }

            }
            catch (System.Exception)
            {
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Does the same lookup as getSwordInfoInt but returns the raw text of paramName. A failed
        /// lookup or a serial_id mismatch gives an empty string.
        /// </summary>
        public static string getSwordInfoString(int PartyNo, int SwordNo, string paramName, JsonData data)
        {
            int serial_id = 0;
            int sword_id = 0;

            try
            {
                //出陣部隊の個別刀剣IDを取得
                int.TryParse(data["party"][PartyNo.ToString()]["slot"][SwordNo.ToString()]["serial_id"].ToString(), out serial_id);

                //個別刀剣IDから個別刀剣idを特定
                if (data["sword"][serial_id.ToString()]["serial_id"].ToString() == serial_id.ToString())
                {
                    //個別刀剣idのパラメータを返す
                    return data["sword"][serial_id.ToString()][paramName].ToString();
                }
            }
            catch (System.Exception)
            {
                return string.Empty;
            }

            return string.Empty;
        }

        //出陣可能か
        public static int getPartyBadStatus(int PartyNo, JsonData data)
        {
            // Checks run in a fixed order, and the first hit is returned: party status 0, then
            // status 2, then any null slot, then each slot from 1 to 6. Unlike the sword lookups,
            // the party status read here is outside any try block.
            int PartyStatus = 0;

            //party_status	1：待機中(未出陣状態で保存できる状態),2：遠征中
            int.TryParse(data["party"][PartyNo.ToString()]["status"].ToString(), out PartyStatus);

            if (PartyStatus == 0)
            {
                return PartyData.REASON_PARTY_EMPTY;
            }
            if (PartyStatus == 2)
            {
                return PartyData.REASON_PARTY_CONQUEST;
            }
            //6振りいるか
            for (int i = 1; i <= 6; i++)
            {
                // A party must fill all six slots; a null slot counts as an empty party.
                if (data["party"][PartyNo.ToString()]["slot"][i.ToString()] == null)
                {
                    return PartyData.REASON_PARTY_EMPTY;
                }
            }
            for (int i = 1; i <= 6; i++)
            {
                // For each slot, sword status 1 means repair and 2 means absence; only slot 1 is
                // also tested for injury level 3. Slots are visited in order, so an injured leader
                // is reported before a slot 3 in repair. Example: a leader at 20 of 100 hp gives
                // ratio 0.2, which is level 3, so the result is REASON_LEADER_INJURY. A leader at
                // 0 hp is level 4 and is not reported here.
                int sword_status = getSwordInfoInt(PartyNo, i, "status", data);

                if (sword_status == 1)
                {
                    return PartyData.REASON_STATUS_REPAIR;
                }
                else if (sword_status == 2)
                {
                    return PartyData.REASON_STATUS_ADSENCE;
                }
                else if (i == 1 && getInjury(getSwordInfoInt(PartyNo, i, "hp", data), getSwordInfoInt(PartyNo, i, "hp_max", data)) == 3)
                {
                    return PartyData.REASON_LEADER_INJURY;
                }
            }

            return PartyData.REASON_NONE;
        }

        public static bool IsPartySally(int PartyNo, JsonData data)
        {
            if (getPartyBadStatus(PartyNo, data) != PartyData.REASON_NONE) return false;
            // getPartyBadStatus has already found all six slots non-null, so this loop only
            // confirms that at least one slot has a serial_id, stopping at the first one.
            int swordCount = 0;
            for (int i = 1; i <= 6; i++)
            {
                if (data["party"][PartyNo.ToString()]["slot"][i.ToString()]["serial_id"] != null)
                {
                    swordCount++;
                    break;
                }
            }
            if (swordCount == 0) return false;
            
            return true;
        }

        public static bool IsExpeditionPartySally(int PartyNo, JsonData data)
        {
            // Works like IsPartySally, except that a leader injury does not block an expedition;
            // every other bad status does.
            int status = getPartyBadStatus(PartyNo, data);
            if (status == PartyData.REASON_PARTY_CONQUEST ||
                status == PartyData.REASON_PARTY_EMPTY ||
                status == PartyData.REASON_STATUS_REPAIR ||
                status == PartyData.REASON_STATUS_ADSENCE)
                return false;
            int swordCount = 0;
            for (int i = 1; i <= 6; i++)
            {
                if (data["party"][PartyNo.ToString()]["slot"][i.ToString()]["serial_id"] != null)
                {
                    swordCount++;
                    break;
                }
            }
            if (swordCount == 0) return false;
            return true;
        }

        // repaire判定
        public static bool CheckPartyRepair(int PartyNo, JsonData data)
        {
            // Walks the party's slot entries by position against each "repair" entry. It returns
            // true at the first slot whose serial_id text equals a sword_serial_id, and an empty
            // repair list gives false.
            for (int i = 0; i < data["party"][PartyNo.ToString()]["slot"].Count; i++)
            {
                for (int j = 0; j < data["repair"].Count; j++)
                {
                    if (data["party"][PartyNo.ToString()]["slot"][i]["serial_id"] != null && data["party"][PartyNo.ToString()]["slot"][i]["serial_id"].ToString() == data["repair"][j]["sword_serial_id"].ToString())
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps hp over hp_max to a damage level using the thresholds 0.9, 0.65 and 0.31. For
        /// example, 95/100 gives 0, 70/100 gives 1, 40/100 gives 2, 30/100 gives 3, and exactly 0
        /// gives 4. Ratios that match no branch, such as negative hp or 0/0 (NaN), fall back to 0.
        /// </summary>
        public static int getInjury(int Hp, int Hp_max)
        {
            //０：無傷
            //１：ちょとき
            //２：半分くらい
            //３：大破
            //４：ぼろぼろ、体力表示なし

            float c = (float)Hp / (float)Hp_max;


            int num = 0;
            if (c >= 0.9f)
            {
                //無傷
                num = 0;
            }
            else if (c >= 0.65f)
            {
                //ちょび傷
                num = 1;
            }
            else if (c >= 0.31f)
            {
                //半分くらい
                num = 2;
            }
            else if (c > 0)
            {
                //大破
                num = 3;
            }
            else if (c == 0)
            {
                //ぼろぼろ
                num = 4;
            }
            return num;
        }

        // party全部の値を足す
        public static int GetTotalHp(int PartyNo, JsonData data)
        {
            return GetTotalSwordProperty(PartyNo, "hp", data);
        }
        public static int GetTotalAtk(int PartyNo, JsonData data)
        {
            return GetTotalSwordProperty(PartyNo, "atk", data);
        }
        public static int GetTotalDef(int PartyNo, JsonData data)
        {
            return GetTotalSwordProperty(PartyNo, "def", data);
        }
        public static int GetTotalMobile(int PartyNo, JsonData data)
        {
            return GetTotalSwordProperty(PartyNo, "mobile", data);
        }
        public static int GetTotalBack(int PartyNo, JsonData data)
        {
            return GetTotalSwordProperty(PartyNo, "back", data);
        }
        public static int GetTotalLoyalties(int PartyNo, JsonData data)
        {
            return GetTotalSwordProperty(PartyNo, "loyalties", data);
        }
        public static int GetTotalScout(int PartyNo, JsonData data)
        {
            return GetTotalSwordProperty(PartyNo, "scout", data);
        }
        public static int GetTotalHide(int PartyNo, JsonData data)
        {
            return GetTotalSwordProperty(PartyNo, "hide", data);
        }

        /// <summary>
        /// Adds the property over slots 1 to 6 through getSwordInfoInt, so missing swords and
        /// unparsable values add 0. The GetTotal* wrappers above only fix the property name.
        /// </summary>
        public static int GetTotalSwordProperty(int PartyNo, string PropertyName, JsonData data)
        {
            // party内すべての値をとってきて足して返す

            int total = 0;

            for (int i = 1; i <= 6; ++i)
            {
                int sword_value = getSwordInfoInt(PartyNo, i, PropertyName, data);
                total += sword_value;
            }

            return total;
        }
        /// <summary>
        /// 合計射程　
        /// </summary>
        public static int GetTotalRange(int PartyId,JsonData data)
        {
            int result=0;
            for (int i = 1; i <= PartyData.MAX_PARTY_SWORD_SLOT_COUNT; i++)
            {

                // Uses the sword record's sword_id and skips the slot when it is 0, which
                // getSwordInfoInt also returns on failure. The Type from SwordMasterTable is then
                // converted; for example, types 5, 5 and 7 give 3 + 3 + 6 = 12.
                int sword_id=getSwordInfoInt(PartyId, i, "sword_id", data);
                if (sword_id != 0)
                {
                    result += changeRangeToValue(SwordMasterTable.getData(sword_id).Type);
                }
            }


            return result;
        }

        /// <summary>
        /// 射程
        /// </summary>
        public static int changeRangeToValue(int type)
        {
            // Types 1 to 4 and type 6 give 1, type 5 gives 3, type 7 gives 6, and any other type
            // gives 0.
            int result=0;
            if (type == 1 || type == 2 || type == 3 || type == 4)
            {
                result = 1;
            }
            else if (type == 5)
            {
                result = 3;
            }
            else if (type == 6)
            {
                result = 1;
            }
            else if (type == 7)
            {
                result = 6;
            }
            return result;
        }

        /// <summary>
        /// 部隊編成などで、どの部隊が出陣できるかを表示する
        /// </summary>
        public static void setPartySelectTab(JsonData party_data, GameObject party_selectScroll, SetPartySelectTabCallBack callback)
        {
            // FindGameObjectsWithTag returns only active objects, and each tab name must parse as
            // an int or int.Parse throws below.
            GameObject[] tabObj = GameObject.FindGameObjectsWithTag("SelectablePartyTag");
            
            int maxTabCount = party_selectScroll.GetComponent<CustomScroll>().NodeMaxCount;
            foreach (GameObject playerTab in tabObj)
            {
                string vname = playerTab.name.ToString();
                // Every tab is first reset to on, with the callback told true, before its party is
                // checked. A tab switched off by an earlier call therefore comes back once its
                // party recovers.
                callback(playerTab, true);
                playerTab.transform.FindChild("Background").gameObject.SetActive(true);
                playerTab.transform.FindChild("TextContent").gameObject.SetActive(true);
                playerTab.transform.FindChild("OffBackground").gameObject.SetActive(false);
                playerTab.transform.FindChild("OffTextContent").gameObject.SetActive(false);
                // A tab is switched off when the party has any bad status
                // (REASON_NONE is 0).
                if (getPartyBadStatus(int.Parse(vname), party_data) != PartyData.REASON_NONE)
                {
                    callback(playerTab, false);
                    playerTab.transform.FindChild("Background").gameObject.SetActive(false);
                    playerTab.transform.FindChild("TextContent").gameObject.SetActive(false);
                    playerTab.transform.FindChild("OffBackground").gameObject.SetActive(true);
                    playerTab.transform.FindChild("OffTextContent").gameObject.SetActive(true);

                    // A switched-off tab named 2, 3 or 4 caps the count at 0, 1 or 2. The count
                    // only ever drops, so the lowest cap wins whatever order the tabs arrive in;
                    // for example, a count of 3 with parties 3 and 4 off ends at 1. A switched-off
                    // tab named 1 leaves the count unchanged.
                    if (vname == "2" && maxTabCount > 0)
                        maxTabCount = 0;
                    if (vname == "3" && maxTabCount > 1)
                        maxTabCount = 1;
                    if (vname == "4" && maxTabCount > 2)
                        maxTabCount = 2;
                }
            }

            party_selectScroll.GetComponent<CustomScroll>().InitScroll();
            party_selectScroll.GetComponent<CustomScroll>().NodeMaxCount = maxTabCount;
        }

        /// <summary>
        /// Unlike setPartySelectTab, only a party status of 0 switches a tab off. The status is
        /// read straight from the data rather than through getPartyBadStatus, so parties that are
        /// away or have swords in repair stay selectable. A switched-off tab's Toggle is also made
        /// non-interactable.
        /// </summary>
        public static void setExpedtionPartySelectTab(JsonData party_data, GameObject party_selectScroll , SetPartySelectTabCallBack callback)
        {
            GameObject[] tabObj = GameObject.FindGameObjectsWithTag("SelectablePartyTag");
            int maxTabCount = party_selectScroll.GetComponent<CustomScroll>().NodeMaxCount;
            foreach (GameObject playerTab in tabObj)
            {
                string vname = playerTab.name.ToString();
                callback(playerTab, true);
                playerTab.transform.FindChild("Background").gameObject.SetActive(true);
                playerTab.transform.FindChild("TextContent").gameObject.SetActive(true);
                playerTab.transform.FindChild("OffBackground").gameObject.SetActive(false);
                playerTab.transform.FindChild("OffTextContent").gameObject.SetActive(false);

                //party_status	1：待機中(未出陣状態で保存できる状態),2：遠征中
                int PartyStatus = 0;
                int.TryParse(party_data["party"][vname]["status"].ToString(), out PartyStatus);

                if (PartyStatus == 0)
                {
                    callback(playerTab, false);
                    playerTab.transform.FindChild("Background").gameObject.SetActive(false);
                    playerTab.transform.FindChild("TextContent").gameObject.SetActive(false);
                    playerTab.transform.FindChild("OffBackground").gameObject.SetActive(true);
                    playerTab.transform.FindChild("OffTextContent").gameObject.SetActive(true);

                    playerTab.GetComponent<Toggle>().interactable = false;
                    
                    if (vname == "2" && maxTabCount > 0)
                        maxTabCount = 0;
                    if (vname == "3" && maxTabCount > 1)
                        maxTabCount = 1;
                    if (vname == "4" && maxTabCount > 2)
                        maxTabCount = 2;
                }
            }

            party_selectScroll.GetComponent<CustomScroll>().InitScroll();
            party_selectScroll.GetComponent<CustomScroll>().NodeMaxCount = maxTabCount;
        }

        /// <summary>
        /// 遠征結果用のパーティタブ制御
        /// </summary>
        public static void UpdataExpeditionTab(JsonData party_data, GameObject party_selectScroll, int PartyNum)
        {
            // 対象部隊の遠征状態を調べる
            int party_status = 0;
            int.TryParse(party_data["party"][PartyNum.ToString()]["status"].ToString(), out party_status);


            GameObject[] tabObj = GameObject.FindGameObjectsWithTag("SelectablePartyTag");
            foreach (GameObject playerTab in tabObj)
            {
                string partyName = playerTab.name.ToString();
                playerTab.transform.FindChild("Background").gameObject.SetActive(true);
                playerTab.transform.FindChild("TextContent").gameObject.SetActive(true);
                playerTab.transform.FindChild("OffBackground").gameObject.SetActive(false);
                playerTab.transform.FindChild("OffTextContent").gameObject.SetActive(false);

                // Tabs are reset to on and then switched off for expedition, empty, repair or
                // absence; a leader injury leaves a tab on. No callback is called, and the scroll
                // count is not changed.
                if (getPartyBadStatus(int.Parse(partyName), party_data) == PartyData.REASON_PARTY_CONQUEST
                    || getPartyBadStatus(int.Parse(partyName), party_data) == PartyData.REASON_PARTY_EMPTY
                    || getPartyBadStatus(int.Parse(partyName), party_data) == PartyData.REASON_STATUS_REPAIR
                    || getPartyBadStatus(int.Parse(partyName), party_data) == PartyData.REASON_STATUS_ADSENCE)
                {
                    playerTab.transform.FindChild("Background").gameObject.SetActive(false);
                    playerTab.transform.FindChild("TextContent").gameObject.SetActive(false);
                    playerTab.transform.FindChild("OffBackground").gameObject.SetActive(true);
                    playerTab.transform.FindChild("OffTextContent").gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Shows the normal Background and TextContent children and hides their Off counterparts.
        /// All four children must exist, because FindChild's result is used directly.
        /// </summary>
        public static void SetTabOn(GameObject tab)
        {
            tab.transform.FindChild("Background").gameObject.SetActive(true);
            tab.transform.FindChild("TextContent").gameObject.SetActive(true);
            tab.transform.FindChild("OffBackground").gameObject.SetActive(false);
            tab.transform.FindChild("OffTextContent").gameObject.SetActive(false);
        }

        /// <summary>
        /// Does the reverse of SetTabOn.
        /// </summary>
        public static void SetTabOff(GameObject tab)
        {
            tab.transform.FindChild("Background").gameObject.SetActive(false);
            tab.transform.FindChild("TextContent").gameObject.SetActive(false);
            tab.transform.FindChild("OffBackground").gameObject.SetActive(true);
            tab.transform.FindChild("OffTextContent").gameObject.SetActive(true);
        }

        public static void SetTabStatusByScroll(int page, GameObject PartyTabObjs)
        {
            // page is a zero-based child index of PartyTabObjs. The tab at that index is turned
            // on, and its TabEvent has interactable set to false.
            PartyTabObjs.transform.GetChild(page).GetComponent<Toggle>().isOn = true;

            if (PartyTabObjs.transform.GetChild(page).GetComponent<Toggle>().isOn)
            {
                PartyTabObjs.transform.GetChild(page).GetComponent<TabEvent>().interactable = false;
            }

            for (int i = 0; i < PartyTabObjs.transform.childCount; i++)
            {
            }
        }

        /// <summary>
        /// クエストの部隊選択画面で、出陣出来ない部隊が出ないようにする
        /// </summary>
        public static void setQuestPartySelectTab(JsonData party_data, GameObject party_selectScroll, SetPartySelectTabCallBack callback)
        {
            GameObject[] tabObj = GameObject.FindGameObjectsWithTag("SelectablePartyTag");
            int maxTabCount = party_selectScroll.GetComponent<CustomScroll>().NodeMaxCount;
            foreach (GameObject playerTab in tabObj)
            {
                string vname = playerTab.name.ToString();
                callback(playerTab, true);
                SetTabOn(playerTab);

                // Only REASON_PARTY_EMPTY switches a tab off; a party that cannot sortie for any
                // other reason stays on.
                int result = getPartyBadStatus(int.Parse(vname), party_data);

                if (result != PartyData.REASON_NONE)
                {
                    if (result == PartyData.REASON_PARTY_EMPTY)
                    {
                        callback(playerTab, false);
                        SetTabOff(playerTab);
                    }

                    // Any bad status caps the count at max_party minus one, taken from
                    // ConfManager's player data rather than from the tab's own name. For example,
                    // max_party 2 with a count of 3 gives 1. A max_party outside 1 to 4 leaves the
                    // count unchanged.
                    if (ConfManager.Instance.PlayerData.max_party == 1 && maxTabCount > 0)
                        maxTabCount = 0;
                    if (ConfManager.Instance.PlayerData.max_party == 2 && maxTabCount > 1)
                        maxTabCount = 1;
                    if (ConfManager.Instance.PlayerData.max_party == 3 && maxTabCount > 2)
                        maxTabCount = 2;
                    if (ConfManager.Instance.PlayerData.max_party == 4 && maxTabCount > 3)
                        maxTabCount = 3;
                }
            }

            party_selectScroll.GetComponent<CustomScroll>().InitScroll();
            party_selectScroll.GetComponent<CustomScroll>().NodeMaxCount = maxTabCount;
        }

        public static JsonData getSwordJson(int PartyNo, int SwordNo, JsonData data)
        {
            //出陣部隊の個別刀剣IDを取得
            int serial_id = 0;
            int sword_id = 0;
            int num = 0;

            //出陣部隊の個別刀剣IDを取得
            int.TryParse(data["party"][PartyNo.ToString()]["slot"][SwordNo.ToString()]["serial_id"].ToString(), out serial_id);

            // There is no try block here. A serial_id that does not parse leaves 0, so the record
            // under key "0" is read.
            return data["sword"][serial_id.ToString()];
        }

        /// <summary>
        /// Called for each tab with true when the tab is reset on, and again with false if it is
        /// then switched off.
        /// </summary>
        public delegate void SetPartySelectTabCallBack(GameObject gobj, bool ret);

    }
}
