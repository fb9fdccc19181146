/*
 * Holds one mission condition with its Mission_id and Achievement_amount, both plain ints;
 * MissionConditionMasterTable.getData finds rows by Mission_id.
 */
namespace TORVATRA.Game.Touken.Master
{
	public class MissionConditionMaster : MasterBase
	{
		public MissionConditionMaster ()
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

		private int achievement_amount;
		public int Achievement_amount {
			get {
				return achievement_amount;
			}
			set {
				achievement_amount = value;
			}
		}
	}
}
