using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.BattleOneOnOne.AnimatorParameter;

namespace TORVATRA.Game.Touken.BattleOneOnOne
{
    /// <summary>
    /// Each entry to its state only rebuilds Param as a BattleOneOnOneParameter over the entering
    /// animator.
    /// </summary>
    public class WaitSmb : TORVATRAStateMachineBehaviour
    {
        private BattleOneOnOneParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleOneOnOneParameter(animator);
        }
    }
}
