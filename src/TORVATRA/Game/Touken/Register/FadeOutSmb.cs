/*
 * State script for the Register fade-out state: on entering the state it wraps the animator's
 * parameters and asks the RegisterManager on the same GameObject to load a scene.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Register.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Register
{
    /// <summary>
    /// フェードアウトのスクリプト
    /// </summary>
    public class FadeOutSmb : TORVATRAStateMachineBehaviour
    {
        RegisterParameter Param;

        /// <summary>
        /// ステート侵入時に呼び出される
        /// </summary>
        /// <param name="animator"></param>
        /// <param name="stateInfo"></param>
        /// <param name="layerIndex"></param>
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Param = new RegisterParameter(animator);
            // GetComponent searches only the animator's own GameObject, so a RegisterManager must
            // sit there, or this call throws a null reference.
            animator.GetComponent<RegisterManager>().SceneLoad();
        }
    }
}
