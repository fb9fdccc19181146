/*
 * Wraps an animator and exposes one write-only property that fires its "Start" trigger, giving the
 * break-effect behaviours and their callers a typed way to start the animation.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

/// <summary>
///     BreakEffectAnimatorのアニメーションパラメータ
/// </summary>
namespace TORVATRA.Game.Touken.BreakEffectAnimator.AnimatorParameter
{
    /// <summary>
    ///     アニメーションのパラメータ
    /// </summary>
    internal sealed class BreakEffectAnimatorParameter : TORVATRAStateMachineParameter
    {
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public BreakEffectAnimatorParameter(Animator animator) : base(animator)
        {
        }

        /// <summary>
        ///     アニメーションのスタートパラメータ
        /// </summary>
        public float Start
        {
            // The assigned float is never read; any assignment, 0f included, fires the trigger,
            // and having no getter makes the property write-only.
            set { Animator.SetTrigger("Start"); }
        }
    }
}
