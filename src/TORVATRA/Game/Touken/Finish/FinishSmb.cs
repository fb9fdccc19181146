/*
 * On state entry, builds a FinishParameter around the entering Animator and stores it in Param,
 * replacing the old one.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Finish.AnimatorParameter;

namespace TORVATRA.Game.Touken.Finish
{
    public class FinishSmb : TORVATRAStateMachineBehaviour
    {
	    private FinishParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new FinishParameter(animator);
	    }
    }
}
