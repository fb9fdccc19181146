/*
 * Holds the voice component and four overlay objects (normal, big, black and glow) for the
 * serious-damage display.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// 1350-戦：中傷大破
/// </summary>
public class SeriouslyDeadlyCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public AnimationVoice SeriouslyVoiceObject;
	[SerializeField]
	public GameObject Serious;
	[SerializeField]
	public GameObject SeriousBig;
	[SerializeField]
	public GameObject SeriousBlack;
	[SerializeField]
	public GameObject SeriousGlow;
}
