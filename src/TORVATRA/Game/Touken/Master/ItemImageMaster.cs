/*
 * Holds one row that links an item, given by Item_type and Item_id, and a Shop_id to an Item_name
 * and an Image_no under its own Id. Every property passes its field through unchanged, and nothing
 * here enforces that any value, Id included, is unique.
 */
namespace TORVATRA.Game.Touken.Master
{
	public class ItemImageMaster : MasterBase
	{
		public ItemImageMaster ()
		{
			
		}

		private int id;
		public int Id {
			get {
				return id;
			}
			set {
				id = value;
			}
		}

		private int item_type;
		public int Item_type {
			get {
				return item_type;
			}
			set {
				item_type = value;
			}
		}

		private int item_id;
		public int Item_id {
			get {
				return item_id;
			}
			set {
				item_id = value;
			}
		}

		private int shop_id;
		public int Shop_id {
			get {
				return shop_id;
			}
			set {
				shop_id = value;
			}
		}

		private string item_name;
		public string Item_name {
			get {
				return item_name;
			}
			set {
				item_name = value;
			}
		}

		private int image_no;
		public int Image_no {
			get {
				return image_no;
			}
			set {
				image_no = value;
			}
		}
	}
}
