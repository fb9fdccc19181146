/*
 * Exposes the single OneOnOneStartFlg Animator bool through a property that reads with GetBool and
 * writes with SetBool.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.BattleOneOnOne.AnimatorParameter
{
    sealed class BattleOneOnOneParameter : TORVATRAStateMachineParameter
    {
        public bool OneOnOneStartFlg
        {
            get => Animator.GetBool("OneOnOneStartFlg");
            set { Animator.SetBool("OneOnOneStartFlg", value); }
        }


        /// <summary>
        /// Only forwards the animator to the base constructor.
        /// </summary>
        public BattleOneOnOneParameter(Animator animator) : base(animator)
        {
        }
    }
}
