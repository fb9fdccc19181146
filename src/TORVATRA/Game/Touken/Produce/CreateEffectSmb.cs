/*
 * On entering the state, wraps the animator in a ProduceParameter stored in Param; nothing else
 * happens.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Produce.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Produce
{
	public class CreateEffectSmb : TORVATRAStateMachineBehaviour
	{
		ProduceParameter Param;

		public CreateEffectSmb()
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
