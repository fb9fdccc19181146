/*
 * Holds one composition row for a Sword_id with four int values, Atk_up, Def_up, Mobile_up and
 * Back_up, whose names match four of the seven _up properties on SwordMaster. Values are stored
 * unchanged, and this class applies them to nothing.
 */
namespace TORVATRA.Game.Touken.Master
{
	public class SwordCompositionMaster : MasterBase
	{
		public SwordCompositionMaster ()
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
	}
}
