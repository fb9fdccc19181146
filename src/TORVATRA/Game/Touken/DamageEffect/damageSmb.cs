/*
 * Each entry into its Animator state creates a DamageEffectParameter around that Animator and
 * stores it in Param, overwriting the previous value.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.DamageEffect.AnimatorParameter;


namespace TORVATRA.Game.Touken.DamageEffect
{
    public class damageSmb : TORVATRAStateMachineBehaviour
    {
	    private DamageEffectParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new DamageEffectParameter(animator);
	    }
	
    }
}
