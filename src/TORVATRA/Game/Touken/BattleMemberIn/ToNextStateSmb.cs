using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.BattleMemberIn.AnimatorParameter;

namespace TORVATRA.Game.Touken.BattleMemberIn
{
    /// <summary>
    /// Entering its state replaces Param with a new BattleMemberInParameter for the animator; no
    /// other action is taken on entry.
    /// </summary>
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
        private BattleMemberInParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleMemberInParameter(animator);
        }
    }
}
