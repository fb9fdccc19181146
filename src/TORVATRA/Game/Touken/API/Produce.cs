/*
 * Plain data holders for four result shapes, grouped by ProduceData; each is a ScriptableObject
 * with only public fields and no methods. Every value is a string except ProduceContinue.status,
 * which is an int, so callers must parse numbers themselves. Each class declares its own nested
 * ResourceClass with the same seven fields. These are distinct types, so a resource object from
 * one class can only move to another by copying it field by field. Produce keys its collections in
 * dictionaries, while ProduceContinue lists equipment in an array.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

using TORVATRA.Game.Touken;


namespace TORVATRA.Game.Touken.API
{
    /// <summary>
    /// Bundles one instance of each of the four shapes; the fields start null and must be assigned
    /// before use.
    /// </summary>
    public class ProduceData : ScriptableObject
    {
        public Produce Produce;
        public ProduceStart Start;
        public ProduceDestroy Destroy;
        public ProduceContinue Continue;
    }

    public class Produce : ScriptableObject
    {
        public ResourceClass resource;

        /// <summary>
        /// Starts as an empty dictionary rather than null, unlike resource; the key format is not
        /// defined here.
        /// </summary>
        public Dictionary<string, EquipClass> equip = new Dictionary<string, EquipClass>();

        public string now;
        public string t;
        public string status;

        public Dictionary<string, SwordClass> sword = new Dictionary<string, SwordClass>();
        public Dictionary<string, ForgeClass> forge = new Dictionary<string, ForgeClass>();

        public class ForgeClass
        {
            public string slot_no;
            public string sword_id;
            public string finished_at;
        }

        public class EquipClass
        {
            public string serial_id;
            public string equip_id;
            public string soldier;
        }

        public class ResourceClass
        {
            public string bill;
            public string charcoal;
            public string coolant;
            public string file;
            public string max_resource;
            public string recovered_at;
            public string steel;
        }

        public class SwordClass
        {
            public string atk;
            public string atk_up;
            public string back;
            public string back_up;
            public string created_at;
            public string def;
            public string def_up;
            /// <summary>
            /// These three slot fields carry the same key names that EquipSelectList.SetIdList
            /// reads from each sword entry to find fitted serials.
            /// </summary>
            public string equip_serial_id1;
            public string equip_serial_id2;
            public string equip_serial_id3;
            public string evol_num;
            public string exp;
            public string fatigue;
            public string hide;
            public string hide_up;
            public string horse_serial_id;
            public string hp;
            public string hp_max;
            public string hp_up;
            public string item_id;
            public string level;
            public string loyalties;
            public string mobile;
            public string mobile_up;
            public string protect;
            public string rarity;
            public string recovered_at;
            public string scout;
            public string scout_up;
            public string serial_id;
            public string status;
            public string sword_id;
            public string symbol;
        }
    }

    /// <summary>
    /// Adds success and a single equip_id and serial_id pair to the common now, t, status and
    /// resource fields.
    /// </summary>
    public class ProduceStart : ScriptableObject
    {
        public string now;
        public string t;
        public string status;
        public string success;
        public ResourceClass resource;
        public string equip_id;
        public string serial_id;

        public class ResourceClass
        {
            public string bill;
            public string charcoal;
            public string coolant;
            public string file;
            public string max_resource;
            public string recovered_at;
            public string steel;
        }
    }

    public class ProduceContinue : ScriptableObject
    {
        public string now;
        public string t;
        /// <summary>
        /// Unlike the other three classes, status here is an int, so code that treats every status
        /// as text must convert this one.
        /// </summary>
        public int status;
        public ResourceClass resource;
        /// <summary>
        /// An array holding only the id pair for each entry, not the string-keyed dictionary that
        /// Produce uses; it is null until assigned.
        /// </summary>
        public EquipClass[] equip;

        public class ResourceClass
        {
            public string bill;
            public string charcoal;
            public string coolant;
            public string file;
            public string max_resource;
            public string recovered_at;
            public string steel;
        }

        public class EquipClass
        {
            public string equip_id;
            public string serial_id;
        }
    }

    /// <summary>
    /// Carries only the common resource, now, t and status fields, all strings.
    /// </summary>
    public class ProduceDestroy : ScriptableObject
    {
        public ResourceClass resource;
        public string now;
        public string t;
        public string status;

        public class ResourceClass
        {
            public string bill;
            public string charcoal;
            public string coolant;
            public string file;
            public string max_resource;
            public string recovered_at;
            public string steel;
        }
    }
}
