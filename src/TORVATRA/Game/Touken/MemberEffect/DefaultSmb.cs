/*
 * Each entry into its Animator state builds a MemberEffectParameter for that Animator and keeps it
 * in Param, overwriting the earlier one.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.MemberEffect.AnimatorParameter;

namespace TORVATRA.Game.Touken.MemberEffect
{
    public class DefaultSmb : TORVATRAStateMachineBehaviour
    {
	    private MemberEffectParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new MemberEffectParameter(animator);
	    }
    }
}
