/*
 * A data container for composition state: swords, equipment, parties and their slots, a single
 * duty record and a pair of integer lists. Most values are strings, so callers parse them before
 * comparing or calculating. The sword, equip and party dictionaries and each party's slot
 * dictionary start empty. The duty and extreme fields have no initialiser and stay null until
 * something assigns them.
 */
namespace TORVATRA.Game.Touken.API{ 
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using File = System.IO.File;
	
	[Serializable]
	public class Composition : ScriptableObject {
		/// <summary>
		/// Has the same field layout as Compose.SwordClass but is a distinct type, so data moves
		/// between them only by copying each field.
		/// </summary>
		public Dictionary<string,SwordClass> sword = new Dictionary<string, SwordClass>();
		[Serializable]
		public class SwordClass{
			public string atk;
			public string atk_up;
			public string back;
			public string back_up;
			public string created_at;
			public string def;
			public string def_up;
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

		public Dictionary<string,EquipClass> equip = new Dictionary<string, EquipClass>();
		[Serializable]
		public class EquipClass{
			public string serial_id;
			public string equip_id;
			public string soldier;
		}

		/// <summary>
		/// Each party nests a second dictionary of slots. Reaching a sword takes two lookups: party
		/// key, then slot key, which gives the serial_id.
		/// </summary>
		public Dictionary<string,PartyClass> party = new Dictionary<string, PartyClass>();
		[Serializable]
		public class PartyClass{
			public string finished_at;
			public string party_name;
			public string party_no;
			public string status;
			/// <summary>
			/// Starts empty for every new PartyClass. A party with no slots therefore yields an
			/// empty dictionary rather than null.
			/// </summary>
			public Dictionary<string,SlotClass> slot = new Dictionary<string, SlotClass>();
		}
		[Serializable]
		public class SlotClass{
			public string serial_id;
		}

		/// <summary>
		/// A single object, not a dictionary. Each of its paired fields (horse, field, bout) comes
		/// as an id1/id2 pair.
		/// </summary>
		public DutyClass duty;
		[Serializable]
		public class DutyClass{
			public string type;
			public string horse_id1;
			public string horse_id2;
			public string field_id1;
			public string field_id2;
			public string bout_id1;
			public string bout_id2;
			public string finished_at;
		}

		public ExtremeClass extreme;
		[Serializable]
		public class ExtremeClass{
			/// <summary>
			/// These two lists are the only integer-typed values in the class. Both start empty
			/// once an ExtremeClass is created.
			/// </summary>
			public List<int> leave = new List<int>();
			public List<int> back = new List<int>();
		}

		public string now;
		public string t;
		public string status;
	}
}
