/*
 * Holds one row of the sword level table that pairs Type and Sword_level with Sword_exp;
 * SwordLevelMasterTable looks rows up by both keys together.
 */
namespace TORVATRA.Game.Touken.Master
{
	public class SwordLevelMaster : MasterBase
	{
		public SwordLevelMaster ()
		{

		}

		private int type;
		public int Type {
			get {
				return type;
			}
			set {
				type = value;
			}
		}

		private int sword_level;
		public int Sword_level {
			get {
				return sword_level;
			}
			set {
				sword_level = value;
			}
		}

		private int sword_exp;
		public int Sword_exp {
			get {
				return sword_exp;
			}
			set {
				sword_exp = value;
			}
		}
	}
}
