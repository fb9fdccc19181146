/*
 * Fires one of the triggers ignition0, ignition1 or ignition2 at random on the lamp's Animator.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Home
{
	public class WinterNightAction : TORVATRAMonoBehaviour
	{
		public GameObject LanpLight;
		public void RandomLanp()
		{
			int nRand = Random.Range(0, 3);
			LanpLight.GetComponent<Animator>().SetTrigger("ignition" + nRand);
		}
	}
}
