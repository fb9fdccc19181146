/*
 * Plain data model for forge-related state: swords, forge slots, equipment and parties in
 * string-keyed dictionaries, plus one resource record and one duty record. Every scalar value is a
 * string. Readers therefore parse numbers with int.Parse, for example a sword's level and
 * sword_id. They compare flags as text, for example status against "0" and protect against "1".
 */
using UnityEngine;
using System.Collections.Generic;

namespace TORVATRA.Game.Touken.API
{
	public class Forge : ScriptableObject {
		/// <summary>
		/// Keyed by sword serial id. The dismantle screen looks entries up by the serial_id values
		/// of the server's sword list, so a serial id absent here makes that lookup throw.
		/// </summary>
		public Dictionary<string, cSword> sword = new Dictionary<string, cSword>();
		public Dictionary<string, cForge> forge = new Dictionary<string, cForge>();
		public Dictionary<string, cEquip> equip = new Dictionary<string, cEquip>();
		public cResource resource;
		public Dictionary<string, cParty> party = new Dictionary<string, cParty>();
		/// <summary>
		/// Its six horse, field and bout ids are compared with sword serial ids; a sword whose
		/// serial id matches any of them is left out of the dismantle list.
		/// </summary>
		public cDuty duty;
		public string now;
		public string t;
		public string status;

		public class cResource 
		{
			public string bill;
			public string charcoal;
			public string steel;
			public string coolant;
			public string file;
			public string max_resource;
			public string recovered_at;
		}
		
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
		public class cForge 
		{
			public string slot_no;
			public string sword_id;
			public string finished_at;
			public string object_id;
		}
		public class cEquip 
		{
			public string serial_id;
			public string equip_id;
			public string soldier;
		}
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
		public class cParty 
		{
			public string party_no;
			public string status;
			public string party_name;
			public string finished_at;
			/// <summary>
			/// Each slot holds only a serial_id; a sword whose serial id sits in any slot of any
			/// party is left out of the dismantle list.
			/// </summary>
			public Dictionary<string, cSlot> slot = new Dictionary<string, cSlot>();
		}
		public class cSlot 
		{
			public string serial_id;
		}
	}
}
