/*
 * On entry keeps a CompositionParameter for the animator in Param; on exit sets Idle to false
 * through it, so each raise of Idle leads to a single pass through this state.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Composition.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Composition
{
    /// <summary>
    ///     アイドルSMB
    /// </summary>
    public class IdleSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private CompositionParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Needed by OnStateExit, which relies on this assignment having happened on entry.
            Param = new CompositionParameter(animator);
        }

        /// <summary>
        ///     ステートが終了する直前に呼ばれるメソッド
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Idle is cleared as the state ends, so a later true assignment is required to enter
            // it again.
            Param.Idle = false;
        }
    }
}
