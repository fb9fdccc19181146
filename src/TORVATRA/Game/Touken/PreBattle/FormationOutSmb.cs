/*
 * On entry, builds a PreBattleParameter over the given animator and stores it in Param; nothing
 * else runs.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.PreBattle.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.PreBattle
{
	public class FormationOutSmb : TORVATRAStateMachineBehaviour
	{
		PreBattleParameter Param;

		public FormationOutSmb()
		{
		}

		public override void OnStateEnter(
			Animator Animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new PreBattleParameter(Animator);
		}
	}
}
