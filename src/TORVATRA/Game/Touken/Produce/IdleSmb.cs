/*
 * On entry, wraps the animator in a ProduceParameter held in Param and takes no further action.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Produce.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Produce
{
	public class IdleSmb : TORVATRAStateMachineBehaviour
	{
		ProduceParameter Param;

		public IdleSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new ProduceParameter(animator);
		}
	}
}
