/*
 * Wraps an animator with a single bool property mapped onto the animator bool "EnsenSeriousFlg",
 * which ToNextStateSmb reads to choose how battle resumes.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

/// <summary>
///     SeriouslyDeadlyのアニメーションパラメータ
/// </summary>
namespace TORVATRA.Game.Touken.SeriouslyDeadly.AnimatorParameter
{
    /// <summary>
    ///     アニメーションのパラメータ
    /// </summary>
    internal sealed class SeriouslyDeadlyParameter : TORVATRAStateMachineParameter
    {
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public SeriouslyDeadlyParameter(Animator animator) : base(animator)
        {
        }

        /// <summary>
        /// When true, ToNextStateSmb resumes through the attached BattleScript and destroys its
        /// object instead of calling the singleton.
        /// </summary>
        public bool EnsenSeriousFlg
        {
            get { return Animator.GetBool("EnsenSeriousFlg"); }
            set { Animator.SetBool("EnsenSeriousFlg", value); }
        }
    }
}
