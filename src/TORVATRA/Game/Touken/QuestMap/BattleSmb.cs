/*
 * On entry, starts the quest map battle with the formation id read from the animator. On exit,
 * clears the Battle flag.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class BattleSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public BattleSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<QuestMapScript>().StartBattle(Param.FormationId);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Reuses the Param built on entry, so exit depends on OnStateEnter having run for this
			// state first.
			Param.Battle = false;
		}
	}
}
