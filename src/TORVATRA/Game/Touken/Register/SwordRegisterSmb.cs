/*
 * State script for the sword register state: each time the Animator enters the state, it builds a
 * fresh RegisterParameter over that animator and stores it in Param, replacing the previous
 * instance.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Register.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Register
{
    /// <summary>
    /// 刀剣男子設定
    /// </summary>
    public class SwordRegisterSmb : TORVATRAStateMachineBehaviour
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
        }
    }
}
