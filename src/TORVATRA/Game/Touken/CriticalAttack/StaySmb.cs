/*
 * On state entry, wraps the entering Animator in a new CriticalAttackParameter kept in Param; the
 * state does nothing more here.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.CriticalAttack.AnimatorParameter;


namespace TORVATRA.Game.Touken.CriticalAttack
{
    public class StaySmb : TORVATRAStateMachineBehaviour
    {
	    private CriticalAttackParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new CriticalAttackParameter(animator);
	    }
	
    }
}
