/*
 * A state behaviour that, on entry, wraps the animator in an AttackEffectParameter and passes the
 * animator to BattleScript.Instance.SetBattleEffects.
 */
using TORVATRA.Game.Touken.Battle;
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.AttackEffect
{
    public class SelfDestroySmb : TORVATRAStateMachineBehaviour
    {
        private AnimatorParameter.AttackEffectParameter Param;
        
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new AnimatorParameter.AttackEffectParameter(animator);
            // The second argument is the effect's grandparent object, so the effect must have at
            // least two ancestors in the hierarchy.
            BattleScript.Instance.SetBattleEffects(animator, animator.gameObject.transform.parent.parent.gameObject);
        }
    }
}
