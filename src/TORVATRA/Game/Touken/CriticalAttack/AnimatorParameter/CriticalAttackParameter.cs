/*
 * Typed parameter wrapper for the critical attack Animator. It declares no parameter properties of
 * its own; its constructor only hands the Animator to the TORVATRAStateMachineParameter base,
 * which exposes it to subclasses.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
namespace TORVATRA.Game.Touken.CriticalAttack.AnimatorParameter
{
    internal sealed class CriticalAttackParameter : TORVATRAStateMachineParameter
    {
        public CriticalAttackParameter(Animator animator) : base(animator)
        {

        }
    }
}
//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
