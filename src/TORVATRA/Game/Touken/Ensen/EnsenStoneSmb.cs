/*
 * On state entry, wraps the entering Animator in a fresh EnsenParameter held in Param, overwriting
 * the previous instance.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Ensen.AnimatorParameter;


namespace TORVATRA.Game.Touken.Ensen
{
    public class EnsenStoneSmb : TORVATRAStateMachineBehaviour
    {
	    private EnsenParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new EnsenParameter(animator);
	    }
	
    }
}
