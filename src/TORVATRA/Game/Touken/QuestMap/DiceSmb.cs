/*
 * On entry, starts the dice through QuestMapScript and clears Battle. On exit, clears Dice, so
 * both flags are false once the state is left.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class DiceSmb : TORVATRAStateMachineBehaviour
	{
		QuestMapParameter Param;

		public DiceSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new QuestMapParameter(animator);
			animator.gameObject.GetComponent<QuestMapScript>().StartDice();
			Param.Battle = false;
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Uses the Param from OnStateEnter, which must have run first.
			Param.Dice = false;
		}
	}
}
