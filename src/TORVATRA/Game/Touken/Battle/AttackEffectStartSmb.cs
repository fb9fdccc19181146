/*
 * On entering its state the behaviour wraps the animator in a new BattleParameter held in Param,
 * replacing the instance from any earlier entry.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle.AnimatorParameter;

namespace TORVATRA.Game.Touken.Battle
{
    public class AttackEffectStartSmb : TORVATRAStateMachineBehaviour
    {
        private BattleParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleParameter(animator);
        }
    }
}
