/*
 * Animator state hook whose OnStateEnter has no body, so entering the state runs no script.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Effect.BreakEffect
{
    public class GrayStateBehaviour : StateMachineBehaviour
    {
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
