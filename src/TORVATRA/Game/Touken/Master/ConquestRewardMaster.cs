/*
 * Holds one conquest reward row: a field id with an item type, item id, amount given and a success
 * flag, all stored as plain integers with no range checks.
 */
using UnityEngine;
using LitJson;


namespace TORVATRA.Game.Touken.Master
{
	public class ConquestRewardMaster : MasterBase {

        private int field_id;
        private int item_type;
		private int item_id;
        private int giving_amount;
        private int success_flag;



		public int Field_id{
			get{ return field_id; }
			set{ this.field_id = value; }
		}

        public int Item_type
        {
            get { return item_type; }
            set { this.item_type = value; }
        }

		public int Item_id
		{
			get{ return item_id; }
			set{ this.item_id = value; }
		}

		public int Giving_amount
		{
			get{ return giving_amount; }
			set{ this.giving_amount = value; }
		}

        /// <summary>
        /// Kept as an int rather than a bool, so whatever number the master data holds is passed
        /// through unchanged.
        /// </summary>
        public int Success_flag
        {
            get { return success_flag; }
            set { this.success_flag = value; }
        }

		
	}
}
