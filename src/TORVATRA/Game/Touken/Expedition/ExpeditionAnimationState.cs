/*
 * Animator state behaviour that keeps the ExpeditionAnimation bool true while its state is active,
 * by setting it on enter and clearing it on exit.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Home.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Expedition
{
    public class ExpeditionAnimationState : TORVATRAStateMachineBehaviour
    {
        private HomeParameter Param;
        /// <summary>
        /// Entering the state machine does nothing; only entering or leaving the state itself
        /// changes the flag.
        /// </summary>
        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetBool("ExpeditionAnimation", true);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetBool("ExpeditionAnimation", false);
        }
    }
}
