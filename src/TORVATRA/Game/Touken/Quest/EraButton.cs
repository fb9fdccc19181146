/*
 * Component that holds the array of era button objects for the inspector.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Quest
{
	public class EraButton : TORVATRAMonoBehaviour
	{
		public GameObject[] EraButtons;
	}
}
