/*
 * Holds inspector-assigned references to a party entry's select and lock buttons and to the lock
 * button's icon and background images.
 */
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Conf;
using UnityEngine;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Formation
{
	public class FormationPartyStatus : TORVATRAMonoBehaviour
	{
		public GameObject mSelectBtn;

		public GameObject mLockBtn;

		public Image mLockBtnIcon;

		public Image mLockBtnBack;
	}
}
