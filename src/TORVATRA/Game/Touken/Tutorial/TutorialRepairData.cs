/*
 * Response data for a tutorial repair request. It holds the tutorial progress number, a slot
 * value, repair entries keyed by int with slot, serial and finish time, and the player's resource
 * amounts.
 */
using TORVATRA.Game.Touken.API;
using System.Collections.Generic;
using UnityEngine;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class TutorialRepairData : AbstractResponse
	{
		public int tutorial;

		public string sloat_no;

		public Dictionary<int, Repair> repair;
		public Resource resource;

		public class Repair
		{
			public string slot_no;
			public string serial_id;
			public string finished_at;
		}

		public class Resource
		{
			public int bill;
			public int charcoal;
			public int steel;
			public int coolant;
			public int file;
			public int max_resource;
			public string recovered_at;
		}
	}
}
