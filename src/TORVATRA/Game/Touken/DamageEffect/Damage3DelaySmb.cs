/*
 * Entering its Animator state builds a DamageEffectParameter around the Animator and assigns it to
 * Param, with no other work.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.DamageEffect.AnimatorParameter;


namespace TORVATRA.Game.Touken.DamageEffect
{
    public class Damage3DelaySmb : TORVATRAStateMachineBehaviour
    {
	    private DamageEffectParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new DamageEffectParameter(animator);
	    }
    }
}
