/*
 * Holds inspector references for ranged-attack drawing. Each side, player and enemy, has a root
 * object plus separate arrow, gun and stone projectile objects, and no logic lives here.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

/// <summary>
/// 1320-戦：遠戦での矢や鉄砲の描画
/// </summary>
public class EnsenAttackContentCanvas : TORVATRAMonoBehaviour
{
	[SerializeField]
	public GameObject Player;
	[SerializeField]
	public GameObject PlayerEnsenArrow;
	[SerializeField]
	public GameObject PlayerEnsenGun;
	[SerializeField]
    public GameObject PlayerEnsenStone;
	[SerializeField]
	public GameObject Enemy;
	[SerializeField]
	public GameObject EnemyEnsenArrow;
	[SerializeField]
	public GameObject EnemyEnsenGun;
	[SerializeField]
    public GameObject EnemyEnsenStone;
}
