/*
 * On entering its state, wraps the Animator in a new DamageScratchParameter held in Param; nothing
 * else runs on entry.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.DamageScratch.AnimatorParameter;

namespace TORVATRA.Game.Touken.DamageScratch
{
    public class DefaultSmb : TORVATRAStateMachineBehaviour
    {
	    private DamageScratchParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new DamageScratchParameter(animator);
	    }
    }
}
