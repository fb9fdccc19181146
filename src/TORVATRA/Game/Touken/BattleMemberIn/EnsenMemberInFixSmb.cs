/*
 * Rebuilds Param when its state is entered, and on leaving the state disables the whole Animator
 * so it stops updating and evaluating transitions.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.BattleMemberIn.AnimatorParameter;

namespace TORVATRA.Game.Touken.BattleMemberIn
{
    public class EnsenMemberInFixSmb : TORVATRAStateMachineBehaviour
    {
        private BattleMemberInParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleMemberInParameter(animator);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Until something re-enables the Animator, no later state of this machine runs.
            animator.enabled = false;
        }
    }
}
