/*
 * Runs InitScroll on this object's ListScroll in Awake, before any Start runs.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Funitures
{
	public class Scrollinitializer : MonoBehaviour
	{
		private void Awake()
		{
			transform.GetComponent<ListScroll>().InitScroll();
		}

		private void Update()
		{
		}
	}
}
