/*
 * A state behaviour for the small-sword attack effect. On entry it only wraps the animator in an
 * AttackEffectParameter and stores it in Param.
 */
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.AttackEffect
{
    public class SmallSwordEffectSmb : TORVATRAStateMachineBehaviour
    {
        private AnimatorParameter.AttackEffectParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new AnimatorParameter.AttackEffectParameter(animator);
        }
    }
}
