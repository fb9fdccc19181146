/*
 * When the boot state is entered, wraps the entering animator in a BootParameter stored in Param;
 * no parameters are set and no components are contacted.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Boot.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Boot
{
    /// <summary>
    ///     Initializeのアニメーション;
    /// </summary>
    public class InitiailizeSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private BootParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Param is rebuilt per entry from the animator Unity passes to this callback.
            Param = new BootParameter(animator);
        }
    }
}
