/*
 * When the state is entered, wraps the entering animator in a CompositonParameter stored in Param;
 * it sets no parameters and makes no other calls.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Compositon.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Compositon
{
    /// <summary>
    ///     演出開始から5秒後
    /// </summary>
    public class CompositonFiveSmb : TORVATRAStateMachineBehaviour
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
            // Param is recreated per entry from the animator given to this callback.
            Param = new CompositonParameter(animator);
        }
    }
}
