/*
 * Gives inspector-assigned access to the player-side and enemy-side attack effect objects.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
						   
public class AttackEffectContentCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public GameObject PlayerEffect;

	[SerializeField]
	public GameObject EnemyEffect;
}
