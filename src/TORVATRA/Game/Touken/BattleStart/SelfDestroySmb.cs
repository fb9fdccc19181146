/*
 * Entering its state wraps the animator and then destroys the animator's GameObject, which Unity
 * carries out after the current Update loop.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.BattleStart.AnimatorParameter;

namespace TORVATRA.Game.Touken.BattleStart
{
    public class SelfDestroySmb : TORVATRAStateMachineBehaviour
    {
        private BattleStartParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleStartParameter(animator);

            GameObject.Destroy(animator.gameObject);
        }
    }
}
