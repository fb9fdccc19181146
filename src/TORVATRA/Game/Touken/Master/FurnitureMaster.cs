/*
 * Holds one furniture row with id, type, name and order as plain get/set properties with no
 * checks. Furniture_order is only stored here, and nothing in this class sorts or compares by it.
 */
namespace TORVATRA.Game.Touken.Master
{
	public class FurnitureMaster : MasterBase
	{
		public FurnitureMaster ()
		{

		}

		private int furniture_id;
		public int Furniture_id {
			get {
				return furniture_id;
			}
			set {
				furniture_id = value;
			}
		}

		private int furniture_type;
		public int Furniture_type {
			get {
				return furniture_type;
			}
			set {
				furniture_type = value;
			}
		}

		private string furniture_name;
		public string Furniture_name {
			get {
				return furniture_name;
			}
			set {
				furniture_name = value;
			}
		}

		private int furniture_order;
		public int Furniture_order {
			get {
				return furniture_order;
			}
			set {
				furniture_order = value;
			}
		}
	}
}
