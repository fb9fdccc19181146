/*
 * On every state entry it constructs a new BattleParameter around the animator and keeps it in
 * Param, doing nothing further on entry.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle.AnimatorParameter;

namespace TORVATRA.Game.Touken.Battle
{
    public class BattleStartSmb : TORVATRAStateMachineBehaviour
    {
        private BattleParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleParameter(animator);
        }
    }
}
