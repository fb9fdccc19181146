/*
 * On entry to the player-avoid state, builds a MemberEffectParameter and sets all seven flags
 * false; on exit, PlayerAvoidStartFlg alone is cleared again through the stored Param.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.MemberEffect.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.MemberEffect
{
    /// <summary>
    ///     特殊回避エフェクトのSMB
    /// </summary>
    public class PlayerAvoidSmb : TORVATRAStateMachineBehaviour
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
            // The wrapper is kept for OnStateExit, which depends on entry having assigned it.
            Param = new MemberEffectParameter(animator);
            // Dropping every flag on entry prevents a flag still true from an earlier request from
            // firing another transition.
            Param.DamageShakeDelayStartFlg = false;
            Param.AvoidDelayStartFlg = false;
            Param.PlayerAvoidStartFlg = false;
            Param.EnemyAvoidStartFlg = false;
            Param.TwoSwordAttackStartFlg = false;
            Param.TwoSwordTosouAttackFlg = false;
            Param.TwoSwordPlayerAttackFlg = false;
        }

        /// <summary>
        ///     ステートが終了する直前に呼ばれるメソッド
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Resets a PlayerAvoidStartFlg raised while the state played, so only a new true
            // restarts the avoid effect.
            Param.PlayerAvoidStartFlg = false;
        }
    }
}
