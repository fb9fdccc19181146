/*
 * On state entry, creates a NoticeParameter wrapper and then calls SceneLoad on the NoticeManager
 * attached to the animator's object.
 */
using TORVATRA.Game.Touken.Notice;
using TORVATRA.Game.Touken.Notice.AnimatorParameter;

using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Notice
{
    public class FadeOutSmb : TORVATRAStateMachineBehaviour
    {
        NoticeParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new NoticeParameter(animator);

            animator.GetComponent<NoticeManager>().SceneLoad();
        }
    }
}
