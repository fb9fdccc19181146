/*
 * On entering its state, only builds a QuestResultStateAnimatorParameter over the animator and
 * keeps it in Param; nothing else changes.
 */
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
    public class QuestResultEventGetSowrdSmb : Common.TORVATRAStateMachineBehaviour
    {
        private QuestResultStateAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestResultStateAnimatorParameter(animator);
        }
    }
}
