/*
 * Exposes four Animator bool parameters used by the Ensen animation as properties. Getters and
 * setters go straight to GetBool and SetBool on the wrapped Animator, so nothing is cached here.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
namespace TORVATRA.Game.Touken.Ensen.AnimatorParameter
{
    internal sealed class EnsenParameter : TORVATRAStateMachineParameter
    {
        public EnsenParameter(Animator animator) : base(animator)
        {

        }

        /// <summary>
        /// The three attack flags carry no logic in this class; transitions that read them live in
        /// the Animator Controller, whose parameter names must match these strings.
        /// </summary>
        public bool ArrowAttackFlg
        {
            set { Animator.SetBool("ArrowAttackFlg", value); }
            get { return Animator.GetBool("ArrowAttackFlg"); }
        }
        public bool GunAttackFlg
        {
            set { Animator.SetBool("GunAttackFlg", value); }
            get { return Animator.GetBool("GunAttackFlg"); }
        }
        public bool StoneAttackFlg
        {
            set { Animator.SetBool("StoneAttackFlg", value); }
            get { return Animator.GetBool("StoneAttackFlg"); }
        }
        /// <summary>
        /// Read by Ensen's ToNextStateSmb: when true, EnsenAttackStart is called before the
        /// grandparent object is destroyed; when false, only the destroy happens.
        /// </summary>
        public bool ToNextFlg
        {
            set { Animator.SetBool("ToNextFlg", value); }
            get { return Animator.GetBool("ToNextFlg"); }
        }
    }
}
//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
