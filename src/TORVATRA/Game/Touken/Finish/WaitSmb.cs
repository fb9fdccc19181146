/*
 * Entering its Animator state wraps that Animator in a new FinishParameter held in Param; no other
 * work is done.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Finish.AnimatorParameter;


namespace TORVATRA.Game.Touken.Finish
{
    public class WaitSmb : TORVATRAStateMachineBehaviour
    {
	    private FinishParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new FinishParameter(animator);
	    }
    }
}
