using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.BattleMemberIn.AnimatorParameter;

namespace TORVATRA.Game.Touken.BattleMemberIn
{
    /// <summary>
    /// Its only work on state entry is to rebuild Param as a BattleMemberInParameter over the
    /// entering animator.
    /// </summary>
    public class StaySmb : TORVATRAStateMachineBehaviour
    {
        private BattleMemberInParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleMemberInParameter(animator);
        }
    }
}
