/*
 * Holds inspector references for the battle-start display and has no logic. It holds a voice
 * animation component, the formation-selection text object, two text sprites, a player and an
 * enemy formation background object, and six numbered background sprites for each side.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// 1320-戦：戦闘開始
/// </summary>
public class BattleStartCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public AnimationVoice StartVoiceObject;
	[SerializeField]
	public GameObject SelectFormationText;
	[SerializeField]
	public Sprite EnsenText;
	[SerializeField]
	public Sprite ShirahasenText;
	[SerializeField]
	public GameObject PlayerFormationBg;
	[SerializeField]
	public GameObject EnemyFormationBg;
	/// <summary>
	/// The six numbered sprites per side are plain references, and nothing in this class chooses
	/// among them.
	/// </summary>
	[SerializeField]
	public Sprite PlayerFormationBg1;
	[SerializeField]
	public Sprite PlayerFormationBg2;
	[SerializeField]
	public Sprite PlayerFormationBg3;
	[SerializeField]
	public Sprite PlayerFormationBg4;
	[SerializeField]
	public Sprite PlayerFormationBg5;
	[SerializeField]
	public Sprite PlayerFormationBg6;
	[SerializeField]
	public Sprite EnemyFormationBg1;
	[SerializeField]
	public Sprite EnemyFormationBg2;
	[SerializeField]
	public Sprite EnemyFormationBg3;
	[SerializeField]
	public Sprite EnemyFormationBg4;
	[SerializeField]
	public Sprite EnemyFormationBg5;
	[SerializeField]
	public Sprite EnemyFormationBg6;
}
