/*
 * Holds one list page's panel and its per-slot name, price, button and disabled-overlay
 * references.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Funitures
{
	public class ObjRetain : MonoBehaviour
	{
		public Text[] mGardenName;
		public Text[] mPrice;
		public GameObject[] mButton;
		public GameObject mPanel;
		public GameObject[] mDisabled;
	}
}
