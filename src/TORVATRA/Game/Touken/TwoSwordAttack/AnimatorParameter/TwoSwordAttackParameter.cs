/*
 * Wraps an animator and exposes TwoSwordAttackStart, a property that reads and writes the animator
 * bool of the same name; the two-sword behaviours keep this wrapper on entry.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

/// <summary>
///     TwoSwordAttackのアニメーションパラメータ
/// </summary>
namespace TORVATRA.Game.Touken.TwoSwordAttack.AnimatorParameter
{
    /// <summary>
    ///     アニメーションのパラメータ
    /// </summary>
    internal sealed class TwoSwordAttackParameter : TORVATRAStateMachineParameter
    {
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public TwoSwordAttackParameter(Animator animator) : base(animator)
        {
        }

        /// <summary>
        /// Get and set go straight to the animator bool "TwoSwordAttackStart" with no caching.
        /// </summary>
        public bool TwoSwordAttackStart
        {
            get { return Animator.GetBool("TwoSwordAttackStart"); }
            set { Animator.SetBool("TwoSwordAttackStart", value); }
        }
    }
}
