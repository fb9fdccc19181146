/*
 * Declares the data shapes for practice-match records: a summary per opponent, swords, parties
 * with their slots, equipment, and two wrappers (cPractice, cOffer) that group these into
 * string-keyed dictionaries. Every scalar, numeric ones included, is held as a string, so callers
 * must parse values such as level, hp or atk before doing arithmetic. Each dictionary is created
 * empty when its object is constructed, so a fresh instance never has a null collection.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TORVATRA.Game.Touken.API
{
    /// <summary>
    /// The outer type carries no fields of its own here; it only scopes the nested record classes.
    /// </summary>
    public class Practice : ScriptableObject
    {
        public class cSummary
        {
            public string user_id;
            public string num;
            public string enemy_id;
            public string rank;
            public string created_at;
            public string name;
            public string introduction;
            public string level;
            public string sword_id;
        }

        /// <summary>
        /// Holds a sword's stats as strings: base values, their matching *_up bonuses, up to three
        /// equipment serial ids and one horse serial id.
        /// </summary>
        public class cSword
        {
            public string serial_id;
            public string sword_id;
            public string level;
            public string exp;
            public string evol_num;
            public string hp;
            public string hp_max;
            public string atk;
            public string def;
            public string mobile;
            public string back;
            public string scout;
            public string hide;
            public string hp_up;
            public string atk_up;
            public string def_up;
            public string mobile_up;
            public string back_up;
            public string scout_up;
            public string hide_up;
            public string loyalties;
            public string fatigue;
            public string equip_serial_id1;
            public string equip_serial_id2;
            public string equip_serial_id3;
            public string horse_serial_id;
            public string item_id;
            public string protect;
            public string status;
            public string recovered_at;
            public string created_at;
            public string rarity;
            public string symbol;
        }

        public class cParty
        {
            public string party_no;
            public string status;
            public string party_name;
            /// <summary>
            /// Created empty with the party, so slot lookups on a new cParty find no entries rather
            /// than a null map.
            /// </summary>
            public Dictionary<string, cSlot> slot = new Dictionary<string, cSlot>(); // key : 0,1
            public string finished_at;
        }

        public class cSlot
        {
            /// <summary>
            /// The slot's only content is a serial id string.
            /// </summary>
            public string serial_id;
        }

        public class cEquip
        {
            public string serial_id;
            public string equip_id;
            public string soldier;
        }

        /// <summary>
        /// Groups one practice response: summaries, swords, parties and equipment, each keyed by a
        /// string.
        /// </summary>
        public class cPractice
        {
            public string now;
            public string t;
            public string status;
            public Dictionary<string, cSummary> summary = new Dictionary<string, cSummary>();
            public Dictionary<string, cSword> sword = new Dictionary<string, cSword>();
            public Dictionary<string, cParty> party = new Dictionary<string, cParty>();
            public Dictionary<string, cEquip> equip = new Dictionary<string, cEquip>();
        }

        /// <summary>
        /// Keeps the player's swords apart from the opponent's swords, party and equipment, each in
        /// its own map.
        /// </summary>
        public class cOffer
        {
            public string now;
            public string t;
            public string status;
            public Dictionary<string, cSword> sword = new Dictionary<string, cSword>();
            public Dictionary<string, cSword> enemy_sword = new Dictionary<string, cSword>();
            public Dictionary<string, cParty> enemy_party = new Dictionary<string, cParty>();
            public Dictionary<string, cEquip> enemy_equip = new Dictionary<string, cEquip>();
        }
    }
}
