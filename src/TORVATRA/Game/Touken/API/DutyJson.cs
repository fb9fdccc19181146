/*
 * Data holders for a duty response. DutyData wraps one DutyJson, which holds the duty record plus
 * swords, equipment and parties in dictionaries keyed by string ids. Every value is kept as a
 * string, so readers parse numbers themselves.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TORVATRA.Game.Touken.API
{
    public class DutyData : ScriptableObject
    {
        /// <summary>
        /// DutySwordSelect reaches the party table through this field as mDutyData.Duty.
        /// </summary>
        public DutyJson Duty;
    }
    public class DutyJson : ScriptableObject
    {
        public cDuty duty;
        public Dictionary<string, cSword> sword = new Dictionary<string, cSword>();
        public Dictionary<string, cEquip> equip = new Dictionary<string, cEquip>();
        /// <summary>
        /// DutySwordSelect looks up keys "1" to "4" here. The dictionary indexer throws on a
        /// missing key, so all four parties must be present.
        /// </summary>
        public Dictionary<string, cParty> party = new Dictionary<string, cParty>();

        public string now;
        public string t;
        public string status;

        /// <summary>
        /// The duty record: paired horse, field and bout ids, a type and a finish time, all as
        /// strings.
        /// </summary>
        public class cDuty
        {
            public string type;
            public string horse_id1;
            public string horse_id2;
            public string field_id1;
            public string field_id2;
            public string bout_id1;
            public string bout_id2;
            public string finished_at;
        }
        /// <summary>
        /// One sword's state: base stats with their matching _up values, equipment and horse serial
        /// ids, lock state and timestamps.
        /// </summary>
        public class cSword
        {
            /// <summary>
            /// DutySwordSelect compares serial ids as strings against slot serial ids, so their
            /// text must match exactly.
            /// </summary>
            public string serial_id; //何やらシリアルな番号. 刀ごとに固有の値
            public string sword_id; //打刀(5)　どの刀か
            public string level;
            public string exp;
            public string evol_num; //進化回数
            public string hp;
            public string hp_max;
            public string atk;
            public string def;
            public string mobile; //機動
            public string back; //帰城
            public string scout; //索敵
            public string hide; //隠蔽
            public string hp_up;
            public string atk_up;
            public string def_up;
            public string mobile_up;
            public string back_up;
            public string scout_up;
            public string hide_up;
            public string loyalties;
            public string fatigue; //疲労度。疲労状態でなければ50に
            public string equip_serial_id1;
            public string equip_serial_id2;
            public string equip_serial_id3;
            public string horse_serial_id;
            public string item_id;
            public string protect;//刀剣ロック状態
            public string status;
            public string recovered_at;
            public string created_at;

            public string rarity; //レアリティ
            public string symbol; //真/偽
        }
        public class cEquip
        {
            public string serial_id;
            public string equip_id; //刀装種類
            public string soldier; //装備している兵数
        }
        public class cParty
        {
            public string party_no;
            public string status;
            public string party_name;
            public string finished_at;
            /// <summary>
            /// Keyed by slot number as text; DutySwordSelect reads keys "1" to "6" for each party.
            /// </summary>
            public Dictionary<string, cSlot> slot = new Dictionary<string, cSlot>();
        }
        public class cSlot
        {
            /// <summary>
            /// Matched as a string against a sword's serial_id in DutySwordSelect.SetSwordDisp.
            /// </summary>
            public string serial_id;
        }
    }
}
