/*
 * On entering its animator state, keeps a BattleParameter built around the entering animator in
 * Param and does nothing further; no other callback is overridden here.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Battle
{
    /// <summary>
    ///     一騎討ち死闘ループ開始のSMB
    /// </summary>
    public class OneOnOneStartSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private BattleParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // A fresh wrapper is made on every entry rather than cached, so re-entry picks up the
            // current animator.
            Param = new BattleParameter(animator);
        }
    }
}
