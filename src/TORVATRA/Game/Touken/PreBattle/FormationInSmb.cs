/*
 * On entering the state, wraps the animator in a PreBattleParameter kept in Param; no other work
 * is done.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.PreBattle.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.PreBattle
{
	public class FormationInSmb : TORVATRAStateMachineBehaviour
	{
		PreBattleParameter Param;

		public FormationInSmb()
		{
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo state, int layerIndex)
		{
			Param = new PreBattleParameter(animator);
		}
	}
}
