/*
 * On entering the stay state, only builds a ShirahasenParameter for the entering animator and
 * stores it in Param; nothing else is read, written or called.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Shirahasen.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Shirahasen
{
    /// <summary>
    ///     カットイン完了したタイミングで名前の呼び上げを行う;
    /// </summary>
    public class StaySmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private ShirahasenParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Each entry replaces the wrapper so it matches the animator currently running this
            // state.
            Param = new ShirahasenParameter(animator);
        }
    }
}
