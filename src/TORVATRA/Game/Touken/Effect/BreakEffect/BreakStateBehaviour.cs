/*
 * Animator state hook for the break effect: entering the state starts the piece-by-piece fall on
 * the BreakEffectBehaviour beside the Animator, and leaving it destroys that object.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Effect.BreakEffect
{
    public class BreakStateBehaviour : StateMachineBehaviour
    {

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<BreakEffectBehaviour>().BreakEffect();
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<BreakEffectBehaviour>().BreakFinish();
        }
    }
}
