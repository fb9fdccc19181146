/*
 * A typed wrapper over an attack-effect Animator's boolean parameters, one for each weapon kind:
 * halberd, hitting sword, large sword, long sword, short sword, small sword and spear. Each
 * property reads or writes the animator parameter of the same name. The values therefore live in
 * the animator, not in this object, and every wrapper over the same animator sees the same state.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.AttackEffect.AnimatorParameter
{
    internal sealed class AttackEffectParameter : TORVATRAStateMachineParameter
    {
        /// <summary>
        /// Each string must match a bool parameter name in the animator controller exactly.
        /// </summary>
        public bool HalberdAttackFlg
        {
            get { return Animator.GetBool("HalberdAttackFlg"); }
            set { Animator.SetBool("HalberdAttackFlg", value); }
        }

        public bool HittingSwordAttackFlg
        {
            get { return Animator.GetBool("HittingSwordAttackFlg"); }
            set { Animator.SetBool("HittingSwordAttackFlg", value); }
        }

        public bool LargeSwordAttackFlg
        {
            get { return Animator.GetBool("LargeSwordAttackFlg"); }
            set { Animator.SetBool("LargeSwordAttackFlg", value); }
        }

        public bool LongSwordAttackFlg
        {
            get { return Animator.GetBool("LongSwordAttackFlg"); }
            set { Animator.SetBool("LongSwordAttackFlg", value); }
        }

        public bool ShortSwordAttackFlg
        {
            get { return Animator.GetBool("ShortSwordAttackFlg"); }
            set { Animator.SetBool("ShortSwordAttackFlg", value); }
        }

        public bool SmallSwordAttackFlg
        {
            get { return Animator.GetBool("SmallSwordAttackFlg"); }
            set { Animator.SetBool("SmallSwordAttackFlg", value); }
        }

        public bool SpearAttackFlg
        {
            get { return Animator.GetBool("SpearAttackFlg"); }
            set { Animator.SetBool("SpearAttackFlg", value); }
        }

        /// <summary>
        /// Hands the animator to the TORVATRAStateMachineParameter base, whose Animator property
        /// every accessor here uses.
        /// </summary>
        public AttackEffectParameter(Animator animator) : base(animator)
        {

        }
    }
}
