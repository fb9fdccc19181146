/*
 * Wraps the animator on entry. On exit, hides the enemy search content owned by the PreBattle
 * component on the same GameObject.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class EnemySearchSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public EnemySearchSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Requires a PreBattle component beside the animator.
			animator.gameObject.GetComponent<PreBattle.PreBattle>().SearchEnemyContentParent.
				SetActive(false);
		}
	}
}
