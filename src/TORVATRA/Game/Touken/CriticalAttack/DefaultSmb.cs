/*
 * Entering its state builds a CriticalAttackParameter around the Animator and stores it in Param,
 * replacing the earlier one; nothing else runs.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.CriticalAttack.AnimatorParameter;

namespace TORVATRA.Game.Touken.CriticalAttack
{
    public class DefaultSmb : TORVATRAStateMachineBehaviour
    {
	    private CriticalAttackParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new CriticalAttackParameter(animator);
	    }
    }
}
