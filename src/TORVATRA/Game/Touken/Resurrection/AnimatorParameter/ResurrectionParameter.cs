/*
 * Wraps an animator with two bool properties mapped onto the animator bools of the same names;
 * ToNextStateSmb reads EnsenBreakFlg to decide which battle routine resumes once the resurrection
 * finishes.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

/// <summary>
///     Resurrectionのアニメーションパラメータ
/// </summary>
namespace TORVATRA.Game.Touken.Resurrection.AnimatorParameter
{
    /// <summary>
    ///     アニメーションのパラメータ
    /// </summary>
    internal sealed class ResurrectionParameter : TORVATRAStateMachineParameter
    {
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public ResurrectionParameter(Animator animator) : base(animator)
        {
        }

        /// <summary>
        /// Reads and writes the animator bool "ResurrectionStartFlg".
        /// </summary>
        public bool ResurrectionStartFlg
        {
            get { return Animator.GetBool("ResurrectionStartFlg"); }
            set { Animator.SetBool("ResurrectionStartFlg", value); }
        }

        /// <summary>
        /// Backed by "EnsenBreakFlg"; when true, ToNextStateSmb resumes through the attached
        /// BattleScript and destroys its own object rather than calling the singleton.
        /// </summary>
        public bool EnsenBreakFlg
        {
            get { return Animator.GetBool("EnsenBreakFlg"); }
            set { Animator.SetBool("EnsenBreakFlg", value); }
        }
    }
}
