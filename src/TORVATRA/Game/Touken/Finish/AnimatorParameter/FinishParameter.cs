/*
 * Typed parameter wrapper for the finish Animator with no properties of its own; the constructor
 * only forwards the Animator to its base class.
 */
using UnityEngine;
using TORVATRA.Game.Touken.Common;

//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
namespace TORVATRA.Game.Touken.Finish.AnimatorParameter
{
    internal sealed class FinishParameter : TORVATRAStateMachineParameter
    {
        public FinishParameter(Animator animator) : base(animator)
        {

        }
    }
}
//----------<->-----------------------------<->------------
//----------<->  絶対に書き換えないでください  <->------------
//----------<->-----------------------------<->------------
