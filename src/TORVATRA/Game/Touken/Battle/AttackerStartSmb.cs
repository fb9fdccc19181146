/*
 * Each entry into its Animator state creates a fresh BattleParameter from the entering animator
 * and stores it in Param; nothing else runs.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Battle.AnimatorParameter;

namespace TORVATRA.Game.Touken.Battle
{
    public class AttackerStartSmb : TORVATRAStateMachineBehaviour
    {
        private BattleParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleParameter(animator);
        }
    }
}
