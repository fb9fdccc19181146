/*
 * On entering the opening state of the attack, wraps the animator in a TwoSwordAttackParameter
 * kept in Param; TwoSwordAttackStart is not read or set here.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.TwoSwordAttack.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.TwoSwordAttack
{
    /// <summary>
    ///     二振攻撃演出開始アニメーション
    /// </summary>
    public class TwoSwordAttackSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private TwoSwordAttackParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The wrapper is recreated on each entry, bound to the animator given to this call.
            Param = new TwoSwordAttackParameter(animator);
        }
    }
}
