/*
 * Groups inspector-assigned references for an attack: two normal voice patterns, a critical voice,
 * and the player and enemy objects with their character objects.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
						   
public class AttackerContentCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public AnimationVoice NormalVoicePatternA;

	[SerializeField]
	public AnimationVoice NormalVoicePatternB;

	[SerializeField]
	public AnimationVoice CriticalVoice;

	[SerializeField]
	public GameObject Player;

	[SerializeField]
	public GameObject PlayerChar;

	[SerializeField]
	public GameObject Enemy;

	[SerializeField]
	public GameObject EnemyChar;
}
