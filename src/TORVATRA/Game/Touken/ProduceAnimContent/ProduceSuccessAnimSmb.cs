/*
 * When the state is entered, only creates a ProduceAnimContentParameter over the animator and
 * keeps it in Param.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ProduceAnimContent.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.ProduceAnimContent
{
	public class ProduceSuccessAnimSmb : TORVATRAStateMachineBehaviour
	{
		ProduceAnimContentParameter Param;

		public ProduceSuccessAnimSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new ProduceAnimContentParameter(animator);
		}
	}
}
