/*
 * A state behaviour for the start of attack damage. On entry it builds a BattleParameter over the
 * animator and keeps it in Param, taking no other action itself.
 */
using TORVATRA.Game.Touken.Battle.AnimatorParameter;
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Battle
{
    public class AttackDamageStartSmb : TORVATRAStateMachineBehaviour
    {
        private BattleParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleParameter(animator);
        }
    }
}
