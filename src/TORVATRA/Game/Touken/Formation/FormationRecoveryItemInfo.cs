/*
 * Holds one recovery item row's count labels, use toggle and item id, all filled by
 * FormationRecovery.Initialize.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine.UI;

namespace TORVATRA.Game.Touken.Formation
{
	public class FormationRecoveryItemInfo : TORVATRAMonoBehaviour
	{
		public Text mNum;

		public Text mNumAfter;

		public Toggle mUseBtn;

		public int mItemId;
	}
}
