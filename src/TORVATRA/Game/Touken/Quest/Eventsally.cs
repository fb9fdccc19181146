/*
 * Event id, event field id, party number and item id, carried on an APIParent.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Quest
{
	public class EventSally : APIParent
	{
		public int event_id;
		public int event_field_id;
		public int party_no;
		public int item_id;
	}
}
