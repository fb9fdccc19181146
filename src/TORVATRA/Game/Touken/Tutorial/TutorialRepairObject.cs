/*
 * Holds references to the repair screen toggles used by the repair tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Tutorial
{
	public class TutorialRepairObject : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
	{
		public Toggle swordNode;
		public Toggle selectBtn;
		public Toggle repairStartBtn;
		public Toggle helpBtn;
		public Toggle useHelpBtn;
	}
}
