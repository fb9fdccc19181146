/*
 * Entering its state creates an EnsenParameter for the given Animator and assigns it to Param,
 * with no further work.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Ensen.AnimatorParameter;


namespace TORVATRA.Game.Touken.Ensen
{
    public class EnsenGunSmb : TORVATRAStateMachineBehaviour
    {
	    private EnsenParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new EnsenParameter(animator);
	    }
	
    }
}
