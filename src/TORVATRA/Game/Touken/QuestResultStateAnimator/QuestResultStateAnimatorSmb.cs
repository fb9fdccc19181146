/*
 * Runs on entry to the result state machine's start state: it asks
 * QuestResultScriptManager.getIsPowerful and stores the answer in PowerfulFlg.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
    /// QuestResultAnimator開始ステートのスクリプト
    public class QuestResultStateAnimatorSmb : TORVATRAStateMachineBehaviour
    {
        private QuestResultStateAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestResultStateAnimatorParameter(animator);

            bool powerfulFlag = animator.gameObject.GetComponent<QuestResultScriptManager>().getIsPowerful();//刀剣イベント判定
            // Later states read PowerfulFlg by string, so they depend on this write; any earlier
            // value is overwritten.
            animator.SetBool("PowerfulFlg", powerfulFlag);
        }
    }
}
