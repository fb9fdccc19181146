/*
 * Holds a gray sprite reference, set on the component, with no behaviour.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
namespace TORVATRA.Game.Touken.Quest
{
	public class GraySprite : TORVATRAMonoBehaviour
	{
		public Sprite grayThumSprite;
	}
}
