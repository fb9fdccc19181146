/*
 * On entering the start state, wraps the animator in a RegisterParameter and has RegisterManager
 * initialise with it. On leaving, it clears FadeFlag through that wrapper.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;
using TORVATRA.Game.Touken.Register.AnimatorParameter;

namespace TORVATRA.Game.Touken.Register
{
    /// ステートマシンビヘイビア
    /// 開始ステート
    public class FadeInSmb : TORVATRAStateMachineBehaviour
    {

        private RegisterParameter Param;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new RegisterParameter(animator);
            RegisterManager scriptManager = animator.GetComponent<RegisterManager>();
            scriptManager.Initialize(animator);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Uses the Param set in OnStateEnter, so it depends on entry having run first on this
            // instance.
            Param.FadeFlag = false;
        }
    }
}
