/*
 * Write-only trigger setters for the produce animator. Assigning any float to Idle, CreateEffect
 * or DestroyEffect fires the matching trigger, and the value is ignored.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.Produce.AnimatorParameter
{
	internal sealed class ProduceParameter : TORVATRAStateMachineParameter
	{
		public ProduceParameter(Animator animator) : base(animator)
		{
		}

		public float Idle
		{
			set
			{
				Animator.SetTrigger("Idle");
			}
		}

		public float CreateEffect
		{
			set
			{
				Animator.SetTrigger("CreateEffect");
			}
		}

		public float DestroyEffect
		{
			set
			{
				Animator.SetTrigger("DestroyEffect");
			}
		}
	}
}
