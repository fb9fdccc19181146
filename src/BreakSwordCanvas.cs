/*
 * Holds the voice animation component played for the sword-break display.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// 1350-戦：刀剣破壊
/// </summary>
public class BreakSwordCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public AnimationVoice BreakVoiceObject;
}
