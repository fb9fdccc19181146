/*
 * Exposes the animator bool FadeFlag as a typed property, reading and writing it straight on the
 * wrapped Animator.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Notice.AnimatorParameter
{
	internal sealed class NoticeParameter : TORVATRAStateMachineParameter
	{
		public NoticeParameter(Animator animator) : base(animator)
		{
		}

		public bool FadeFlag
		{
			set
			{
				Animator.SetBool("FadeFlag", value);
			}
			get
			{
				return Animator.GetBool("FadeFlag");
			}
		}
	}
}
