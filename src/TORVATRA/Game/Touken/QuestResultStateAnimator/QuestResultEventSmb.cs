/*
 * On entering its state, keeps a new QuestResultStateAnimatorParameter for the animator in Param.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
    public class QuestResultEventSmb : TORVATRAStateMachineBehaviour
    {
        private QuestResultStateAnimatorParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new QuestResultStateAnimatorParameter(animator);
        }

        /// <summary>
        /// Overridden with an empty body that does not call the base, so leaving the state runs
        /// nothing from this class.
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
