/*
 * On state entry, wraps the animator in a NoticeParameter and calls Initialize on the
 * NoticeManager of the same object. On exit, it sets that wrapper's FadeFlag to false.
 */
using TORVATRA.Game.Touken.Notice;
using TORVATRA.Game.Touken.Notice.AnimatorParameter;
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Notice
{
    public class FadeInSmb : TORVATRAStateMachineBehaviour
    {
        NoticeParameter Param;


        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new NoticeParameter(animator);
            animator.GetComponent<NoticeManager>().Initialize();
        }


        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param.FadeFlag = false;
        }
    
    }
}
