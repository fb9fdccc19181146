/*
 * Holds one mission row with id, category, type, name, caption and a visibility flag. All values
 * are stored unchanged except Caption, which turns literal backslash-n pairs into newlines on each
 * read. MissionMasterTable filters these rows by Mission_category.
 */
namespace TORVATRA.Game.Touken.Master{
	public class MissionMaster : MasterBase
	{
		public MissionMaster ()
		{

		}

		private int mission_id;
		public int Mission_id {
			get {
				return mission_id;
			}
			set {
				mission_id = value;
			}
		}

		private int mission_category;
		public int Mission_category {
			get {
				return mission_category;
			}
			set {
				mission_category = value;
			}
		}

		private int mission_type;
		public int Mission_type {
			get {
				return mission_type;
			}
			set {
				mission_type = value;
			}
		}

		private string mission_name;
		public string Mission_name {
			get {
				return mission_name;
			}
			set {
				mission_name = value;
			}
		}

		private string caption;
		public string Caption {
			get { return caption.Replace("\\n","\n"); }
			set { caption = value; }
		}
				
		/// <summary>
		/// Visible_flag is an int rather than a bool, so any value can be stored, and this class
		/// gives no meaning to any of them.
		/// </summary>
		private int visible_flag;
		public int Visible_flag {
			get {
				return visible_flag;
			}
			set {
				visible_flag = value;
			}
		}
	}
}
