/*
 * Exposes four Animator bool parameters of the damage scratch animation as properties. Each getter
 * or setter calls GetBool or SetBool on the wrapped Animator, so the values live only in the
 * Animator's parameters.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
namespace TORVATRA.Game.Touken.DamageScratch.AnimatorParameter
{
    internal sealed class DamageScratchParameter : TORVATRAStateMachineParameter
    {
        public DamageScratchParameter(Animator animator) : base(animator)
        {

        }

        public bool SlanderFlg
        {
            set { Animator.SetBool("SlanderFlg", value); }
            get { return Animator.GetBool("SlanderFlg"); }
        }
        public bool SeriousFlg
        {
            set { Animator.SetBool("SeriousFlg", value); }
            get { return Animator.GetBool("SeriousFlg"); }
        }
        /// <summary>
        /// The property and its parameter string are both spelled DamageScrachStartFlg, and that
        /// exact string must exist on the Animator Controller.
        /// </summary>
        public bool DamageScrachStartFlg
        {
            set { Animator.SetBool("DamageScrachStartFlg", value); }
            get { return Animator.GetBool("DamageScrachStartFlg"); }
        }
        /// <summary>
        /// Read by DamageScratch's ToNextStateSmb: when true, it takes the Ensen branch and
        /// destroys the object instead of calling ShirahasenDamageScratchLoop.
        /// </summary>
        public bool EnsenDamageScratchFlg
        {
            set { Animator.SetBool("EnsenDamageScratchFlg", value); }
            get { return Animator.GetBool("EnsenDamageScratchFlg"); }
        }
    }
}
//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
