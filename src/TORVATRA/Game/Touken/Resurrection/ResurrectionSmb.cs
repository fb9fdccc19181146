/*
 * When the resurrection loop state is entered, wraps the animator in a ResurrectionParameter kept
 * in Param; no flags are read or written and nothing else is called.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Resurrection.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Resurrection
{
    /// <summary>
    ///     蘇生しカットインまで再生されるループ
    /// </summary>
    public class ResurrectionSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private ResurrectionParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Rebuilt every entry, so the wrapper follows the animator running this looping state.
            Param = new ResurrectionParameter(animator);
        }
    }
}
