/*
 * Entering its state does nothing beyond creating a QuestStartAnimatorParameter for the animator
 * and storing it in Param.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.QuestStartAnimator.AnimatorParameter;

namespace TORVATRA.Game.Touken.QuestStartAnimator
{
    /// 編成画面の背景の水蒸気アニメーションの制御を行うステートマシンビヘイビア
    public class SmorkAnimationSoundTimingSmb : TORVATRAStateMachineBehaviour
    {
        private QuestStartAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestStartAnimatorParameter(animator);
        }
    }
}
