/*
 * Wraps an animator and maps three bool properties straight onto the animator bools of the same
 * names; the composition behaviours clear these bools when their states exit so they can be raised
 * again.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

/// <summary>
///     Compositionのアニメーションパラメータ
/// </summary>
namespace TORVATRA.Game.Touken.Composition.AnimatorParameter
{
    /// <summary>
    ///     アニメーションのパラメータ
    /// </summary>
    internal sealed class CompositionParameter : TORVATRAStateMachineParameter
    {
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public CompositionParameter(Animator animator) : base(animator)
        {
        }

        /// <summary>
        /// Reads and writes the animator bool "Effect"; EffectSmb sets it false on leaving its
        /// state.
        /// </summary>
        public bool Effect
        {
            get { return Animator.GetBool("Effect"); }
            set { Animator.SetBool("Effect", value); }
        }

        /// <summary>
        /// Backed by the animator bool "Idle"; IdleSmb clears it when its state exits.
        /// </summary>
        public bool Idle
        {
            get { return Animator.GetBool("Idle"); }
            set { Animator.SetBool("Idle", value); }
        }

        /// <summary>
        /// Maps to the animator bool "FadeFlag", which FadeInSmb resets to false on exit.
        /// </summary>
        public bool FadeFlag
        {
            get { return Animator.GetBool("FadeFlag"); }
            set { Animator.SetBool("FadeFlag", value); }
        }
    }
}
