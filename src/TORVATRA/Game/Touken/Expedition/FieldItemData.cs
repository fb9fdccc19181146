/*
 * Holds an item's type and id as two plain integers, with no checks on the values set.
 */
namespace TORVATRA.Game.Touken.Expedition
{
	using UnityEngine;

	public class FieldItemData
	{
		public int Item_type
		{
			get
			{
				return this.item_type;
			}
			set
			{
				this.item_type = value;
			}
		}

		public int Item_id
		{
			get
			{
				return this.item_id;
			}
			set
			{
				this.item_id = value;
			}
		}

		private int item_type;

		private int item_id;
	}
}
