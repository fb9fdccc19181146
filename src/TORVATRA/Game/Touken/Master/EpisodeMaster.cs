/*
 * Holds one episode row: an episode id, its name and a count of fields, all returned exactly as
 * the setters stored them.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Master
{
	public class EpisodeMaster : MasterBase {
		private int episode_id;
		private string episode_name;
		private int totalnum_fields;
		

		public int Episode_id 
		{
			get{ return episode_id; }
			set{ this.episode_id = value; }
		}
		
		public string Episode_name 
		{
			get{ return episode_name; }
			set{ this.episode_name = value; }
		}
		
		public int Totalnum_fields 
		{
			get{ return totalnum_fields; }
			set{ this.totalnum_fields = value; }
		}
		
		
	}
}
