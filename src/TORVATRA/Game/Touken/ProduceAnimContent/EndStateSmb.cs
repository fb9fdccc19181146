/*
 * Wraps the animator in a ProduceAnimContentParameter on entry. The update override is empty, so
 * the state does nothing per frame.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ProduceAnimContent.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.ProduceAnimContent
{
	public class EndStateSmb : TORVATRAStateMachineBehaviour
	{
		ProduceAnimContentParameter Param;

		public EndStateSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new ProduceAnimContentParameter(animator);
		}

		public override void OnStateUpdate(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{}
	}
}
