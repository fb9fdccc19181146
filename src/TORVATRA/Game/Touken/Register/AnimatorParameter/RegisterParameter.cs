/*
 * Wraps the Register Animator's FadeFlag and RegisterFlag bools as properties, so state scripts
 * need not repeat the string names. Those names must match the Animator Controller's parameters.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Register.AnimatorParameter
{
    /// <summary>
    /// アニメーター用のパラメータ
    /// 管理の都合上internalでとりあえず定義
    /// </summary>
    internal sealed class RegisterParameter : TORVATRAStateMachineParameter
    {
        /// <summary>
        /// フラグ管理
        /// </summary>
        public bool FadeFlag
        {
            get { return Animator.GetBool("FadeFlag"); }
            set { Animator.SetBool("FadeFlag", value); }
        }

        /// <summary>
        /// 起動フラグ
        /// </summary>
        public bool RegisterFlag
        {
            get { return Animator.GetBool("RegisterFlag"); }
            set { Animator.SetBool("RegisterFlag", value); }
        }

        /// <summary>
        /// Passes the animator to the base class, whose Animator member both properties read and
        /// write through.
        /// </summary>
        public RegisterParameter(Animator animator) : base(animator)
        { }
    }
}
