/*
 * Whenever its Animator state is entered, builds a DamageBreak_AnimParameter around that Animator
 * and stores it in Param, overwriting the previous one.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.DamageBreak_Anim.AnimatorParameter;

namespace TORVATRA.Game.Touken.DamageBreak_Anim
{
    public class DamageBreak_AnimSmb : TORVATRAStateMachineBehaviour
    {
	    private DamageBreak_AnimParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new DamageBreak_AnimParameter(animator);
	    }
    }
}
