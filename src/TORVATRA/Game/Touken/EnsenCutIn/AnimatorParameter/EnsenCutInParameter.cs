/*
 * Typed parameter wrapper for the Ensen cut-in Animator. It declares no properties; the
 * constructor only passes the Animator to the TORVATRAStateMachineParameter base.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
namespace TORVATRA.Game.Touken.EnsenCutIn.AnimatorParameter
{
    internal sealed class EnsenCutInParameter : TORVATRAStateMachineParameter
    {
        public EnsenCutInParameter(Animator animator) : base(animator)
        {

        }
    }
}
//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
