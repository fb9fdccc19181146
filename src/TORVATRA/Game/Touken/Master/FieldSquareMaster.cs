/*
 * Holds one field square row. Each property passes its field through unchanged, so unset values
 * read as 0, and nothing here checks ranges or whether ids exist in other masters.
 */
namespace TORVATRA.Game.Touken.Master
{
	public class FieldSquareMaster : MasterBase
	{
		public FieldSquareMaster ()
		{
			
		}

        /// <summary>
        /// Episode_id is the one member EventSquareMaster lacks; that class has Area_id in this
        /// place, and the remaining eight properties match by name.
        /// </summary>
        private int episode_id;
        public int Episode_id
        {
            get { return episode_id; }
            set { episode_id = value; }
        }

        private int field_id;
		public int Field_id {
			get {
				return field_id;
			}
			set {
				field_id = value;
			}
		}

		private int layer_num;
		public int Layer_num {
			get {
				return layer_num;
			}
			set {
				layer_num = value;
			}
		}

		private int square_id;
		public int Square_id {
			get {
				return square_id;
			}
			set {
				square_id = value;
			}
		}

		private int category;
		public int Category {
			get {
				return category;
			}
			set {
				category = value;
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

		private int giving_amount;
		public int Giving_amount {
			get {
				return giving_amount;
			}
			set {
				giving_amount = value;
			}
		}

		private int bgm_id;
		public int Bgm_id {
			get {
				return bgm_id;
			}
			set {
				bgm_id = value;
			}
		}
	}
}
