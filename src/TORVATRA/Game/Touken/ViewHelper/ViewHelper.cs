/*
 * Collects display constants and small lookups for soldiers and swords: name tables indexed by
 * numeric ids, the soldier types each sword type may equip, injury and fatigue thresholds, and
 * id-to-name conversions in both directions. DamageCheck turns current and maximum HP into an
 * injury code by comparing their ratio with the percentage constants. GetFatigueRecover estimates
 * current fatigue from a JSON member by adding time-based recovery. Every member is static or
 * constant, and the only outside state read is Conf.SwordInfoSprite.mNowTime.
 */
using System;
using UnityEngine;

namespace TORVATRA.Game.Touken.ViewHelper
{
    /// <summary>
    /// Soldier type ids run from 1 to 10 and double as indexes into TYPE_NAME.
    /// </summary>
    public class SoldierData
    {
        public const int TYPE_STONE_THROW = 1;
        public const int TYPE_SPEAR = 2;
        public const int TYPE_LIGHT_WALK = 3;
        public const int TYPE_WEIGHT_WALK = 4;
        public const int TYPE_SHIELD = 5;
        public const int TYPE_LIGHT_CAVAL = 6;
        public const int TYPE_WEIGHT_CAVAL = 7;
        public const int TYPE_ELITE = 8;
        public const int TYPE_BOW = 9;
        public const int TYPE_GUN = 10;

        /// <summary>
        /// Index 0 is an empty placeholder so TYPE_NAME[type] works directly; for example
        /// TYPE_NAME[TYPE_BOW] is element 9.
        /// </summary>
        public static readonly string[] TYPE_NAME = {
            string.Empty,
            "投石兵",
            "槍兵",
            "軽歩兵",
            "重歩兵",
            "盾兵",
            "軽騎兵",
            "重騎兵",
            "精鋭兵",
            "弓兵",
            "銃兵",
        };

        /// <summary>
        /// Indexed by sword type id from SwordType, with a null row at 0. Rows exist for ids 1 to 7
        /// only, so SwordType.ALL (0) and RARE_SWORD (8) have no usable row. Each row lists the
        /// soldier type ids that sword type may equip; for example, row 6 allows light walk, weight
        /// walk and spear.
        /// </summary>
        public static readonly int[][] SWORD_EQUIP_TYPE = {
            null,
            new[] {TYPE_STONE_THROW, TYPE_BOW, TYPE_GUN, TYPE_LIGHT_WALK, TYPE_WEIGHT_WALK}, // 短刀
            new[] {TYPE_STONE_THROW, TYPE_BOW, TYPE_LIGHT_WALK, TYPE_WEIGHT_WALK, TYPE_SHIELD}, // 脇差
            new[] {TYPE_STONE_THROW, TYPE_LIGHT_WALK, TYPE_WEIGHT_WALK, TYPE_SHIELD, TYPE_LIGHT_CAVAL}, // 打刀
            new[] {TYPE_LIGHT_WALK, TYPE_WEIGHT_WALK, TYPE_SHIELD, TYPE_LIGHT_CAVAL, TYPE_WEIGHT_CAVAL}, // 太刀
            new[] {TYPE_LIGHT_WALK, TYPE_WEIGHT_WALK, TYPE_SHIELD, TYPE_LIGHT_CAVAL, TYPE_WEIGHT_CAVAL, TYPE_ELITE}, // 大太刀
            new[] {TYPE_LIGHT_WALK, TYPE_WEIGHT_WALK, TYPE_SPEAR}, // 槍
            new[] {TYPE_LIGHT_WALK, TYPE_WEIGHT_WALK, TYPE_SPEAR}, // 薙刀
        };

    }

    /// <summary>
    /// 刀剣のデータ
    /// </summary>
    public class SwordData
    {
        public const string SMALL = "狭";
        public const string WIDTH = "広";
        public const string LENGTH = "縦";
        public const string SIDE = "横";
        public const int SMALL_VALUE = 1;
        public const int WIDTH_VALUE = 3;
        public const int LENGTH_VALUE = 1;
        public const int SIDE_VALUE = 6;


        public const int MAX_SLOT_COUNT = 3;

