/*
 * On each entry into its Animator state, wraps that Animator in a new CriticalAttackParameter held
 * in Param, and does no further work on entry.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.CriticalAttack.AnimatorParameter;

namespace TORVATRA.Game.Touken.CriticalAttack
{
    public class CriticalAttackSmb : TORVATRAStateMachineBehaviour
    {
	    private CriticalAttackParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new CriticalAttackParameter(animator);
	    }
    }
}
