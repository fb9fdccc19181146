/*
 * Maps five bool parameters of the BattleMemberIn Animator onto properties, each getter calling
 * Animator.GetBool and each setter Animator.SetBool with the literal parameter name.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.BattleMemberIn.AnimatorParameter
{
    /// <summary>
    /// Caches nothing itself, so values live only on the Animator and any wrapper of the same
    /// Animator sees writes at once.
    /// </summary>
    sealed class BattleMemberInParameter : TORVATRAStateMachineParameter
    {
        // ShirahasenInFlg
        public bool ShirahasenInFlg
        {
            get => Animator.GetBool("ShirahasenInFlg");
            set { Animator.SetBool("ShirahasenInFlg", value); }
        }

        // EnsenInFlg
        public bool EnsenInFlg
        {
            get => Animator.GetBool("EnsenInFlg");
            set { Animator.SetBool("EnsenInFlg", value); }
        }

        // EnsenInFixFlg
        public bool EnsenInFixFlg
        {
            get => Animator.GetBool("EnsenInFixFlg");
            set { Animator.SetBool("EnsenInFixFlg", value); }
        }

        // BattleMemberInStartFlg
        public bool BattleMemberInStartFlg
        {
            // Shares the name BattleMemberInStartFlg with BattleParameter; a write through either
            // wrapper on one Animator changes the value both read.
            get => Animator.GetBool("BattleMemberInStartFlg");
            set { Animator.SetBool("BattleMemberInStartFlg", value); }
        }

        // SelfDestroyFlg
        public bool SelfDestroyFlg
        {
            get => Animator.GetBool("SelfDestroyFlg");
            set { Animator.SetBool("SelfDestroyFlg", value); }
        }

        public BattleMemberInParameter(Animator animator) : base(animator)
        {
        }
    }
}