        public const int NONE = 0;
        public const int MINOR_INJURY = 1;
        public const int MEDIUM_INJURY = 2;
        public const int SERIOUS_INJURY = 3;
        public const int DEATH = 4;

        /// <summary>
        /// Declared as a float, so DamageCheck casts it to return -1.
        /// </summary>
        public const float NO_INJURY = -1f;
        public const float NO_INJURY_PERCENTAGE = 1f;
        /// <summary>
        /// HP-ratio thresholds checked from highest to lowest in DamageCheck.
        /// </summary>
        public const float MINOR_INJURY_PERCENTAGE = 0.9f;
        public const float MEDIUM_INJURY_PERCENTAGE = 0.65f;
        public const float SERIOUS_INJURY_PERCENTAGE = 0.31f;
        public const float DEATH_PERCENTAGE = 0f;


        /// <summary>
        /// GetFatigueRecover adds recovery only when fatigue is at or below FATIGUE_NORMAL, and
        /// caps the result there.
        /// </summary>
        public const int FATIGUE_HIGH = 100;
        public const int FATIGUE_NORMAL = 49;
        public const int FATIGUE_ORANGE = 20;
        public const int FATIGUE_RED = 8;

        public const int STATUS_NORMAL = 0;
        public const int STATUS_CARE = 1;
        public const int STATUS_LEAVE = 2;
        public const int STATUS_CONQUEST = 3;

        /// <summary>
        /// Compares hp/maxHp with the percentage constants from the top down. A ratio of 0.9 or
        /// more returns -1, 0.65 to below 0.9 returns NONE (0), 0.31 to below 0.65 returns
        /// MINOR_INJURY (1), above 0 to below 0.31 returns MEDIUM_INJURY (2), and 0 or less returns
        /// SERIOUS_INJURY (3). For example, 30 of 40 HP gives 0.75 and returns 0; 10 of 40 gives
        /// 0.25 and returns 2.
        /// </summary>
        public static int DamageCheck(int hp, int maxHp)
        {
            // Float division, so a maxHp of 0 does not throw. Positive hp gives infinity and
            // returns -1 at the first check, negative hp gives negative infinity and returns 3,
            // and hp 0 gives NaN, which fails every comparison.
            var hpRate = (float) hp/(float) maxHp;
            if (hpRate >= MINOR_INJURY_PERCENTAGE)
            {
                return (int) NO_INJURY;
            }
            if (hpRate >= MEDIUM_INJURY_PERCENTAGE)
            {
                return NONE;
            }
            if (hpRate >= SERIOUS_INJURY_PERCENTAGE)
            {
                return MINOR_INJURY;
            }
            if (hpRate > DEATH_PERCENTAGE)
            {
                return MEDIUM_INJURY;
            }
            if (hpRate <= DEATH_PERCENTAGE)
            {
                return SERIOUS_INJURY;
            }
            // Reached only when the ratio is NaN.
            return (int) NO_INJURY;
        }

        /// <summary>
        /// 刀剣錬度情報を返す
        /// 
        /// 注意点:
        ///     こちらのクラスでは、リターンのみでデータを書き換えるように
        ///     しないとプレイヤーの情報が変わってしまうため注意。
        /// 
        /// </summary>
        /// <returns></returns>
        public static int GetFatigueRecover(LitJson.JsonData json_member)
        {
            // Fatigue above FATIGUE_NORMAL is returned as read; lower values get time-based
            // recovery only when mNowTime is not empty.
            var numResult = int.Parse(json_member["fatigue"].ToString());
            if (numResult <= FATIGUE_NORMAL)
            {
                if (Conf.SwordInfoSprite.mNowTime != String.Empty)
                {
                    var time1 = DateTime.Parse(Conf.SwordInfoSprite.mNowTime);
                    var time2 = DateTime.Parse(json_member["recovered_at"].ToString());
                    // Elapsed time is the current time string minus recovered_at, both parsed with
                    // DateTime.Parse, which throws FormatException on a string it cannot parse.
                    var newTime = time1 - time2;
                    // A recovered_at at or after the current time adds nothing.
                    if (newTime.TotalMinutes > 0)
                    {
                        // The cast applies to TotalMinutes first, then integer division and
                        // multiplication round down to a multiple of 3. For example, fatigue 30
                        // with 10.5 minutes gives 10/3*3 = 9 and a result of 39, while 100 minutes
                        // gives 99 and the result is capped at 49.
                        var numResult_mod = (int)newTime.TotalMinutes/3*3;
                        numResult += numResult_mod;
                        if (numResult > FATIGUE_NORMAL)
                        {
                            numResult = FATIGUE_NORMAL;
                        }
                    }
                }
            }
            return numResult;
        }
    }

