/*
 * Exposes an editor-assigned array of toggles and holds no logic.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Shop{
	public class TabManager : MonoBehaviour {



		public Toggle[] tabContent;

	}
}
