/*
 * Holds the voice component, the two cut-in character icons and the two attacking characters, one
 * per side, for the one-on-one display.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// 1320-戦：合戦場味方一騎討ち
/// </summary>
public class OneOnOneContentCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public AnimationVoice OneOnOneVoiceObject;
	[SerializeField]
	public GameObject CutinPlayerCharaIcon;
	[SerializeField]
	public GameObject CutinEnemyCharaIcon;
	[SerializeField]
	public GameObject AttackerPlayerChara;
	[SerializeField]
	public GameObject AttackerEnemyChara;
}
