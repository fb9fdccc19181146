/*
 * Typed parameter wrapper for the damage effect Animator. It adds no properties; its constructor
 * only forwards the Animator to the TORVATRAStateMachineParameter base class.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
namespace TORVATRA.Game.Touken.DamageEffect.AnimatorParameter
{
    internal sealed class DamageEffectParameter : TORVATRAStateMachineParameter
    {
        public DamageEffectParameter(Animator animator) : base(animator)
        {

        }
    }
}
//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
