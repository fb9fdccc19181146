/*
 * On entering the enemy-avoid state, wraps the animator and sets all seven member-effect flags to
 * false so no trigger condition stays raised; on exit, EnemyAvoidStartFlg is cleared once more
 * through the stored Param.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.MemberEffect.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.MemberEffect
{
    /// <summary>
    ///     敵回避エフェクトのSMB
    /// </summary>
    public class EnemyAvoidSmb : TORVATRAStateMachineBehaviour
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
            // Kept in Param because OnStateExit needs it; exit would throw if entry had not run.
            Param = new MemberEffectParameter(animator);
            // Clearing every flag on entry stops a flag raised earlier from firing a second
            // transition out of this state.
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
            // Also clears any EnemyAvoidStartFlg set while this state was playing, so the next
            // enemy avoid needs a fresh true.
            Param.EnemyAvoidStartFlg = false;
        }
    }
}
