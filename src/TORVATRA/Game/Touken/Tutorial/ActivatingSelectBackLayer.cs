/*
 * Swaps one tutorial overlay for another: it shows SelectBackLayerObj, then hides its own
 * GameObject.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class ActivatingSelectBackLayer : TORVATRAMonoBehaviour {
		public GameObject SelectBackLayerObj;
		public void SetActiveStatus() {
			SelectBackLayerObj.SetActive (true);
			gameObject.SetActive (false);
		}
	}
}
