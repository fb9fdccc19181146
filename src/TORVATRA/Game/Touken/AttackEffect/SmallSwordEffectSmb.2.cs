using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.AttackEffect.AnimatorParameter;

namespace TORVATRA.Game.Touken.AttackEffect
{
    /// <summary>
    /// State hook for the small sword effect; on entry it only binds a fresh AttackEffectParameter
    /// to the entering animator.
    /// </summary>
    public class SmallSwordEffectSmb : TORVATRAStateMachineBehaviour
    {
        private AttackEffectParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Built anew on every entry, so Param always wraps the animator now running this
            // state.
            Param = new AttackEffectParameter(animator);
        }
    }
}
