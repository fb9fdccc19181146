/*
 * Holds one voice row for a Sword_id with category, type, a Message and a Filename. Message's
 * getter turns each literal backslash-n pair into a newline on every read, so text stored with
 * escapes comes out as several lines, and Filename is returned unchanged.
 */
namespace TORVATRA.Game.Touken.Master
{
	public class VoiceMaster : MasterBase
	{
		public VoiceMaster ()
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

		private int voice_category;
		public int Voice_category {
			get {
				return voice_category;
			}
			set {
				voice_category = value;
			}
		}

		private int voice_type;
		public int Voice_type {
			get {
				return voice_type;
			}
			set {
				voice_type = value;
			}
		}

		private string message;
		public string Message {
			get { return message.Replace("\\n","\n"); }
			set { message = value; }
		}

		private string filename;
		public string Filename {
			get {
				return filename;
			}
			set {
				filename = value;
			}
		}
	}
}
