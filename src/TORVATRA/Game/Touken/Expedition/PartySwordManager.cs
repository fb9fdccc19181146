using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using TORVATRA.Game.Touken.Formation;
using TORVATRA.Game.Touken.Master;
using TORVATRA.Game.Touken.ViewHelper;
using LitJson;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Expedition
{
    /// <summary>
    /// Callers set JsonDataString (plus enemyResultJsonString for enemy views), party_no and the
    /// mode flags, then call one public entry method. Each entry method parses the strings again
    /// into data, so any edit made to the parsed JsonData does not survive the next call.
    /// </summary>
    public class PartySwordManager : TORVATRAMonoBehaviour
    {
        /// <summary>
        /// Parsed party JSON, overwritten by every entry method. The methods read both
        /// data["party"][party_no]["slot"][n] and data["party"]["slot"][n], depending on the mode,
        /// so the expected shape depends on which entry method and flags are used.
        /// </summary>
        public JsonData data;
        /// <summary>
        /// Parsed enemy-side JSON. ResultSetPartyInfo never parses it itself, so if that method is
        /// called directly with getSwordIdFromEnemyInfo true, it reads whatever an earlier
        /// SetPartyInfo or ResultSetEnemyPartyInfo call left here.
        /// </summary>
        public JsonData enemyResultdata;
        /// <summary>
        /// Key of the party under data["party"] for the plain and expedition layouts. It is also
        /// passed to the thumbnail and fatigue helpers.
        /// </summary>
        public int party_no;
        public string JsonDataString;
        public string enemyResultJsonString;
        /// <summary>
        /// Slot icons in display order. Each icon needs a child named ThumContent that carries a
        /// FormationStatus. ResultSetPartyInfo, ResultSetEnemyPartyInfo and ClearScroll index up to
        /// position 5, so the array needs at least six entries.
        /// </summary>
        public GameObject[] partyIcons;
        public SwordInfoSprite mSwordInfo;
        /// <summary>
        /// Expedition mode: HP is read from data["sword"] by serial id, empty slots deactivate the
        /// whole icon, and the status icon is forced to mDamage index 5.
        /// </summary>
        public bool expedetion = false;
        /// <summary>
        /// In SetPartyInfo, this reroutes to the packed ResultSetPartyInfo unless the enemy flag is
        /// passed. Elsewhere it selects SetSwordThumnailForBattle, which uses the real HP values.
        /// </summary>
        public bool battleResult = false;
        /// <summary>
        /// The swordExpN fields are read by reflection as "swordExp" + slot number, so these six
        /// names must stay as written. If a name changes, GetField returns null and the following
        /// GetValue call throws.
        /// </summary>
        public GameObject swordExp1;
        public GameObject swordExp2;
        public GameObject swordExp3;
        public GameObject swordExp4;
        public GameObject swordExp5;
        public GameObject swordExp6;
        /// <summary>
        /// Looked up as "swordGetExp" + number; shows the slot's get_exp text. For empty slots, the
        /// text is cleared and, in most paths, the parent object is hidden.
        /// </summary>
        public GameObject swordGetExp1;
        public GameObject swordGetExp2;
        public GameObject swordGetExp3;
        public GameObject swordGetExp4;
        public GameObject swordGetExp5;
        public GameObject swordGetExp6;
        /// <summary>
        /// Looked up as "sword" + number + "Destroyed"; receives the marker text when the slot's hp
        /// field is the string "0", otherwise an empty string.
        /// </summary>
        public GameObject sword1Destroyed;
        public GameObject sword2Destroyed;
        public GameObject sword3Destroyed;
        public GameObject sword4Destroyed;
        public GameObject sword5Destroyed;
        public GameObject sword6Destroyed;

        /// <summary>
        /// Assigned only in setExpeditionScroll from ToukenAppServerRequest.examFlag, and false
        /// until then. When true, every slot-filling method skips the injury variants and draws the
        /// plain portrait with mSwordId and mRNo set.
        /// </summary>
        private bool examFlag;
        /// <summary>
        /// Levels below this show the exp still needed for the next level; a level of 99 or more
        /// shows "0" instead of looking up level + 1.
        /// </summary>
        private int SWORD_MAX_LEVEL = 99;

        public void OnEnable()
        {
        }
        /// <summary>
        /// Slot n always lands on partyIcons[n - 1], with no packing. The source of serial_id and
        /// sword_id depends on the flags: with no flags, data["party"][party_no]["slot"] and
        /// data["sword"]; with only the enemy flag, data["party"][n]; in expedition mode, the
        /// party_no path; otherwise, data["party"]["slot"][n] for both ids.
        /// </summary>
        public void SetPartyInfo(bool getSwordIdFromPartyInfo = false, bool getSwordIdFromEnemyInfo = false)
        {
            // The sprite set is fetched from the ConfSwordSpriteManager singleton on each call, so
            // it must exist before any entry method runs.
            mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;
            this.data = JsonMapper.ToObject(JsonDataString);
            if (getSwordIdFromEnemyInfo)
            {
                this.enemyResultdata = JsonMapper.ToObject(this.enemyResultJsonString);
            }
            // This must run after data is parsed. ResultSetPartyInfo parses JsonDataString again
            // itself and gets the enemy flag as false.
            if (battleResult && !getSwordIdFromEnemyInfo)
            {
                ResultSetPartyInfo(getSwordIdFromPartyInfo, getSwordIdFromEnemyInfo);
                return;
            }
            // 1-based slot number, used both as the JSON key and as the suffix for the reflected
            // field names.
            int partyMemberNo = 1;
            foreach (GameObject icon in partyIcons)
            {
                // Icons past the sixth are never touched: partyMemberNo only advances inside this
                // block, so it stays at 7 for them.
                if (partyMemberNo <= 6)
                {
                    int serial_id = 0;
                    int sword_id = 0;
                    bool skipFlag = false;
                    // Branch order matters. The first two branches only apply outside expedition
                    // mode; expedetion wins over both arguments; and passing both arguments
                    // without expedition falls through to the last branch.
                    if (!expedetion && !getSwordIdFromPartyInfo && !getSwordIdFromEnemyInfo)
                    {
                        serial_id = int.Parse(data["party"][party_no.ToString()]["slot"][partyMemberNo.ToString()]["serial_id"].ToString());
                        sword_id = int.Parse(data["sword"][serial_id.ToString()]["sword_id"].ToString());
                    }
                    else if (!expedetion && !getSwordIdFromPartyInfo && getSwordIdFromEnemyInfo != false)
                    {
                        // Here data["party"] is keyed directly by slot number. A missing key means
                        // an empty enemy-view slot: its portrait and texts are blanked but its
                        // parent icon stays active.
                        if (data["party"].Contains(partyMemberNo.ToString()))
                        {
                            sword_id = int.Parse(data["party"][partyMemberNo.ToString()]["sword_id"].ToString());
                        }
                        else
                        {
                            // This blanking does not hide the parent object, unlike the skip path
                            // further down.
                            GameObject ThumContent = icon.transform.FindChild("ThumContent").gameObject;
                            ThumContent.SetActive(false);
                            if (ThumContent.GetComponent<FormationStatus>().mCharaName != null)
                            {
                                ThumContent.GetComponent<FormationStatus>().mCharaName.text = String.Empty;
                            }

                            // The field name is built from the slot number; for slot 3 it resolves
                            // to sword3Destroyed.
                            GameObject sword1DestroyedTxt = GetType().GetField("sword" + partyMemberNo.ToString() + "Destroyed").GetValue(this) as GameObject;
                            if (sword1DestroyedTxt != null)
                            {
                                sword1DestroyedTxt.GetComponent<Text>().text = String.Empty;
                            }
                            GameObject swordGetExp1Txt = GetType().GetField("swordGetExp" + partyMemberNo.ToString()).GetValue(this) as GameObject;
                            if (swordGetExp1Txt != null)
                            {
                                swordGetExp1Txt.GetComponent<Text>().text = String.Empty;
                            }
                            // Marks the slot as blank so the shared rendering block below is
                            // skipped.
                            skipFlag = true;
                        }
                    }
                    else if (expedetion)
                    {
                        // A null serial_id marks the slot as empty in expedition data. The whole
                        // icon is deactivated, which ClearScroll later undoes.
                        if (data["party"][this.party_no.ToString()]["slot"][partyMemberNo.ToString()]["serial_id"] != null)
                        {
                            serial_id = int.Parse(data["party"][party_no.ToString()]["slot"][partyMemberNo.ToString()]["serial_id"].ToString());
                            sword_id = int.Parse(data["sword"][serial_id.ToString()]["sword_id"].ToString());
                        }
                        else
                        {
                            skipFlag = true;
                            icon.SetActive(false);
                        }
                    }
                    else
                    {
                        // Party-info mode reads ids from the flat data["party"]["slot"] map; a
                        // missing slot key only sets skipFlag.
                        if (data["party"]["slot"].Contains(partyMemberNo.ToString()))
                        {
                            serial_id = int.Parse(data["party"]["slot"][partyMemberNo.ToString()]["serial_id"].ToString());
                            sword_id = int.Parse(data["party"]["slot"][partyMemberNo.ToString()]["sword_id"].ToString());
                        }
                        else
                        {
                            skipFlag = true;
                        }
                    }

                    // Shared rendering for a filled slot: HP source, portrait variant, labels, exp
                    // texts, destroyed marker, status icon, then the type icons.
                    if (!skipFlag)
                    {
                        int HP = 0;
                        int HP_MAX = 0;
                        // Outside expedition mode, HP comes from the party slot, or from
                        // enemyResultdata when the enemy flag is set. In expedition mode it comes
                        // from the sword record keyed by serial_id.
                        if (!expedetion)
                        {
                            if (!getSwordIdFromEnemyInfo)
                            {
                                HP = int.Parse(data["party"]["slot"][partyMemberNo.ToString()]["hp"].ToString());
                                HP_MAX = int.Parse(data["party"]["slot"][partyMemberNo.ToString()]["hp_max"].ToString());
                            }
                            else
                            {
                                HP = int.Parse(enemyResultdata["party"]["slot"][partyMemberNo.ToString()]["hp"].ToString());
                                HP_MAX = int.Parse(enemyResultdata["party"]["slot"][partyMemberNo.ToString()]["hp_max"].ToString());
                            }
                        }
                        else
                        {
                            HP = int.Parse(data["sword"][serial_id.ToString()]["hp"].ToString());
                            HP_MAX = int.Parse(data["sword"][serial_id.ToString()]["hp_max"].ToString());
                        }

                        GameObject ThumContent = icon.transform.FindChild("ThumContent").gameObject;
                        // Portrait choice. examFlag overrides everything; injury grade 4 and above
                        // uses the (false, true, false) variant; grades 2 and 3 use the (true,
                        // false, false) variant; lower grades use the plain image. For example,
                        // grade 3 fails the first test and matches the second.
                        if (examFlag)
                        {
                            ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id);
                            ThumContent.GetComponent<FormationStatus>().mSwordId = sword_id;
                            ThumContent.GetComponent<FormationStatus>().mRNo = 1;
                        }
                        else if (PartyHelper.getInjury(HP, HP_MAX) >= 4)
                        {
                            ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id, false, true, false);
                        }
                        else if (PartyHelper.getInjury(HP, HP_MAX) >= 2)
                        {
                            ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id, true, false, false);
                        }
                        else if (!getSwordIdFromEnemyInfo)
                        {
                            ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id);
                            ThumContent.GetComponent<FormationStatus>().mSwordId = sword_id;
                            ThumContent.GetComponent<FormationStatus>().mRNo = 1;
                        }
                        else
                        {
                            ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id);
                        }

                        if (ThumContent.GetComponent<FormationStatus>().mCharaName != null)
                        {
                            ThumContent.GetComponent<FormationStatus>().mCharaName.text = SwordMasterTable.getData(sword_id).Name;
                        }
                        if (ThumContent.GetComponent<FormationStatus>().mCharaBack != null)
                        {
                            // Rarity is 1-based: rarity 1 uses mCharaBack[0] and rarity 5 uses
                            // mCharaBack[4], so the array needs an entry for every rarity that can
                            // appear.
                            ThumContent.GetComponent<FormationStatus>().mCharaBack.sprite =
                                mSwordInfo.mCharaBack[SwordMasterTable.getData(sword_id).Rarity - 1];
                        }
                        if (ThumContent.GetComponent<FormationStatus>().mLv != null)
                        {
                            // The level always comes from data["party"]["slot"][n], in every mode
                            // including expedition.
                            ThumContent.GetComponent<FormationStatus>().mLv.text = data["party"]["slot"][partyMemberNo.ToString()]["level"].ToString();
                        }
                        GameObject swordExp = GetType().GetField("swordExp" + partyMemberNo.ToString()).GetValue(this) as GameObject;
                        if (swordExp != null)
                        {
                            // Exp to next level = Sword_exp of the SwordLevelMasterTable row for
                            // (level + 1, the sword's Grow_type) minus the current exp. For
                            // example, level 10, a row value of 1200 and exp 1000 give "200".
                            int level = int.Parse(data["party"]["slot"][partyMemberNo.ToString()]["level"].ToString());
                            if (level < SWORD_MAX_LEVEL)
                            {
                                swordExp.GetComponent<Text>().text =
                                    (SwordLevelMasterTable.getData(level + 1, SwordMasterTable.getData(sword_id).Grow_type).Sword_exp
                                    - int.Parse(data["party"]["slot"][partyMemberNo.ToString()]["exp"].ToString())).ToString();
                            }
                            else
                            {
                                swordExp.GetComponent<Text>().text = "0";
                            }
                        }

                        GameObject swordDestroyedTxt = GetType().GetField("sword" + partyMemberNo.ToString() + "Destroyed").GetValue(this) as GameObject;
                        if (swordDestroyedTxt != null)
                        {
                            // The check is an exact string comparison against "0". The own-party
                            // view checks data, and the enemy view checks enemyResultdata for the
                            // same slot.
                            if (!getSwordIdFromEnemyInfo && data["party"]["slot"][partyMemberNo.ToString()]["hp"].ToString() == "0")
                            {
                                swordDestroyedTxt.GetComponent<Text>().text = "【破壊】";
                            }
                            else if (getSwordIdFromEnemyInfo && enemyResultdata["party"]["slot"][partyMemberNo.ToString()]["hp"].ToString() == "0")
                            {
                                swordDestroyedTxt.GetComponent<Text>().text = "【破壊】";
                            }
                            else {
                                swordDestroyedTxt.GetComponent<Text>().text = String.Empty;
                            }
                        }
                        GameObject swordGetExp = GetType().GetField("swordGetExp" + partyMemberNo.ToString()).GetValue(this) as GameObject;
                        if (swordGetExp != null)
                        {
                            // get_exp is copied as the raw JSON text, without parsing.
                            swordGetExp.GetComponent<Text>().text = data["party"]["slot"][partyMemberNo.ToString()]["get_exp"].ToString();
                        }

                        // Outside expedition, the status icon goes through SetSwordStatusIcon,
                        // which toggles the object's active state. In expedition mode only the
                        // Image component is enabled and set to mDamage index 5, so a StatusIcon
                        // object deactivated earlier stays inactive.
                        if (!expedetion && !battleResult)
                        {
                            SetSwordThumnail(party_no, partyMemberNo, ThumContent);
                        }
                        else if (!expedetion && battleResult)
                        {
                            SetSwordThumnailForBattle(party_no, partyMemberNo, ThumContent, HP, HP_MAX);
                        }
                        else if (expedetion)
                        {
                            GameObject StatusIconObject = ThumContent.transform.FindChild("StatusIcon").gameObject;
                            StatusIconObject.GetComponent<Image>().enabled = true;
                            StatusIconObject.GetComponent<Image>().sprite = mSwordInfo.mDamage[2 + 3];
                        }
                        // The type name sprite is indexed by Type and the type background by
                        // Rarity; both read SwordMasterTable.
                        SetSwordTypeNameIcon(sword_id, ThumContent);
                        SetSwordTypeIcon(sword_id, ThumContent);
                    }
                    else
                    {
                        // An empty slot hides its portrait. When the portrait has a name label,
                        // its parent is hidden too, and the get-exp text's parent is hidden as
                        // well.
                        GameObject ThumContent = icon.transform.FindChild("ThumContent").gameObject;
                        if (ThumContent != null)
                        {
                            ThumContent.SetActive(false);

                            if (ThumContent.GetComponent<FormationStatus>().mCharaName != null)
                            {
                                ThumContent.GetComponent<FormationStatus>().mCharaName.text = String.Empty;
                                ThumContent.transform.parent.gameObject.SetActive(false);
                            }
                        }
                        
                        GameObject sword1DestroyedTxt = GetType().GetField("sword" + partyMemberNo.ToString() + "Destroyed").GetValue(this) as GameObject;
                        if (sword1DestroyedTxt != null)
                        {
                            sword1DestroyedTxt.GetComponent<Text>().text = string.Empty;
                        }
                        GameObject swordGetExp1Txt = GetType().GetField("swordGetExp" + partyMemberNo.ToString()).GetValue(this) as GameObject;

                        if (swordGetExp1Txt != null)
                        {
                            swordGetExp1Txt.GetComponent<Text>().text = string.Empty;
                            swordGetExp1Txt.transform.parent.gameObject.SetActive(false);
                        }
                    }
                    partyMemberNo++;
                }
            }
        }

        /// <summary>
        /// Packs slots. The k-th key of data["party"]["slot"], in the order the dictionary yields
        /// them, is drawn on partyIcons[k - 1] with field suffix k, while the key itself is used
        /// for JSON lookups and the thumbnail calls. For example, keys "1" and "3" put slot 3 on
        /// the second icon, using swordExp2. Only suffixes 1 to 6 exist as fields, so at most six
        /// keys are expected.
        /// </summary>
        public void ResultSetPartyInfo(bool getSwordIdFromPartyInfo = false, bool getSwordIdFromEnemyInfo = false)
        {
            mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;
            // Parses JsonDataString again even when SetPartyInfo has just done so; enemyResultdata
            // is left as it is.
            this.data = JsonMapper.ToObject(JsonDataString);
            int partyMemberNo = 1;
            foreach (string slotNo in ((System.Collections.IDictionary)this.data["party"]["slot"]).Keys)
            {
                int serial_id = 0;
                int sword_id = 0;
                bool skipFlag = false;
                serial_id = int.Parse(data["party"]["slot"][slotNo]["serial_id"].ToString());
                sword_id = int.Parse(data["party"]["slot"][slotNo]["sword_id"].ToString());

                if (!skipFlag)
                {
                    int HP = 0;
                    int HP_MAX = 0;
                    // In expedition mode HP and HP_MAX stay 0, and so does everything derived from
                    // them below.
                    if (!expedetion)
                    {
                        if (!getSwordIdFromEnemyInfo)
                        {
                            HP = int.Parse(data["party"]["slot"][slotNo]["hp"].ToString());
                            HP_MAX = int.Parse(data["party"]["slot"][slotNo]["hp_max"].ToString());
                        }
                        else
                        {
                            HP = int.Parse(enemyResultdata["party"]["slot"][slotNo]["hp"].ToString());
                            HP_MAX = int.Parse(enemyResultdata["party"]["slot"][slotNo]["hp_max"].ToString());
                        }
                    }

                    GameObject ThumContent = partyIcons[partyMemberNo - 1].transform.FindChild("ThumContent").gameObject;
                    // The enemy flag limits the choice here: with getSwordIdFromEnemyInfo true,
                    // every case except examFlag reaches the final branch, which draws the plain
                    // image without setting mSwordId or mRNo. Grade 4 and above is also skipped in
                    // expedition mode.
                    if (examFlag)
                    {
                        ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id);
                        ThumContent.GetComponent<FormationStatus>().mSwordId = sword_id;
                        ThumContent.GetComponent<FormationStatus>().mRNo = 1;
                    }
                    else if (!expedetion && !getSwordIdFromEnemyInfo && PartyHelper.getInjury(HP, HP_MAX) >= 4)
                    {
                        ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id, false, true, false);
                    }
                    else if (!getSwordIdFromEnemyInfo && PartyHelper.getInjury(HP, HP_MAX) >= 2)
                    {
                        ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id, true, false, false);
                    }
                    else if (!getSwordIdFromEnemyInfo)
                    {
                        ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id);
                        ThumContent.GetComponent<FormationStatus>().mSwordId = sword_id;
                        ThumContent.GetComponent<FormationStatus>().mRNo = 1;
                    }
                    else
                    {
                        ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id);
                    }

                    if (ThumContent.GetComponent<FormationStatus>().mCharaName != null)
                    {
                        ThumContent.GetComponent<FormationStatus>().mCharaName.text = SwordMasterTable.getData(sword_id).Name;
                    }
                    if (ThumContent.GetComponent<FormationStatus>().mCharaBack != null)
                    {
                        ThumContent.GetComponent<FormationStatus>().mCharaBack.sprite =
                            mSwordInfo.mCharaBack[SwordMasterTable.getData(sword_id).Rarity - 1];
                    }
                    if (ThumContent.GetComponent<FormationStatus>().mLv != null)
                    {
                        ThumContent.GetComponent<FormationStatus>().mLv.text = data["party"]["slot"][slotNo]["level"].ToString();
                    }
                    // Reflected fields use the packed position partyMemberNo, while JSON reads use
                    // slotNo; the two differ once a slot key is skipped.
                    GameObject swordExp = GetType().GetField("swordExp" + partyMemberNo.ToString()).GetValue(this) as GameObject;
                    if (swordExp != null)
                    {
                        int level = int.Parse(data["party"]["slot"][slotNo]["level"].ToString());
                        if (level < SWORD_MAX_LEVEL)
                        {
                            swordExp.GetComponent<Text>().text =
                                (SwordLevelMasterTable.getData(level + 1, SwordMasterTable.getData(sword_id).Grow_type).Sword_exp
                                - int.Parse(data["party"]["slot"][slotNo]["exp"].ToString())).ToString();
                        }
                        else
                        {
                            swordExp.GetComponent<Text>().text = "0";
                        }
                    }

                    GameObject swordDestroyedTxt = GetType().GetField("sword" + partyMemberNo.ToString() + "Destroyed").GetValue(this) as GameObject;
                    if (swordDestroyedTxt != null)
                    {
                        if (!getSwordIdFromEnemyInfo && data["party"]["slot"][slotNo]["hp"].ToString() == "0")
                        {
                            swordDestroyedTxt.GetComponent<Text>().text = "【破壊】";
                        }
                        else if (getSwordIdFromEnemyInfo && enemyResultdata["party"]["slot"][slotNo]["hp"].ToString() == "0")
                        {
                            swordDestroyedTxt.GetComponent<Text>().text = "【破壊】";
                        }
                        else
                        {
                            swordDestroyedTxt.GetComponent<Text>().text = String.Empty;
                        }
                    }
                    GameObject swordGetExp = GetType().GetField("swordGetExp" + partyMemberNo.ToString()).GetValue(this) as GameObject;
                    if (swordGetExp != null)
                    {
                        swordGetExp.GetComponent<Text>().text = data["party"]["slot"][slotNo]["get_exp"].ToString();
                    }

                    if (!expedetion && !battleResult)
                    {
                        // The thumbnail helpers receive the original slot number parsed from the
                        // key, not the packed icon position.
                        SetSwordThumnail(party_no, int.Parse(slotNo), ThumContent);
                    }
                    else if (!expedetion && battleResult)
                    {
                        SetSwordThumnailForBattle(party_no, int.Parse(slotNo), ThumContent, HP, HP_MAX);
                    }

                    SetSwordTypeNameIcon(sword_id, ThumContent);
                    SetSwordTypeIcon(sword_id, ThumContent);
                    partyMemberNo++;

                }
            }
            // partyMemberNo - 1 is the number of icons filled. For example, four keys leave
            // partyMemberNo at 5, which becomes 4, so icons 4 and 5 are hidden along with the
            // fields suffixed 5 and 6.
            partyMemberNo = partyMemberNo - 1;
            for (int i = partyMemberNo; i < 6; i++)
            {
                // Each leftover icon gets the same clearing as an empty slot in SetPartyInfo:
                // portrait and parent hidden, destroyed text cleared, get-exp text cleared and its
                // parent hidden.
                GameObject ThumContent = partyIcons[i].transform.FindChild("ThumContent").gameObject;
                if (ThumContent != null)
                {
                    ThumContent.SetActive(false);

                    if (ThumContent.GetComponent<FormationStatus>().mCharaName != null)
                    {
                        ThumContent.GetComponent<FormationStatus>().mCharaName.text = String.Empty;
                        ThumContent.transform.parent.gameObject.SetActive(false);
                    }
                }

                GameObject swordGetExp1DestroyedTxt = GetType().GetField("sword" + (i + 1).ToString() + "Destroyed")
                    .GetValue(this) as GameObject;
                if (swordGetExp1DestroyedTxt != null)
                {
                    swordGetExp1DestroyedTxt.GetComponent<Text>().text = string.Empty;
                }
                GameObject swordGetExp1Txt = GetType().GetField("swordGetExp" + (i + 1).ToString()).GetValue(this) as GameObject;
                if (swordGetExp1Txt != null)
                {

                    swordGetExp1Txt.GetComponent<Text>().text = string.Empty;
                    swordGetExp1Txt.transform.parent.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Walks the keys of enemyResultdata["party"]["slot"] and takes sword_id from
        /// data["party"][slotNo]. A key missing from data blanks the icon at the current packed
        /// position without advancing, so the next filled key reuses that icon. For example, with
        /// keys "1", "2", "3" and data holding only "1" and "3", slot 3 ends up on the second icon.
        /// </summary>
        public void ResultSetEnemyPartyInfo(bool getSwordIdFromPartyInfo = false, bool getSwordIdFromEnemyInfo = false)
        {
            mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;
            this.data = JsonMapper.ToObject(JsonDataString);
            // Unlike ResultSetPartyInfo, this method always parses the enemy string, so
            // enemyResultJsonString must hold valid JSON before the call.
            this.enemyResultdata = JsonMapper.ToObject(this.enemyResultJsonString);
            int partyMemberNo = 1;
            foreach (string slotNo in ((System.Collections.IDictionary)enemyResultdata["party"]["slot"]).Keys)
            {
                int serial_id = 0;
                int sword_id = 0;
                bool skipFlag = false;
                // data["party"] is keyed by slot number here, while HP and level are read from
                // data["party"]["slot"][slotNo] further down, so the data needs both shapes.
                if (data["party"].Contains(slotNo))
                {
                    sword_id = int.Parse(data["party"][slotNo]["sword_id"].ToString());
                }
                else
                {
                    // The blanking deactivates the icon at the packed position; a later filled key
                    // turns it back on with SetActive(true).
                    GameObject ThumContent = partyIcons[partyMemberNo - 1].transform.FindChild("ThumContent").gameObject;
                    ThumContent.SetActive(false);
                    if (ThumContent.GetComponent<FormationStatus>().mCharaName != null)
                    {
                        ThumContent.GetComponent<FormationStatus>().mCharaName.text = String.Empty;
                    }

                    // Here the field suffix is the key itself, not the packed position, so the key
                    // must be one of "1" to "6" or GetField finds nothing.
                    GameObject sword1DestroyedTxt = GetType().GetField("sword" + slotNo + "Destroyed").GetValue(this) as GameObject;
                    if (sword1DestroyedTxt != null)
                    {
                        sword1DestroyedTxt.GetComponent<Text>().text = String.Empty;
                    }
                    GameObject swordGetExp1Txt = GetType().GetField("swordGetExp" + slotNo).GetValue(this) as GameObject;
                    if (swordGetExp1Txt != null)
                    {
                        swordGetExp1Txt.GetComponent<Text>().text = String.Empty;
                    }
                    // partyMemberNo is not advanced for a blanked key, which is what lets the next
                    // filled key reuse this icon.
                    skipFlag = true;
                }

                if (!skipFlag)
                {
                    int HP = 0;
                    int HP_MAX = 0;
                    if (!expedetion)
                    {
                        if (!getSwordIdFromEnemyInfo)
                        {
                            HP = int.Parse(data["party"]["slot"][slotNo]["hp"].ToString());
                            HP_MAX = int.Parse(data["party"]["slot"][slotNo]["hp_max"].ToString());
                        }
                        else
                        {
                            HP = int.Parse(enemyResultdata["party"]["slot"][slotNo]["hp"].ToString());
                            HP_MAX = int.Parse(enemyResultdata["party"]["slot"][slotNo]["hp_max"].ToString());
                        }
                    }

                    GameObject ThumContent = partyIcons[partyMemberNo - 1].transform.FindChild("ThumContent").gameObject;
                    if (examFlag)
                    {
                        ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id);
                        ThumContent.GetComponent<FormationStatus>().mSwordId = sword_id;
                        ThumContent.GetComponent<FormationStatus>().mRNo = 1;
                    }
                    else if (!expedetion && !getSwordIdFromEnemyInfo && PartyHelper.getInjury(HP, HP_MAX) >= 4)
                    {
                        ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id, false, true, false);
                    }
                    else if (!getSwordIdFromEnemyInfo && PartyHelper.getInjury(HP, HP_MAX) >= 2)
                    {
                        ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id, true, false, false);
                    }
                    else if (!getSwordIdFromEnemyInfo)
                    {
                        ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id);
                        ThumContent.GetComponent<FormationStatus>().mSwordId = sword_id;
                        ThumContent.GetComponent<FormationStatus>().mRNo = 1;
                    }
                    else
                    {
                        ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id);
                    }

                    if (ThumContent.GetComponent<FormationStatus>().mCharaName != null)
                    {
                        ThumContent.GetComponent<FormationStatus>().mCharaName.text = SwordMasterTable.getData(sword_id).Name;
                    }
                    if (ThumContent.GetComponent<FormationStatus>().mCharaBack != null)
                    {
                        ThumContent.GetComponent<FormationStatus>().mCharaBack.sprite =
                            mSwordInfo.mCharaBack[SwordMasterTable.getData(sword_id).Rarity - 1];
                    }
                    if (ThumContent.GetComponent<FormationStatus>().mLv != null)
                    {
                        ThumContent.GetComponent<FormationStatus>().mLv.text = data["party"]["slot"][slotNo]["level"].ToString();
                    }
                    GameObject swordExp = GetType().GetField("swordExp" + partyMemberNo.ToString()).GetValue(this) as GameObject;
                    if (swordExp != null)
                    {
                        int level = int.Parse(data["party"]["slot"][slotNo]["level"].ToString());
                        if (level < SWORD_MAX_LEVEL)
                        {
                            swordExp.GetComponent<Text>().text =
                                (SwordLevelMasterTable.getData(level + 1, SwordMasterTable.getData(sword_id).Grow_type).Sword_exp
                                - int.Parse(data["party"]["slot"][slotNo]["exp"].ToString())).ToString();
                        }
                        else
                        {
                            swordExp.GetComponent<Text>().text = "0";
                        }
                    }

                    // Reactivates a portrait that an earlier missing key deactivated at this same
                    // packed position.
                    ThumContent.SetActive(true);
                    // The destroyed text uses the packed position, as the exp texts do.
                    GameObject swordDestroyedTxt = GetType().GetField("sword" + partyMemberNo.ToString() + "Destroyed").GetValue(this) as GameObject;
                    if (swordDestroyedTxt != null)
                    {
                        if (!getSwordIdFromEnemyInfo && data["party"]["slot"][slotNo]["hp"].ToString() == "0")
                        {
                            swordDestroyedTxt.GetComponent<Text>().text = "【破壊】";
                        }
                        else if (getSwordIdFromEnemyInfo && enemyResultdata["party"]["slot"][slotNo]["hp"].ToString() == "0")
                        {
                            swordDestroyedTxt.GetComponent<Text>().text = "【破壊】";
                        }
                        else
                        {
                            swordDestroyedTxt.GetComponent<Text>().text = String.Empty;
                        }
                    }
                    GameObject swordGetExp = GetType().GetField("swordGetExp" + partyMemberNo.ToString()).GetValue(this) as GameObject;
                    if (swordGetExp != null)
                    {
                        swordGetExp.GetComponent<Text>().text = data["party"]["slot"][slotNo]["get_exp"].ToString();
                    }

                    // The thumbnail calls take the real slot number from slotNo, not the packed
                    // position.
                    if (!expedetion && !battleResult)
                    {
                        SetSwordThumnail(party_no, int.Parse(slotNo), ThumContent);
                    }
                    else if (!expedetion && battleResult)
                    {
                        SetSwordThumnailForBattle(party_no, int.Parse(slotNo), ThumContent, HP, HP_MAX);
                    }

                    SetSwordTypeNameIcon(sword_id, ThumContent);
                    SetSwordTypeIcon(sword_id, ThumContent);
                    partyMemberNo++;

                }
            }
            // Hides the leftover icons from the packed count up to position 5, clearing the texts
            // that use suffixes count + 1 to 6.
            partyMemberNo = partyMemberNo - 1;
            for (int i = partyMemberNo; i < 6; i++)
            {
                GameObject ThumContent = partyIcons[i].transform.FindChild("ThumContent").gameObject;
                if (ThumContent != null)
                {
                    ThumContent.SetActive(false);

                    if (ThumContent.GetComponent<FormationStatus>().mCharaName != null)
                    {
                        ThumContent.GetComponent<FormationStatus>().mCharaName.text = String.Empty;
                        ThumContent.transform.parent.gameObject.SetActive(false);
                    }
                }

                GameObject swordGetExp1DestroyedTxt = GetType().GetField("sword" + (i + 1).ToString() + "Destroyed")
                    .GetValue(this) as GameObject;
                if (swordGetExp1DestroyedTxt != null)
                {
                    swordGetExp1DestroyedTxt.GetComponent<Text>().text = string.Empty;
                }
                GameObject swordGetExp1Txt = GetType().GetField("swordGetExp" + (i + 1).ToString()).GetValue(this) as GameObject;
                if (swordGetExp1Txt != null)
                {

                    swordGetExp1Txt.GetComponent<Text>().text = string.Empty;
                    swordGetExp1Txt.transform.parent.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Fills expedition icons from data["party"][party_no]["slot"] and data["sword"]. It walks
        /// every partyIcons entry but only handles the first six. On top of the shared portrait
        /// steps, it sets the symbol markers, a fixed status sprite and fatigue-based sprites or
        /// the sakura animation.
        /// </summary>
        public void setExpeditionScroll()
        {
            mSwordInfo = SingletonMonoBehaviour<ConfSwordSpriteManager>.Instance.swordInfoSprite;
            data = JsonMapper.ToObject(JsonDataString);
            int partyMemberNo = 1;
            int serial_id = 0;
            int sword_id = 0;
            // i indexes the icon and partyMemberNo is the slot key; the two stay in step because
            // both advance together for the first six icons.
            for (int i = 0; i < partyIcons.Length; i++)
            {
                if (partyMemberNo <= 6)
                {
                    bool skipFlag = false;
                    // A null serial_id marks an empty slot; the whole icon is deactivated and
                    // stays off until ClearScroll runs.
                    if (data["party"][party_no.ToString()]["slot"][partyMemberNo.ToString()]["serial_id"] != null)
                    {
                        serial_id = int.Parse(data["party"][party_no.ToString()]["slot"][partyMemberNo.ToString()]["serial_id"].ToString());
                        sword_id = int.Parse(data["sword"][serial_id.ToString()]["sword_id"].ToString());
                    }
                    else
                    {
                        skipFlag = true;
                        partyIcons[i].SetActive(false);
                    }

                    if (!skipFlag)
                    {
                        int HP = 0;
                        int HP_MAX = 0;
                        // HP comes from the sword record, not the party slot.
                        HP = int.Parse(data["sword"][serial_id.ToString()]["hp"].ToString());
                        HP_MAX = int.Parse(data["sword"][serial_id.ToString()]["hp_max"].ToString());
                        
                        GameObject ThumContent = null;
                        ThumContent = partyIcons[i].transform.FindChild("ThumContent").gameObject;
                        // This is the only place examFlag is assigned. The value stays on the
                        // component and also affects later calls to the other slot-filling
                        // methods.
                        examFlag = ToukenAppServerRequest.examFlag;
                        if (examFlag)
                        {
                            ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id);
                            ThumContent.GetComponent<FormationStatus>().mSwordId = sword_id;
                            ThumContent.GetComponent<FormationStatus>().mRNo = 1;                            
                        }
                        else if (PartyHelper.getInjury(HP, HP_MAX) >= 4)
                        {
                            ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id, false, true, false);
                        }
                        else if (PartyHelper.getInjury(HP, HP_MAX) >= 2)
                        {
                            ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id, true, false, false);
                        }
                        else
                        {
                            ThumContent.GetComponent<FormationStatus>().InitSetSwordImage(sword_id);
                            ThumContent.GetComponent<FormationStatus>().mSwordId = sword_id;
                            ThumContent.GetComponent<FormationStatus>().mRNo = 1;
                        }
                        if (ThumContent.GetComponent<FormationStatus>().mCharaName != null)
                        {
                            ThumContent.GetComponent<FormationStatus>().mCharaName.text = SwordMasterTable.getData(sword_id).Name;
                        }
                        if (ThumContent.GetComponent<FormationStatus>().mCharaBack != null)
                        {
                            ThumContent.GetComponent<FormationStatus>().mCharaBack.sprite =
                                mSwordInfo.mCharaBack[SwordMasterTable.getData(sword_id).Rarity - 1];
                        }
                        if (ThumContent.GetComponent<FormationStatus>().mLv != null)
                        {
                            // The level is read from data["party"]["slot"][n], not from the
                            // party_no path used for the ids above.
                            ThumContent.GetComponent<FormationStatus>().mLv.text = data["party"]["slot"][partyMemberNo.ToString()]["level"].ToString();
                        }

                        // The status icon is enabled at mDamage index 5 whatever the HP grade.
                        GameObject StatusIconObject = ThumContent.transform.FindChild("StatusIcon").gameObject;
                        StatusIconObject.GetComponent<Image>().enabled = true;
                        StatusIconObject.GetComponent<Image>().sprite = mSwordInfo.mDamage[2 + 3];

                        SetSwordTypeNameIcon(sword_id, ThumContent);
                        SetSwordTypeIcon(sword_id, ThumContent);

                        // symbol drives two markers. A value of 1 or more shows SakuraBg and
                        // exactly 2 also shows SpecialIcon, so 2 shows both, 1 shows only SakuraBg
                        // and 0 shows neither.
                        ThumContent.transform.FindChild("SakuraBg").gameObject.GetComponent<Image>().enabled = int.Parse(data["sword"][serial_id.ToString()]["symbol"].ToString()) >= 1;
                        ThumContent.transform.FindChild("SpecialIcon").gameObject.GetComponent<Image>().enabled = int.Parse(data["sword"][serial_id.ToString()]["symbol"].ToString()) == 2;

                        // The fatigue objects are activated first so that the Image toggles below
                        // take visible effect.
                        if(!ThumContent.GetComponent<FormationStatus>().mFatigue.activeSelf){
                            ThumContent.GetComponent<FormationStatus>().mFatigue.SetActive(true);
                        }

                        if(!ThumContent.GetComponent<FormationStatus>().mFatigueIcon.activeSelf){
                            ThumContent.GetComponent<FormationStatus>().mFatigueIcon.SetActive(true);
                        }

                        // Fatigue bands are checked in order: above 49 shows the sakura animation
                        // and hides both fatigue images; 8 or less uses sprite index 1; 9 to 20
                        // uses index 0; 21 to 49 hides both images. For example, 15 fails the
                        // first two tests and gets index 0.
                        GameObject sakuraAnimContent = ThumContent.transform.FindChild("SakuraAnimContent").gameObject;
                        sakuraAnimContent.SetActive(false);
                        if (PartyHelper.getSwordInfoInt(party_no, partyMemberNo, "fatigue",data) > 49)
                        {
                            sakuraAnimContent.SetActive(true);
                            ThumContent.GetComponent<FormationStatus>().mFatigue.GetComponent<Image>().enabled = false;
                            ThumContent.GetComponent<FormationStatus>().mFatigueIcon.GetComponent<Image>().enabled = false;
                        }
                        else if (PartyHelper.getSwordInfoInt(party_no, partyMemberNo, "fatigue", data) <= 8)
                        {
                            ThumContent.GetComponent<FormationStatus>().mFatigue.GetComponent<Image>().enabled = true;
                            ThumContent.GetComponent<FormationStatus>().mFatigueIcon.GetComponent<Image>().enabled = true;
                            ThumContent.GetComponent<FormationStatus>().mFatigue.GetComponent<Image>().sprite =
                                mSwordInfo.mFatigue[1];
                            ThumContent.GetComponent<FormationStatus>().mFatigueIcon.GetComponent<Image>().sprite =
                                mSwordInfo.mFatigueIcon[1];

                        }
                        else if (PartyHelper.getSwordInfoInt(party_no, partyMemberNo, "fatigue", data) <= 20)
                        {
                            ThumContent.GetComponent<FormationStatus>().mFatigue.GetComponent<Image>().enabled = true;
                            ThumContent.GetComponent<FormationStatus>().mFatigueIcon.GetComponent<Image>().enabled = true;
                            ThumContent.GetComponent<FormationStatus>().mFatigue.GetComponent<Image>().sprite =
                                mSwordInfo.mFatigue[0];
                            ThumContent.GetComponent<FormationStatus>().mFatigueIcon.GetComponent<Image>().sprite =
                                mSwordInfo.mFatigueIcon[0];
                        }
                        else
                        {
                            ThumContent.GetComponent<FormationStatus>().mFatigue.GetComponent<Image>().enabled = false;
                            ThumContent.GetComponent<FormationStatus>().mFatigueIcon.GetComponent<Image>().enabled = false;
                        }
                    }
                    // Advances only for the first six icons, so any further icons see
                    // partyMemberNo 7 and are skipped.
                    partyMemberNo++;
                }
            }
        }

        /// <summary>
        /// Reactivates the first six icons that the expedition paths deactivate for empty slots. It
        /// does not touch ThumContent or the text objects that other paths hide.
        /// </summary>
        public void ClearScroll()
        {
            for (int i = 0; i < 6; i++)
            {
                partyIcons[i].SetActive(true);
            }
        }

        /// <summary>
        /// Forwards to SetSwordStatusIcon with battle false and no HP arguments, so HP and HP_MAX
        /// keep their default of 0 there.
        /// </summary>
        private void SetSwordThumnail(int PartyNo, int SwordNo, GameObject ThumContent)
        {
            string path = System.IO.Directory.GetCurrentDirectory();

            SetSwordStatusIcon(PartyNo, SwordNo, ThumContent, path);
        }

        /// <summary>
        /// Battle results pass the slot's real HP and HP_MAX, so the status icon follows the slot's
        /// injury grade.
        /// </summary>
        private void SetSwordThumnailForBattle(int PartyNo, int SwordNo, GameObject ThumContent, int HP = 0, int HP_MAX = 0)
        {
            string path = System.IO.Directory.GetCurrentDirectory();
            SetSwordStatusIcon(PartyNo, SwordNo, ThumContent, path, true, HP, HP_MAX);
        }

        /// <summary>
        /// Shows the sakura animation when the sword's fatigue is above 49, the same threshold
        /// setExpeditionScroll uses. The serial id is read from
        /// data["party"][PartyNo]["slot"][SwordNo].
        /// </summary>
        private void SetSakuraAnime(int PartyNo, int SwordNo, GameObject ThumContent)
        {
            GameObject sakuraAnimContent = ThumContent.transform.FindChild("SakuraAnimContent").gameObject;
            int serial_id = int.Parse(this.data["party"][PartyNo.ToString()]["slot"][SwordNo.ToString()]["serial_id"].ToString());
            int fatigue = int.Parse(this.data["sword"][serial_id.ToString()]["fatigue"].ToString());
            if (sakuraAnimContent != null)
            {
                sakuraAnimContent.SetActive(fatigue > 49);
            }
        }

        /// <summary>
        /// Builds &lt;current
        /// directory&gt;/Assets/Touken/Textures/Icons/CommonItemSprite/&lt;ItemId&gt;.png; for
        /// ItemId "12" the file is 12.png. It then passes offset 38, 38 and size 180 by 180 to
        /// setImageSprite.
        /// </summary>
        private void SetRewardItemIcon(GameObject ResultContent, string ItemId)
        {
            string path = System.IO.Directory.GetCurrentDirectory();
            string ItemName = ItemId + ".png";
            string fileName = path + "/Assets/Touken/Textures/Icons/CommonItemSprite/" + ItemName;

            setImageSprite(ResultContent, fileName, 38, 38, 180, 180);
        }

        /// <summary>
        /// The type background is indexed by Rarity - 1, so rarity 3 uses mSwordTypeBg[2].
        /// </summary>
        private void SetSwordTypeIcon(int swordId, GameObject ThumContent)
        {
            ThumContent.GetComponent<FormationStatus>().mSwordTypeBack.sprite =
                mSwordInfo.mSwordTypeBg[SwordMasterTable.getData(swordId).Rarity - 1];
        }

        /// <summary>
        /// The type name sprite is indexed by Type - 1, so Type 1 uses mSwordTypeName[0].
        /// </summary>
        private void SetSwordTypeNameIcon(int swordId, GameObject ThumContent)
        {
            ThumContent.GetComponent<FormationStatus>().mSwordTypeName.sprite =
                mSwordInfo.mSwordTypeName[SwordMasterTable.getData(swordId).Type - 1];
        }

        /// <summary>
        /// Injury grades 1 to 4 pick mDamage indexes 0 to 3 and show the status object. Grade 0
        /// hides it.
        /// </summary>
        private void SetSwordStatusIcon(int PartyNo, int SwordNo, GameObject ThumContent, string CurrentDir,
            bool battle = false, int HP = 0, int HP_MAX = 0)
        {
            GameObject StatusIconObject = ThumContent.transform.FindChild("StatusIcon").gameObject;
            int iconFileName = -1;
            // GetSwordInjuryFromHP maps grade n to n - 1, and grade 0 or any unknown grade to -1,
            // which hides the object.
            iconFileName = GetSwordInjuryFromHP(HP, HP_MAX);
            if (iconFileName != -1)
            {
                // This toggles the whole object's active state, while setExpeditionScroll and the
                // expedition branch of SetPartyInfo only enable the Image component.
                StatusIconObject.SetActive(true);
                StatusIconObject.GetComponent<Image>().sprite = mSwordInfo.mDamage[iconFileName];
            }
            else
            {
                StatusIconObject.SetActive(false);
            }
        }

        /// <summary>
        /// When the file does not exist, nothing happens and the current sprite stays. Otherwise
        /// the sprite is cut from the rectangle at (left, top) with the given size, with its pivot
        /// at the bottom-left corner.
        /// </summary>
        private void setImageSprite(GameObject ImageObject, string FilePath, int left, int top, int width, int height)
        {
            if (File.Exists(FilePath))
            {
                Texture2D texture = (Texture2D)ReadTexture(FilePath, width, height);
                ImageObject.GetComponent<Image>().sprite =
                    Sprite.Create(texture, new Rect(left, top, width, height), Vector2.zero);
            }
        }

        /// <summary>
        /// The texture is created at width by height, but Texture2D.LoadImage then resizes it to
        /// the dimensions of the decoded file.
        /// </summary>
        private Texture ReadTexture(string path, int width, int height)
        {
            byte[] bytes = ReadPngFile(path);
            var texture = new Texture2D(width, height);
            texture.LoadImage(bytes);
            return texture;
        }

        /// <summary>
        /// Reads the whole file into memory, with the stream length cast to int. Closing the
        /// BinaryReader also closes the FileStream underneath.
        /// </summary>
        private byte[] ReadPngFile(string path)
        {
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader bin = new BinaryReader(stream);
            byte[] bytes = bin.ReadBytes((int)bin.BaseStream.Length);

            bin.Close();
            return bytes;
        }

        /// <summary>
        /// Appends a type word to "TypeText" for Type 1 to 7; for example, Type 3 gives
        /// "TypeTextSword". A sword id of 0 or a Type outside that range returns "TypeText" alone.
        /// </summary>
        private string SetSwordTypeThumnail(int PartyNo, int SwordNo)
        {
            int id = PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "sword_id", this.data);
            string result = "TypeText";
            if (id != 0)
            {
                switch (SwordMasterTable.getData(id).Type)
                {
                    case 1:
                        result += "Dagger";
                        break;
                    case 2:
                        result += "ShortSword";
                        break;
                    case 3:
                        result += "Sword";
                        break;
                    case 4:
                        result += "StrikingSword";
                        break;
                    case 5:
                        result += "LongSword";
                        break;
                    case 6:
                        result += "Spear";
                        break;
                    case 7:
                        result += "halberd";
                        break;
                }
            }
            return result;
        }

        private string GetSwordInjury(int PartyNo, int SwordNo)
        {
            string result = string.Empty;
            // A party bad status of 1 returns "FaceIconExpedition" before HP is looked at.
            if (PartyHelper.getPartyBadStatus(PartyNo, data) == 1)
            {
                return "FaceIconExpedition";
            }
            // Injury grade maps to a face icon name: grade 2 gives "FaceIconSlander", and grade 0
            // or an unknown grade leaves the empty string.
            switch (PartyHelper.getInjury(PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "hp", this.data),
                PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "hp_max", this.data)))
            {
                case 0: result += string.Empty;
                    break;
                case 1: result += "FaceIconMinorInjury";
                    break;
                case 2: result += "FaceIconSlander";
                    break;
                case 3: result += "FaceIconSeriousIllness";
                    break;
                case 4: result += "FaceIconDestruction";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Turns an injury grade into an mDamage index one lower: grade 3 gives index 2. Grade 0,
        /// or any grade outside 0 to 4, gives -1 from the initial value.
        /// </summary>
        private int GetSwordInjuryFromHP(int HP, int HP_MAX)
        {
            int result = -1;
            switch (PartyHelper.getInjury(HP, HP_MAX))
            {
                case 0: result = -1;
                    break;
                case 1: result = 0;
                    break;
                case 2: result = 1;
                    break;
                case 3: result = 2;
                    break;
                case 4: result = 3;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Appends the rarity digit to "FaceIconTypeBgRare": rarity 4 gives "FaceIconTypeBgRare4".
        /// A rarity outside 1 to 5 returns the prefix alone.
        /// </summary>
        private string GetSwordThumnailName(int PartyNo, int SwordNo)
        {
            string result = string.Empty;
            result = "FaceIconTypeBgRare";
            switch (PartyHelper.getSwordInfoInt(PartyNo, SwordNo, "rarity", data))
            {
                case 1: result += "1";
                    break;
                case 2: result += "2";
                    break;
                case 3: result += "3";
                    break;
                case 4: result += "4";
                    break;
                case 5: result += "5";
                    break;
            }
            return result;
        }

    }
}
