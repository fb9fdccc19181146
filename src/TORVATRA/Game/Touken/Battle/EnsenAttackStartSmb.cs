/*
 * Entering its state creates a BattleParameter for the given Animator and keeps it in Param,
 * overwriting any earlier instance.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle.AnimatorParameter;

namespace TORVATRA.Game.Touken.Battle
{
    public class EnsenAttackStartSmb : TORVATRAStateMachineBehaviour
    {
	    private BattleParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new BattleParameter(animator);
	    }
    }
}
