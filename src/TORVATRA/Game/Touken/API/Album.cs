/*
 * Response data: scene strings plus sword entries, each an id with an image flag.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.API
{
	public class Album : AbstractResponse
	{
		public string[] scene;
		public SwordClass[] sword;

		public class SwordClass
		{
			public string image_flg;
			public int sword_id;
		}
	}
}
