/*
 * Entry to this state creates a CompositonParameter for the entering animator and stores it in
 * Param; no further work is done and no other callbacks are overridden.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Compositon.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Compositon
{
    /// <summary>
    ///     生成直後からボイス開始時までのSMB
    /// </summary>
    public class CompositonOneSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private CompositonParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Each entry replaces Param with a wrapper around the animator passed to this call.
            Param = new CompositonParameter(animator);
        }
    }
}
