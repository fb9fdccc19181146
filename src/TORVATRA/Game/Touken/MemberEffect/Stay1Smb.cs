/*
 * On entry keeps a MemberEffectParameter in Param; on exit it sets DamageShakeDelayStartFlg to
 * false, so that flag stays raised only until this stay state ends.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.MemberEffect.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.MemberEffect
{
    /// <summary>
    ///     Stay1のSMB
    /// </summary>
    public class Stay1Smb : TORVATRAStateMachineBehaviour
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
            // Stored for use in OnStateExit, which would throw if this had not run.
            Param = new MemberEffectParameter(animator);
        }

        /// <summary>
        ///     ステートが終了する直前に呼ばれるメソッド
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Clearing the flag on exit means a new true assignment is needed to trigger the
            // damage-shake delay again.
            Param.DamageShakeDelayStartFlg = false;
        }
    }
}
