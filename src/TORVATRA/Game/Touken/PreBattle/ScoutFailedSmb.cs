/*
 * On state entry, only creates a PreBattleParameter for the animator and keeps it in the Param
 * field.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.PreBattle.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.PreBattle
{
	public class ScoutFailedSmb : TORVATRAStateMachineBehaviour
	{
		PreBattleParameter Param;

		public ScoutFailedSmb()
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
