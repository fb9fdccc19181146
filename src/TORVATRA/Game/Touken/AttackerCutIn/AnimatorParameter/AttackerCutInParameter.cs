/*
 * Adds no parameter accessors of its own; its constructor only passes the animator on to the base
 * TORVATRAStateMachineParameter.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

namespace TORVATRA.Game.Touken.AttackerCutIn.AnimatorParameter
{
    sealed class AttackerCutInParameter : TORVATRAStateMachineParameter
    {
        public AttackerCutInParameter(Animator animator) : base(animator)
        {
        }
    }
}
