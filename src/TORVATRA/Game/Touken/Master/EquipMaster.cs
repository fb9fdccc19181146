/*
 * Holds one equipment row: id, name, description, type, rarity, seven stat values and four dispose
 * amounts, each a plain field behind a get/set property. Description is returned as stored, so
 * unlike the caption getters elsewhere, backslash-n sequences in it are not turned into line
 * breaks.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Master
{
	public class EquipMaster : MasterBase {
		private int equipId;
		private string name;
		private string description;
		private int type;
		private int rarity;
		/// <summary>
		/// The stat values from atk through soldier are stored unchecked, so zero or negative
		/// values reach callers unchanged.
		/// </summary>
		private int atk;
		private int def;
		private int mobile;
		private int back;
		private int scout;
		private int hide;
		private int soldier;
		/// <summary>
		/// The four dispose values are independent integers with no bounds applied here; a zero is
		/// returned as zero.
		/// </summary>
		private int disposeCharcoal;
		private int disposeSteel;
		private int disposeCoolant;
		private int disposeFile;
		
		public int EquipId 
		{
			get{ return equipId; }
			set{ this.equipId = value; }
		}
		
		public string Name 
		{
			get{ return name; }
			set{ this.name = value; }
		}
		
		public string Description 
		{
			get{ return description; }
			set{ this.description = value; }
		}
		
		public int Type 
		{
			get{ return type; }
			set{ this.type = value; }
		}
		
		public int Rarity 
		{
			get{ return rarity; }
			set{ this.rarity = value; }
		}
		
		public int Atk 
		{
			get{ return atk; }
			set{ this.atk = value; }
		}
		
		public int Def 
		{
			get{ return def; }
			set{ this.def = value; }
		}
		
		public int Mobile 
		{
			get{ return mobile; }
			set{ this.mobile = value; }
		}
		
		public int Back 
		{
			get{ return back; }
			set{ this.back = value; }
		}
		
		public int Scout 
		{
			get{ return scout; }
			set{ this.scout = value; }
		}
		
		public int Hide 
		{
			get{ return hide; }
			set{ this.hide = value; }
		}
		
		public int Soldier 
		{
			get{ return soldier; }
			set{ this.soldier = value; }
		}
		
		public int DisposeCharcoal 
		{
			get{ return disposeCharcoal; }
			set{ this.disposeCharcoal = value; }
		}
		
		public int DisposeSteel 
		{
			get{ return disposeSteel; }
			set{ this.disposeSteel = value; }
		}
		
		public int DisposeCoolant 
		{
			get{ return disposeCoolant; }
			set{ this.disposeCoolant = value; }
		}
		
		public int DisposeFile 
		{
			get{ return disposeFile; }
			set{ this.disposeFile = value; }
		}
		
		
	}
}
