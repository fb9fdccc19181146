/*
 * Exposes seven bool parameters of the battle Animator as properties whose getters call GetBool
 * and setters call SetBool with the matching parameter name, so code can read and drive the flags
 * the Animator's transitions use.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.Battle.AnimatorParameter
{
    /// <summary>
    /// No field caches a value: every property access is a live GetBool or SetBool call on the
    /// Animator exposed by the base class.
    /// </summary>
    sealed class BattleParameter : TORVATRAStateMachineParameter
    {
        // BattleStartFlg
        public bool BattleStartFlg
        {
            get => Animator.GetBool("BattleStartFlg");
            // The string must match the Animator parameter's name exactly, including case, and is
            // repeated in getter and setter, so a rename has to change both.
            set { Animator.SetBool("BattleStartFlg", value); }
        }

        // BattleMemberInStartFlg
        public bool BattleMemberInStartFlg
        {
            // BattleMemberInParameter declares a property with this same parameter name; the two
            // refer to one value only when both wrap the same Animator.
            get => Animator.GetBool("BattleMemberInStartFlg");
            set { Animator.SetBool("BattleMemberInStartFlg", value); }
        }

        // EnsenCutInStartFlg
        public bool EnsenCutInStartFlg
        {
            get => Animator.GetBool("EnsenCutInStartFlg");
            set { Animator.SetBool("EnsenCutInStartFlg", value); }
        }

        // EnsenAttackStartFlg
        public bool EnsenAttackStartFlg
        {
            get => Animator.GetBool("EnsenAttackStartFlg");
            set { Animator.SetBool("EnsenAttackStartFlg", value); }
        }

        // EnsenDamageStartFlg
        public bool EnsenDamageStartFlg
        {
            get => Animator.GetBool("EnsenDamageStartFlg");
            set { Animator.SetBool("EnsenDamageStartFlg", value); }
        }

        // EnsenDamageScratchStartFlg
        public bool EnsenDamageScratchStartFlg
        {
            get => Animator.GetBool("EnsenDamageScratchStartFlg");
            set { Animator.SetBool("EnsenDamageScratchStartFlg", value); }
        }
        
        // EnsenAttackLoopFlg
        public bool EnsenAttackLoopFlg
        {
            get => Animator.GetBool("EnsenAttackLoopFlg");
            set { Animator.SetBool("EnsenAttackLoopFlg", value); }
        }
        
        /// <summary>
        /// Only forwards the animator to the base constructor; building an instance reads or resets
        /// no parameter value.
        /// </summary>
        public BattleParameter(Animator animator) : base(animator)
        {
        }
    }
}
