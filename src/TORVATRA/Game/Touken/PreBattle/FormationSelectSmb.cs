/*
 * When the state is entered, stores a new PreBattleParameter over the animator in Param and does
 * nothing further.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.PreBattle.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.PreBattle
{
	public class FormationSelectSmb : TORVATRAStateMachineBehaviour
	{
		PreBattleParameter Param;

		public FormationSelectSmb()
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
