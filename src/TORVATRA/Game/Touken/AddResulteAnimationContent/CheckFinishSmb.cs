/*
 * A state behaviour that, on entering its animator state, wraps the animator in an
 * AddResulteAnimationContentParameter and keeps it in Param; it takes no other action itself.
 */
using TORVATRA.Game.Touken.AddResulteAnimationContent.AnimatorParameter;
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestMap;
using UnityEngine;

namespace TORVATRA.Game.Touken.AddResulteAnimationContent
{
    public class CheckFinishSmb : TORVATRAStateMachineBehaviour
    {
        private AddResulteAnimationContentParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new AddResulteAnimationContentParameter(animator);
        }
    }
}
