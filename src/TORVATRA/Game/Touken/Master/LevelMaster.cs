/*
 * Holds one level row that pairs Level with Exp, Resource_limit and Gold; values are stored as
 * given, and no ordering or rule between levels is enforced.
 */
namespace TORVATRA.Game.Touken.Master
{
	public class LevelMaster : MasterBase
	{
		public LevelMaster ()
		{
			
		}

		private int level;
		public int Level {
			get {
				return level;
			}
			set {
				level = value;
			}
		}

		private int exp;
		public int Exp {
			get {
				return exp;
			}
			set {
				exp = value;
			}
		}

		private int resource_limit;
		public int Resource_limit {
			get {
				return resource_limit;
			}
			set {
				resource_limit = value;
			}
		}

		private int gold;
		public int Gold {
			get {
				return gold;
			}
			set {
				gold = value;
			}
		}
	}
}