    /// <summary>
    /// 刀派の名前が入っている
    /// </summary>
    public class SwordFaction
    {
        public const int ALL = 0;
        public const int DAGGER = 1;
        public const int SHORT_SWORD = 2;
        public const int SWORD = 3;
        public const int LONG_SWORD = 4;
        public const int LARGE_SWORD = 5;
        public const int SPEAR = 6;
        public const int HALBERD = 7;

        /// <summary>
        /// Maps faction ids 1 to 15 to display names, some prefixed with a faction label; any other
        /// id, including 0, returns an empty string. The method compares raw numbers and does not
        /// read the constants above.
        /// </summary>
        public static string ReturnFactionNameByFactionID(int style)
        {
            string result = "";

            if (style == 1) {
                result = "安綱";//安綱
            }
            else if (style == 2) {
                result = "刀派 : 三条"; //三条
            }
            else if (style == 3) {
                result = "刀派 : 三池"; //三池
            }
            else if (style == 4) {
                result = "刀派 : 青江"; //青江
            }
            else if (style == 5) {
                result = "刀派 : 粟田口"; //粟田口
            }
            else if (style == 6) {
                result = "刀派 : 古備前"; //古備前
            }
            else if (style == 7) {
                result = "刀派 : 来"; //来
            }
            else if (style == 8) {
                result = "村正"; //村正
            }
            else if (style == 9) {
                result = "貞宗"; //貞宗
            }
            else if (style == 10) {
                result = "刀派 : 長船"; //長船
            }
            else if (style == 11) {
                result = "刀派 : 左文字"; //左文字
            }
            else if (style == 12) {
                result = "兼定"; //兼定
            }
            else if (style == 13) {
                result = "刀派 : 堀川"; //堀川
            }
            else if (style == 14) {
                result = "虎徹"; //虎徹
            }
            else if (style == 15) {
                result = "虎徹…？"; //虎徹…？
            }
            return result;
        }

    }

    /// <summary>
    /// 刀剣の種類
    /// </summary>
    public class SwordType
    {
        public const int ALL = 0;
        public const int DAGGER = 1;
        public const int SHORT_SWORD = 2;
        public const int SWORD = 3;
        public const int LONG_SWORD = 4;
        public const int LARGE_SWORD = 5;
        public const int SPEAR = 6;
        public const int HALBERD = 7;
        public const int RARE_SWORD = 8;

        /// <summary>
        /// Returns the display name for ids 1 to 8; any other id, including ALL, gives an empty
        /// string. The names match SwordTypeString, so changeTypeNameToTypeId reverses this for
        /// every id from 1 to 8.
        /// </summary>
        public static string changeTypeIdToTypeName(int TypeId)
        {
            string TypeName = "";
            switch (TypeId)
            {
                case 1: TypeName = "短刀"; //短刀
                    break;
                case 2: TypeName = "脇差"; //脇差
                    break;
                case 3: TypeName = "打刀"; //打刀
                    break;
                case 4: TypeName = "太刀"; //太刀
                    break;
                case 5: TypeName = "大太刀"; //大太刀
                    break;
                case 6: TypeName = "槍"; //槍
                    break;
                case 7: TypeName = "薙刀"; //薙刀
                    break;
                case 8: TypeName = "レア打刀"; //レア打刀
                    break;
            }
            return TypeName;
        }
    }

    /// <summary>
    /// 刀剣の種類
    /// </summary>
    public class SwordTypeString
    {
        public const string DAGGER = "短刀";
        public const string SHORT_SWORD = "脇差";
        public const string SWORD = "打刀";
        public const string LONG_SWORD = "太刀";
        public const string LARGE_SWORD = "大太刀";
        public const string SPEAR = "槍";
        public const string HALBERD = "薙刀";
        public const string RARE_SWORD = "レア打刀";

