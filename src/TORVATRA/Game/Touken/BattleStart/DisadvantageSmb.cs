using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.BattleStart.AnimatorParameter;

namespace TORVATRA.Game.Touken.BattleStart
{
    /// <summary>
    /// On every state entry it constructs a new BattleStartParameter around the animator and keeps
    /// it in Param.
    /// </summary>
    public class DisadvantageSmb : TORVATRAStateMachineBehaviour
    {
        private BattleStartParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleStartParameter(animator);
        }
    }
}
