/*
 * Holds two alternative sound components, pattern A and pattern B, for the damage effect.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// 1320-戦：合戦場刀傷
/// </summary>
public class PlayerDamageEffectCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public AnimationSound VoicePatternA;

	[SerializeField]
	public AnimationSound VoicePatternB;
}
