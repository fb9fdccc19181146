/*
 * Holds one sword row with its ids, Name and Alias, Symbol, two separate type ints, Rarity,
 * Max_level, seven stat values each paired with an _up value, four Get_ and four Care_ amounts,
 * Equip_slot, Loyalties, the Artist and Voice_actor strings, Image_id and Grow_type. Every
 * property passes its field through unchanged, with no checks across fields.
 * SwordCompositionMaster and VoiceMaster carry the same Sword_id key.
 */
using UnityEngine;
using System;
using ICSharpCode.SharpZipLib.Zip;

namespace TORVATRA.Game.Touken.Master
{
	public class SwordMaster : MasterBase
	{
		public SwordMaster ()
		{

		}

		private int sword_id;
		public int Sword_id {
			get {
				return sword_id;
			}
			set {
				sword_id = value;
			}
		}

		private int base_id;
		public int Base_id {
			get {
				return base_id;
			}
			set {
				base_id = value;
			}
		}

		/// <summary>
		/// Name, Alias, Artist and Voice_actor start as string.Empty, so they read as empty rather
		/// than null until assigned; assigning null still stores null.
		/// </summary>
		private string name = string.Empty;
		public string Name {
			get {
				return name;
			}
			set {
				name = value;
			}
		}

		private string alias = string.Empty;
		public string Alias {
			get {
				return alias;
			}
			set {
				alias = value;
			}
		}

		private int symbol;
		public int Symbol {
			get {
				return symbol;
			}
			set {
				symbol = value;
			}
		}

		private int style_id;
		public int Style_id {
			get {
				return style_id;
			}
			set {
				style_id = value;
			}
		}

		/// <summary>
		/// Type and realType are independent fields, so setting one leaves the other unchanged;
		/// realType keeps its lowercase first letter, and callers must use that exact spelling.
		/// </summary>
		private int type;
		public int Type {
			get {
				return type;
			}
			set {
				type = value;
			}
		}
		
		private int realtype;
		public int realType {
			get {
				return realtype;
			}
			set {
				realtype = value;
			}
		}

		private int rarity;
		public int Rarity {
			get {
				return rarity;
			}
			set {
				rarity = value;
			}
		}

		/// <summary>
		/// Max_level is stored for each sword and never compared with
		/// SwordLevelMasterTable.getMaxLevel, which reads the last level row instead.
		/// </summary>
		private int max_level;
		public int Max_level {
			get {
				return max_level;
			}
			set {
				max_level = value;
			}
		}

		/// <summary>
		/// Hp through Hide are seven stat values; Hp_up through Hide_up follow in the same order,
		/// one for each stat, and nothing here adds one to the other.
		/// </summary>
		private int hp;
		public int Hp {
			get {
				return hp;
			}
			set {
				hp = value;
			}
		}

		private int atk;
		public int Atk {
			get {
				return atk;
			}
			set {
				atk = value;
			}
		}

		private int def;
		public int Def {
			get {
				return def;
			}
			set {
				def = value;
			}
		}

		private int mobile;
		public int Mobile {
			get {
				return mobile;
			}
			set {
				mobile = value;
			}
		}

		private int back;
		public int Back {
			get {
				return back;
			}
			set {
				back = value;
			}
		}

		private int scout;
		public int Scout {
			get {
				return scout;
			}
			set {
				scout = value;
			}
		}

		private int hide;
		public int Hide {
			get {
				return hide;
			}
			set {
				hide = value;
			}
		}

		private int hp_up;
		public int Hp_up {
			get {
				return hp_up;
			}
			set {
				hp_up = value;
			}
		}

		private int atk_up;
		public int Atk_up {
			get {
				return atk_up;
			}
			set {
				atk_up = value;
			}
		}

		private int def_up;
		public int Def_up {
			get {
				return def_up;
			}
			set {
				def_up = value;
			}
		}

		private int mobile_up;
		public int Mobile_up {
			get {
				return mobile_up;
			}
			set {
				mobile_up = value;
			}
		}

		private int back_up;
		public int Back_up {
			get {
				return back_up;
			}
			set {
				back_up = value;
			}
		}

		private int scout_up;
		public int Scout_up {
			get {
				return scout_up;
			}
			set {
				scout_up = value;
			}
		}

		private int hide_up;
		public int Hide_up {
			get {
				return hide_up;
			}
			set {
				hide_up = value;
			}
		}

		/// <summary>
		/// Get_charcoal through Get_file and Care_charcoal through Care_file follow the order
		/// charcoal, steel, coolant, file, the same four amounts that MissionRewardMaster carries
		/// next to Bill.
		/// </summary>
		private int get_charcoal;
		public int Get_charcoal {
			get {
				return get_charcoal;
			}
			set {
				get_charcoal = value;
			}
		}

		private int get_steel;
		public int Get_steel {
			get {
				return get_steel;
			}
			set {
				get_steel = value;
			}
		}

		private int get_coolant;
		public int Get_coolant {
			get {
				return get_coolant;
			}
			set {
				get_coolant = value;
			}
		}

		private int get_file;
		public int Get_file {
			get {
				return get_file;
			}
			set {
				get_file = value;
			}
		}

		private int care_charcoal;
		public int Care_charcoal {
			get {
				return care_charcoal;
			}
			set {
				care_charcoal = value;
			}
		}

		private int care_steel;
		public int Care_steel {
			get {
				return care_steel;
			}
			set {
				care_steel = value;
			}
		}

		private int care_coolant;
		public int Care_coolant {
			get {
				return care_coolant;
			}
			set {
				care_coolant = value;
			}
		}

		private int care_file;
		public int Care_file {
			get {
				return care_file;
			}
			set {
				care_file = value;
			}
		}

		/// <summary>
		/// Equip_slot and Loyalties are plain ints with no range check, so zero or negative values
		/// are stored as given.
		/// </summary>
		private int equip_slot;
		public int Equip_slot {
			get {
				return equip_slot;
			}
			set {
				equip_slot = value;
			}
		}

		private int loyalties;
		public int Loyalties {
			get {
				return loyalties;
			}
			set {
				loyalties = value;
			}
		}
		
		private string artist = string.Empty;
		public string Artist {
			get {
				return artist;
			}
			set {
				artist = value;
			}
		}
		
		private string voice_actor = string.Empty;
		public string Voice_actor {
			get {
				return voice_actor;
			}
			set {
				voice_actor = value;
			}
		}
		
		private int image_id;
		public int Image_id {
			get {
				return image_id;
			}
			set {
				image_id = value;
			}
		}
		
		private int grow_type;
		public int Grow_type {
			get {
				return grow_type;
			}
			set {
				grow_type = value;
			}
		}
	}
}
