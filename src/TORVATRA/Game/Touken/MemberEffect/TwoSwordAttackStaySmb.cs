/*
 * When the post-attack loop state is entered, wraps the animator in a MemberEffectParameter kept
 * in Param; no flags are changed and nothing else is called.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.MemberEffect.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.MemberEffect
{
    /// <summary>
    ///     二振攻撃後のループのSMB
    /// </summary>
    public class TwoSwordAttackStaySmb : TORVATRAStateMachineBehaviour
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
            // Param is replaced on each entry, including every time the looping state re-enters.
            Param = new MemberEffectParameter(animator);
        }
    }
}
