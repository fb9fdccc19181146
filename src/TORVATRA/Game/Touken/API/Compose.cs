/*
 * A data container for compose results. Its values are strings, or string-keyed dictionaries of
 * classes whose fields are all strings. Callers must therefore parse numeric-looking values such
 * as num, level or atk before doing arithmetic with them. The dictionaries start empty, so a
 * freshly created instance can be looked up without a null check.
 */
namespace TORVATRA.Game.Touken.API{ 
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using File = System.IO.File;

		[Serializable]
public class Compose : ScriptableObject {
			public string Success;
			/// <summary>
			/// Each entry pairs a consumable_id with a num count, keyed by a string id.
			/// </summary>
			public Dictionary<string,ItemClass> item = new Dictionary<string, ItemClass>();
			[Serializable]
			public class ItemClass{
				public string consumable_id;
				public string num;
			}				
			/// <summary>
			/// Has the same field set as Composition.SwordClass, but it is a separate nested type.
			/// Values must be copied field by field between the two; they cannot be assigned
			/// across.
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
			/// <summary>
			/// Holds only the four *_up values, a subset of SwordClass's fields. It is keyed on its
			/// own, independently of the sword dictionary.
			/// </summary>
			public Dictionary<string,UpParamClass> up_param = new Dictionary<string, UpParamClass>();
			[Serializable]
			public class UpParamClass{
				public string atk_up;
				public string back_up;
				public string def_up;
				public string mobile_up;
			}				
			public string now;
			public string t;
			public string status;
		}
}
