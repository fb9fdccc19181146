/*
 * On entering the state, wraps the animator in a PreBattleParameter held in Param; no other action
 * follows.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.PreBattle.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.PreBattle
{
	public class ScoutSuccessSmb : TORVATRAStateMachineBehaviour
	{
		PreBattleParameter Param;

		public ScoutSuccessSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new PreBattleParameter(animator);
		}
	}
}
