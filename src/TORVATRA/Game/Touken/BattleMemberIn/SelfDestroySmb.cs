/*
 * As soon as its state is entered, it wraps the animator and then destroys the animator's own
 * GameObject, children included.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.BattleMemberIn.AnimatorParameter;

namespace TORVATRA.Game.Touken.BattleMemberIn
{
    public class SelfDestroySmb : TORVATRAStateMachineBehaviour
    {
        private BattleMemberInParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new BattleMemberInParameter(animator);

            // Unity carries out the destruction after the current Update loop, not at this call.
            GameObject.Destroy(animator.gameObject);
        }
    }
}
