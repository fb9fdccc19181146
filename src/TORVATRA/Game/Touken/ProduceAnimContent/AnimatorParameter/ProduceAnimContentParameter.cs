/*
 * Typed accessors for two separate animator bools, SuccessFlg and FailureFlg. Nothing here stops
 * both being true at once, and every access reads or writes the Animator directly.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.ProduceAnimContent.AnimatorParameter
{
	internal sealed class ProduceAnimContentParameter : TORVATRAStateMachineParameter
	{
		public ProduceAnimContentParameter(Animator animator) : base(animator)
		{
		}

		public bool SuccessFlg
		{
			set
			{
				Animator.SetBool("SuccessFlg", value);
			}
			get
			{
				return Animator.GetBool("SuccessFlg");
			}
		}

		public bool FailureFlg
		{
			set
			{
				Animator.SetBool("FailureFlg", value);
			}
			get
			{
				return Animator.GetBool("FailureFlg");
			}
		}
	}
}
