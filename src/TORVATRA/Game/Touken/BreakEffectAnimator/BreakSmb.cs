/*
 * When the break-effect state is entered, wraps the animator in a BreakEffectAnimatorParameter
 * kept in Param; no trigger is fired and nothing else is called from this behaviour.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.BreakEffectAnimator.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.BreakEffectAnimator
{
    /// <summary>
    ///     白フラッシュ終了時
    /// </summary>
    public class BreakSmb : TORVATRAStateMachineBehaviour
    {
        /// <summary>
        ///     アニメーションパラメータ
        /// </summary>
        private BreakEffectAnimatorParameter Param;

        /// <summary>
        ///     ステートに入った直後に呼ばれるメソッド
        /// </summary>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // A new wrapper is made per entry and tied to the animator passed in; assigning Start
            // on it would fire the trigger.
            Param = new BreakEffectAnimatorParameter(animator);
        }
    }
}
