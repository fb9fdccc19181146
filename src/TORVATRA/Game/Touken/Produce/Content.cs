/*
 * Holds inspector references for a two-sided row: each side has an equipment position object plus
 * select and cancel toggles, with no behaviour.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Master;

namespace TORVATRA.Game.Touken.Produce
{
	public class Content : TORVATRA.Game.Touken.Common.TORVATRAMonoBehaviour
	{		
		public GameObject LeftEqPos;
		public UnityEngine.UI.Toggle LeftSelectBtn;
		public UnityEngine.UI.Toggle LeftCancelBtn;

		public GameObject RightEqPos;
		public UnityEngine.UI.Toggle RightSelectBtn;
		public UnityEngine.UI.Toggle RightCancelBtn;
	}
}
