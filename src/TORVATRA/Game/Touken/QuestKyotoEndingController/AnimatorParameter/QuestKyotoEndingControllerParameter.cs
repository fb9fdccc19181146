/*
 * Declares no parameters of its own and only passes the animator through to the shared base
 * wrapper.
 */
using TORVATRA.Game.Touken.Common;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestKyotoEndingController.AnimatorParameter
{
	internal sealed class QuestKyotoEndingControllerParameter : TORVATRAStateMachineParameter
	{
		public QuestKyotoEndingControllerParameter(Animator animator) : base(animator)
		{
		}
	}
}
