/*
 * On entering the damage shake state, wraps the Animator in a MemberEffectParameter and sets seven
 * of its bool flags to false.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.MemberEffect.AnimatorParameter;


namespace TORVATRA.Game.Touken.MemberEffect
{
    public class DamageShakeSmb : TORVATRAStateMachineBehaviour
    {
	    private MemberEffectParameter Param;

	    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	    {
		    Param = new MemberEffectParameter(animator);
            // These flags remain false until other code sets them again.
            Param.DamageShakeDelayStartFlg = false;
            Param.AvoidDelayStartFlg = false;
            Param.PlayerAvoidStartFlg = false;
            Param.EnemyAvoidStartFlg = false;
            Param.TwoSwordAttackStartFlg = false;
            Param.TwoSwordTosouAttackFlg = false;
            Param.TwoSwordPlayerAttackFlg = false;
        }
    }
}
