/*
 * Plain data pair of an item type and an item id, read and written through properties with no
 * checks.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Quest
{
	public class FieldItemData
	{
		private int item_type;
		private int item_id;
		
		//プロパティアクセッサ
		public int Item_type
		{
			set
			{
				item_type = value;
			}
			get
			{
				return item_type;
			}
		}
		
		public int Item_id
		{
			set
			{
				item_id = value;
			}
			get
			{
				return item_id;
			}
		}
	}
}
