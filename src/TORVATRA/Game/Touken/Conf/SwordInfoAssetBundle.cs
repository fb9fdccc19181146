/*
 * Holds four public Sprite fields, one each for the normal, injury, battle and serious states.
 */
using UnityEngine;
using TORVATRA.Game.Touken;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Conf
{
    public class SwordInfoAssetBundle : TORVATRAMonoBehaviour
    {
		public Sprite mNormal;
		public Sprite mInjury;
		public Sprite mBattle;
		public Sprite mSerious;
    }
}
