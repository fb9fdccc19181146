/*
 * Animator state hook with an empty OnStateEnter, so entering this state triggers nothing from
 * script.
 */
using UnityEngine;

namespace TORVATRA.Game.Touken.Effect.BreakEffect
{
    //崩壊エフェクト用ステートマシン
    //Abstract:Break-effect bases State Machine
    public class WhiteStateBehaviour : StateMachineBehaviour
    {
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
