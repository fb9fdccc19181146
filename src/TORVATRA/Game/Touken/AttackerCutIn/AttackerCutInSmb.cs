/*
 * On each entry to its Animator state it wraps the animator in a new AttackerCutInParameter and
 * stores it in Param, replacing the instance from any earlier entry.
 */
using UnityEngine;
using UnityEngine.UI;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.AttackerCutIn.AnimatorParameter;

namespace TORVATRA.Game.Touken.AttackerCutIn
{
    public class AttackerCutInSmb : TORVATRAStateMachineBehaviour
    {
        private AttackerCutInParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new AttackerCutInParameter(animator);
        }
    }
}
