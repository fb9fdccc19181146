/*
 * On entering its state, only builds a QuestStartAnimatorParameter over the animator and keeps it
 * in Param; no parameter or object changes.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestStartAnimator.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestStartAnimator
{
    /// 編成画面の背景の水蒸気アニメーションの制御を行うステートマシンビヘイビア
    public class SmorkAnimationSmorkAnimationSmb : TORVATRAStateMachineBehaviour
    {
        private QuestStartAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestStartAnimatorParameter(animator);
        }
    }
}
