/*
 * On entering its state, wraps the Animator in a new EnsenParameter stored in Param, replacing any
 * earlier one.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Ensen.AnimatorParameter;

namespace TORVATRA.Game.Touken.Ensen
{
    public class DefaultSmb : TORVATRAStateMachineBehaviour
    {
	    private EnsenParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new EnsenParameter(animator);
	    }
    }
}
