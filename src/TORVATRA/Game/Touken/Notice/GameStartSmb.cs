/*
 * Only creates a NoticeParameter over the animator when its state is entered. It does nothing on
 * update or exit.
 */
using TORVATRA.Game.Touken.Notice;
using TORVATRA.Game.Touken.Notice.AnimatorParameter;
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Notice
{
    public class GameStartSmb : TORVATRAStateMachineBehaviour
    {
        NoticeParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new NoticeParameter(animator);
        }
    }
}
