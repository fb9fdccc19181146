/*
 * Entering this state destroys the object through BreakEffectBehaviour.BreakFinish, which must sit
 * on the same GameObject as the Animator.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Effect.BreakEffect
{
    public class FinishStateBehaviour : StateMachineBehaviour
    {
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<BreakEffectBehaviour>().BreakFinish();
        }
    }
}
