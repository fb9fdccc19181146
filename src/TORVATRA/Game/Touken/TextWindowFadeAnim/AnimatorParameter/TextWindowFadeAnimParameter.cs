/*
 * Wraps the text window Animator's TextWindowFadeOutFlg bool as a read-write property; the string
 * must match the parameter name in the Animator Controller.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.TextWindowFadeAnim.AnimatorParameter
{
    internal sealed class TextWindowFadeAnimParameter : TORVATRAStateMachineParameter
    {
        public bool TextWindowFadeOutFlg
        {
            get { return Animator.GetBool("TextWindowFadeOutFlg"); }
            set { Animator.SetBool("TextWindowFadeOutFlg", value); }
        }

        public TextWindowFadeAnimParameter(Animator animator) : base(animator)
        { }
    }
}
