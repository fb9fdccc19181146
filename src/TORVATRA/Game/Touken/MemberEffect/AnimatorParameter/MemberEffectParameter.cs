/*
 * Wraps an animator and exposes seven bool properties, each reading and writing the animator bool
 * whose name matches the property; the member-effect behaviours raise or clear these flags when
 * their states are entered or exited.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

/// <summary>
///     MemberEffectのアニメーションパラメータ
/// </summary>
namespace TORVATRA.Game.Touken.MemberEffect.AnimatorParameter
{
    /// <summary>
    ///     アニメーションのパラメータ
    /// </summary>
    internal sealed class MemberEffectParameter : TORVATRAStateMachineParameter
    {
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public MemberEffectParameter(Animator animator) : base(animator)
        {
        }

        /// <summary>
        /// Backed by "DamageShakeDelayStartFlg"; Stay1Smb clears it on exit and the avoid and
        /// two-sword behaviours clear it on entry.
        /// </summary>
        public bool DamageShakeDelayStartFlg
        {
            get { return Animator.GetBool("DamageShakeDelayStartFlg"); }
            set { Animator.SetBool("DamageShakeDelayStartFlg", value); }
        }

        /// <summary>
        /// Maps to "AvoidDelayStartFlg"; Stay2Smb resets it when its state exits.
        /// </summary>
        public bool AvoidDelayStartFlg
        {
            get { return Animator.GetBool("AvoidDelayStartFlg"); }
            set { Animator.SetBool("AvoidDelayStartFlg", value); }
        }

        /// <summary>
        /// Maps to "PlayerAvoidStartFlg"; PlayerAvoidSmb clears it both on entry and again on exit.
        /// </summary>
        public bool PlayerAvoidStartFlg
        {
            get { return Animator.GetBool("PlayerAvoidStartFlg"); }
            set { Animator.SetBool("PlayerAvoidStartFlg", value); }
        }

        /// <summary>
        /// Maps to "EnemyAvoidStartFlg"; EnemyAvoidSmb clears it on entry and again on exit.
        /// </summary>
        public bool EnemyAvoidStartFlg
        {
            get { return Animator.GetBool("EnemyAvoidStartFlg"); }
            set { Animator.SetBool("EnemyAvoidStartFlg", value); }
        }

        /// <summary>
        /// Reads and writes the animator bool "TwoSwordAttackStartFlg".
        /// </summary>
        public bool TwoSwordAttackStartFlg
        {
            get { return Animator.GetBool("TwoSwordAttackStartFlg"); }
            set { Animator.SetBool("TwoSwordAttackStartFlg", value); }
        }

        /// <summary>
        /// Reads and writes the animator bool "TwoSwordTosouAttackFlg".
        /// </summary>
        public bool TwoSwordTosouAttackFlg
        {
            get { return Animator.GetBool("TwoSwordTosouAttackFlg"); }
            set { Animator.SetBool("TwoSwordTosouAttackFlg", value); }
        }

        /// <summary>
        /// Reads and writes the animator bool "TwoSwordPlayerAttackFlg".
        /// </summary>
        public bool TwoSwordPlayerAttackFlg
        {
            get { return Animator.GetBool("TwoSwordPlayerAttackFlg"); }
            set { Animator.SetBool("TwoSwordPlayerAttackFlg", value); }
        }
    }
}