        /// <summary>
        /// Reverses SwordType.changeTypeIdToTypeName; any unrecognised name returns SwordType.ALL
        /// (0).
        /// </summary>
        public static int changeTypeNameToTypeId(string TypeName)
        {
            int TypeId = SwordType.ALL;

            switch (TypeName)
            {
                case DAGGER: TypeId = SwordType.DAGGER; break;
                case SHORT_SWORD: TypeId = SwordType.SHORT_SWORD; break;
                case SWORD: TypeId = SwordType.SWORD; break;
                case LONG_SWORD: TypeId = SwordType.LONG_SWORD; break;
                case LARGE_SWORD: TypeId = SwordType.LARGE_SWORD; break;
                case SPEAR: TypeId = SwordType.SPEAR; break;
                case HALBERD: TypeId = SwordType.HALBERD; break;
                case RARE_SWORD: TypeId = SwordType.RARE_SWORD; break;
            }
            return TypeId;
        }
    }

    /// <summary>
    /// Voice category ids. The numbers are not contiguous and do not follow declaration order, so
    /// they cannot be iterated as a range.
    /// </summary>
    public class VoiceCategory
    {
        public const int LOADING = 2;
        public const int TITLE = 3;
        public const int START = 4;
        public const int HOME01 = 6;
        public const int HOME02 = 7;
        public const int HOME03 = 8;

        public const int CONQUEST_COMPLETE = 5;

        public const int HOME_INJURY1 = 9;
        public const int HOME_INJURY2 = 57;

        public const int HOME_LEAVING = 10;

        public const int LEAVE_REQUEST = 100;
        public const int LEAVE_FOLLOW = 11;

        public const int CREATE_SWORD_COMPLETE = 12;
        public const int SWORD_GET = 13;

        public const int CREATE_EQUIP_COMPLETE = 14;

        public const int EQUIP_CHANGE1 = 15;
        public const int EQUIP_CHANGE2 = 16;
        public const int EQUIP_CHANGE3 = 17;
        public const int REPLACE_MEMBERS = 18;
        public const int REPLACE_CAPTAIN = 19;

        public const int REPAIR_SMALL_DAMAGE = 20;
        public const int REPAIR_MEDIUM_DAMAGE = 21;

        public const int COMPOSITION_COMPLETE = 22;
        public const int EVOLUTION_COMPLETE = 23;
        public const int RETURN_COMPLETE = 24;

        public const int MISSION_TRANSITION = 25;
        public const int SHOP_OPEN = 26;
        public const int COLLECTION = 27;

        public const int CONQUEST_START = 28;
        public const int CONQUEST_SUCCESS = 29;

        public const int SALLY_TOP = 30;
        public const int SALLY_ITEM_SQUARE = 31;
        public const int SALLY_BATTLE_SQUARE = 32;

        public const int PRACTICE_START = 33;
        public const int WORK_HORCE_START = 34;
        public const int WORK_FIELD_START = 35;
        public const int WORK_BOUT_START = 36;
        public const int WORK_HORCE_END = 37;
        public const int WORK_FIELD_END = 38;
        public const int WORK_BOUT_END = 39;
        public const int RECODE_OPEN = 40;

        public const int BATTLE_SCOUT = 41;
        public const int BATTLE_START = 42;
        public const int BATTLE_ATTACK1 = 43;
        public const int BATTLE_ATTACK2 = 44;
        public const int BATTLE_CRITICAL = 45;
        public const int BATTLE_SERIOUS = 46;
        public const int BATTLE_MINOR_INJURY1 = 47;
        public const int BATTLE_MINOR_INJURY2 = 48;
        public const int BATTLE_MEDIUM_INJURY = 49;
        public const int BATTLE_DEATH = 50;
        public const int BATTLE_ONE_ON_ONE = 51;
        public const int BATTLE_WIN = 52;

        public const int BATTLE_DOUBLE_ATTACK = 900;

        public const int HAPPY_NEW_YEAR_2016 = 901;
        public const int USER_ANNIVERSARY_2016 = 902;
        public const int SERVICE_ANNIVERSARY_2016 = 903;
        public const int FIRST_SWORD_GET = 904;
        
    }

}
