/*
 * Exposes the animator bool EndFlag as a property; each get or set goes directly to the wrapped
 * Animator, with no caching.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Opening.AnimatorParameter
{
	internal sealed class OpeningParameter : TORVATRAStateMachineParameter
	{
		public OpeningParameter(Animator animator) : base(animator)
		{
		}

		public bool EndFlag
		{
			set
			{
				Animator.SetBool("EndFlag", value);
			}
			get
			{
				return Animator.GetBool("EndFlag");
			}
		}
	}
}
