/*
 * On every entry to its Animator state it rebuilds Param as a new AttackEffectParameter over that
 * animator, and does nothing more on entry.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.AttackEffect.AnimatorParameter;

namespace TORVATRA.Game.Touken.AttackEffect
{
    public class StaySmb : TORVATRAStateMachineBehaviour
    {
        private AttackEffectParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new AttackEffectParameter(animator);
        }
    }
}
