/*
 * Each time its Animator state is entered, it builds a new AttackEffectParameter around the
 * entering animator and keeps it in Param, replacing the earlier one.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.AttackEffect.AnimatorParameter;

namespace TORVATRA.Game.Touken.AttackEffect
{
    public class SpearEffectSmb : TORVATRAStateMachineBehaviour
    {
        private AttackEffectParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new AttackEffectParameter(animator);
        }
    }
}
