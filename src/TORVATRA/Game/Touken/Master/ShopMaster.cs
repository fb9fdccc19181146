/*
 * Holds one shop row with id, name, caption, category, Discount, Price, Discount_price, Sale_flag
 * and three Dummy ints. Price and Discount_price are stored separately, and nothing here derives
 * either one from the other or from Discount, so they can disagree.
 */
namespace TORVATRA.Game.Touken.Master
{
	public class ShopMaster : MasterBase
	{
		public ShopMaster ()
		{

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

		private string shop_name;
		public string Shop_name {
			get {
				return shop_name;
			}
			set {
				shop_name = value;
			}
		}

		private string caption;
		public string Caption {
			// Each read turns literal backslash-n pairs into newlines while the stored text stays
			// unchanged, so a null caption must not be read.
			get { return caption.Replace("\\n","\n"); }
			set { caption = value; }
		}
		
		private int shop_category;
		public int Shop_category {
			get {
				return shop_category;
			}
			set {
				shop_category = value;
			}
		}

		/// <summary>
		/// Dummy_1, Dummy_2 and Dummy_3 are stored and returned unchanged, and this class gives
		/// them no meaning.
		/// </summary>
		private int dummy_1;
		public int Dummy_1 {
			get {
				return dummy_1;
			}
			set {
				dummy_1 = value;
			}
		}
	
		private int discount;
		public int Discount {
			get {
				return discount;
			}
			set {
				discount = value;
			}
		}

		private int price;
		public int Price {
			get {
				return price;
			}
			set {
				price = value;
			}
		}

		private int discount_price;
		public int Discount_price {
			get {
				return discount_price;
			}
			set {
				discount_price = value;
			}
		}

		private int sale_flag;
		public int Sale_flag {
			get {
				return sale_flag;
			}
			set {
				sale_flag = value;
			}
		}

		private int dummy_2;
		public int Dummy_2{
			get {
				return dummy_2;
			}
			set {
				dummy_2 = value;
			}
		}

		private int dummy_3;
		public int Dummy_3 {
			get {
				return dummy_3;
			}
			set {
				dummy_3 = value;
			}
		}
		
	}
}
