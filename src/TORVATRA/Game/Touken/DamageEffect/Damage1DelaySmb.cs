/*
 * On entering its Animator state, wraps the Animator in a new DamageEffectParameter stored in
 * Param, replacing any earlier instance.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.DamageEffect.AnimatorParameter;


namespace TORVATRA.Game.Touken.DamageEffect
{
    public class Damage1DelaySmb : TORVATRAStateMachineBehaviour
    {
	    private DamageEffectParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new DamageEffectParameter(animator);
	    }
    }
}
