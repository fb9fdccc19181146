/*
 * On entering its state it wraps the animator, then passes this animator and its parent GameObject
 * to ShirahasenDamageScratchLoop on the BattleScript singleton instance.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.AttackerCutIn.AnimatorParameter;
using TORVATRA.Game.Touken.Battle;

namespace TORVATRA.Game.Touken.AttackerCutIn
{
    public class ToNextStateSmb : TORVATRAStateMachineBehaviour
    {
        private AttackerCutInParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new AttackerCutInParameter(animator);

            // The animator's object must have a parent; on a root object transform.parent is null
            // and this line throws.
            SingletonMonoBehaviour<BattleScript>.Instance.ShirahasenDamageScratchLoop(animator,animator.gameObject.transform.parent.gameObject);
        }
    }
}
