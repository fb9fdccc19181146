/*
 * When this two-sword attack state is entered, wraps the animator in a MemberEffectParameter and
 * sets all seven member-effect flags false; no exit callback is overridden, so nothing is cleared
 * when the state ends.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.MemberEffect.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.MemberEffect
{
    /// <summary>
    ///     二振攻撃中のSMB
    /// </summary>
    public class TwoSwordPlayerAttackSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private MemberEffectParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Built per entry; only the flag resets below use it.
            Param = new MemberEffectParameter(animator);
            // Dropping every flag on entry means any flag already raised cannot fire a second
            // transition once this state has begun.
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
