/*
 * When its state is entered it only rebuilds Param as an AttackerCutInParameter for the entering
 * animator, adding no other behaviour on entry.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.AttackerCutIn.AnimatorParameter;

namespace TORVATRA.Game.Touken.AttackerCutIn
{
    public class StaySmb : TORVATRAStateMachineBehaviour
    {
        private AttackerCutInParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new AttackerCutInParameter(animator);
        }
    }
}
