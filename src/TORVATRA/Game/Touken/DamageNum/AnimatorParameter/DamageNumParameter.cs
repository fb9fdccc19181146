/*
 * Exposes three Animator bool parameters, ArrowFlg, GunFlg and StoneFlg, as read-write properties.
 * Every access calls SetBool or GetBool on the wrapped Animator, so this class keeps no copy of
 * the values.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
namespace TORVATRA.Game.Touken.DamageNum.AnimatorParameter
{
    internal sealed class DamageNumParameter : TORVATRAStateMachineParameter
    {
        public DamageNumParameter(Animator animator) : base(animator)
        {

        }

        /// <summary>
        /// Each parameter string here must match a bool parameter of the Animator Controller
        /// exactly, including case.
        /// </summary>
        public bool ArrowFlg
        {
            set { Animator.SetBool("ArrowFlg", value); }
            get { return Animator.GetBool("ArrowFlg"); }
        }
        public bool GunFlg
        {
            set { Animator.SetBool("GunFlg", value); }
            get { return Animator.GetBool("GunFlg"); }
        }
        public bool StoneFlg
        {
            set { Animator.SetBool("StoneFlg", value); }
            get { return Animator.GetBool("StoneFlg"); }
        }
    }
}
//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
