/*
 * Holds one conquest row pairing a conquest id with its name through plain get/set properties.
 */
using UnityEngine;
using LitJson;

namespace TORVATRA.Game.Touken.Master
{
	public class ConquestMaster : MasterBase {
		private int conquest_id;
		private string conquest_name;
		
		
		public int Conquest_id 
		{
			get{ return conquest_id; }
			set{ this.conquest_id = value; }
		}
		
		public string Conquest_name 
		{
			get{ return conquest_name; }
			set{ this.conquest_name = value; }
		}
		
		
	}
}
