/*
 * Holds inspector references to the player and enemy member containers and their per-member object
 * arrays.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
						 
public class BattleMemberContentCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public GameObject PlayerContent;

	[SerializeField]
	public GameObject EnemyContent;

	[SerializeField]
	public GameObject[] PlayerP;

	[SerializeField]
	public GameObject[] EnemyP;
}
