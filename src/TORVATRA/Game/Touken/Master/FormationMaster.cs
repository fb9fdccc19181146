/*
 * Holds one formation row with id, name and a caption whose getter turns each literal backslash-n
 * pair into a newline on every read, so Caption must be set before it is read.
 */
namespace TORVATRA.Game.Touken.Master
{
	public class FormationMaster : MasterBase
	{
		public FormationMaster ()
		{
			
		}

		private int formation_id;
		public int Formation_id {
			get {
				return formation_id;
			}
			set {
				formation_id = value;
			}
		}

		private string formation_name;
		public string Formation_name {
			get {
				return formation_name;
			}
			set {
				formation_name = value;
			}
		}

		private string caption;
		public string Caption 
		{
			get { return caption.Replace("\\n","\n"); }
			set { caption = value; }
		}
	}
}
