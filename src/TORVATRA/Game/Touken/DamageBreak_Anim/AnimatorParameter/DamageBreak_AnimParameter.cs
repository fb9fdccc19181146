/*
 * Exposes the Animator bool parameters EnsenBreakFlg and ShirahasenBreakFlg as properties. Each
 * getter and setter calls GetBool or SetBool on the wrapped Animator directly, so no value is
 * cached and the Animator's parameters are the only state.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
namespace TORVATRA.Game.Touken.DamageBreak_Anim.AnimatorParameter
{
    internal sealed class DamageBreak_AnimParameter : TORVATRAStateMachineParameter
    {
        public DamageBreak_AnimParameter(Animator animator) : base(animator)
        {

        }

        /// <summary>
        /// Read by DamageBreak_Anim's ToNextStateSmb to choose the Ensen branch; the string must
        /// match a bool parameter on the Animator Controller.
        /// </summary>
        public bool EnsenBreakFlg
        {
            set { Animator.SetBool("EnsenBreakFlg", value); }
            get { return Animator.GetBool("EnsenBreakFlg"); }
        }
        /// <summary>
        /// Has no reader in this document.
        /// </summary>
        public bool ShirahasenBreakFlg
        {
            set { Animator.SetBool("ShirahasenBreakFlg", value); }
            get { return Animator.GetBool("ShirahasenBreakFlg"); }
        }
    }
}
//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
