/*
 * Entering its Animator state creates a DamageNumParameter for that Animator and keeps it in
 * Param, replacing any earlier one.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.DamageNum.AnimatorParameter;


namespace TORVATRA.Game.Touken.DamageNum
{
    public class StaySmb : TORVATRAStateMachineBehaviour
    {
	    private DamageNumParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new DamageNumParameter(animator);
	    }
	
    }
}
