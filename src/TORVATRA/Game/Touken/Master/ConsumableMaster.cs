/*
 * Holds one consumable row: id, name, caption, type, effect amount and possession limit, each
 * behind a get/set property.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Master
{
	public class ConsumableMaster : MasterBase {
		private int consumable_id;
		private string consumable_name;
		private string caption;
		private int consumable_type;
		private int consumable_effect_amount;
		private int possession_limit;
		
		public int Consumable_id 
		{
			get{ return consumable_id; }
			set{ this.consumable_id = value; }
		}
		
		public string Consumable_name 
		{
			get{ return consumable_name; }
			set{ this.consumable_name = value; }
		}
		
		public string Caption 
		{
			// Each read converts literal backslash-n pairs in the stored caption to line breaks; a
			// null caption makes this getter throw.
			get {
				return caption.Replace( "\\n", "\n" );
			}
			set{ this.caption = value; }
		}
		
		public int Consumable_type 
		{
			get{ return consumable_type; }
			set{ this.consumable_type = value; }
		}
		
		public int Consumable_effect_amount 
		{
			get{ return consumable_effect_amount; }
			set{ this.consumable_effect_amount = value; }
		}
		
		public int Possession_limit 
		{
			get{ return possession_limit; }
			set{ this.possession_limit = value; }
		}
		
		
	}
}
