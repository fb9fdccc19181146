/*
 * On entering its state, wraps the Animator in a fresh DamageEffectParameter held in Param, and
 * does nothing more.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.DamageEffect.AnimatorParameter;


namespace TORVATRA.Game.Touken.DamageEffect
{
    public class StaySmb : TORVATRAStateMachineBehaviour
    {
	    private DamageEffectParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new DamageEffectParameter(animator);
	    }
	
    }
}
