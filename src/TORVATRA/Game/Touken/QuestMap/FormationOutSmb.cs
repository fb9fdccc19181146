/*
 * Pairs with the formation-in state. On exit, hides the formation selection content that the other
 * state showed, using the PreBattle component beside the animator.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.PreBattle.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestMap
{
	public class FormationOutSmb : TORVATRAStateMachineBehaviour
	{
		PreBattleParameter Param;

		public FormationOutSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			// Wraps the animator in PreBattleParameter, not QuestMapParameter, unlike the other
			// quest map behaviours.
			Param = new PreBattleParameter(animator);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			animator.gameObject.GetComponent<PreBattle.PreBattle>().SelectFormationContent.
				SetActive(
					false);
		}
	}
}
