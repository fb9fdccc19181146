/*
 * Creates a NoticeParameter on state entry. On exit, it writes false to the Animator bool
 * "InitializeFlag" directly by name, not through that wrapper.
 */
using TORVATRA.Game.Touken.Notice;
using TORVATRA.Game.Touken.Notice.AnimatorParameter;
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Notice
{
    public class InitializeSmb : TORVATRAStateMachineBehaviour
    {
        NoticeParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new NoticeParameter(animator);
        }
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // 初期化フラグをOFF
            animator.SetBool("InitializeFlag", false);
        }

    }
}
