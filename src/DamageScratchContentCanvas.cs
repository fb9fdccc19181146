/*
 * Holds the voice component and the three character image objects (normal, damaged and
 * red-damaged) used by the damage-scratch effect.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// 1320-戦：キャラが刀傷を受ける効果
/// </summary>
public class DamageScratchContentCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public AnimationVoice DamageVoiceObject;
	[SerializeField]
	public GameObject Chara;
	[SerializeField]
	public GameObject CharaDamage;
	[SerializeField]
	public GameObject CharaDamageRed;
}
