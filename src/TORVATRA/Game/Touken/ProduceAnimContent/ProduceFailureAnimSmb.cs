/*
 * On entering the failure state, switches on the ParticleContent object held by the ProduceEffect
 * component.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.ProduceAnimContent.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.ProduceAnimContent
{
	public class ProduceFailureAnimSmb : TORVATRAStateMachineBehaviour
	{
		ProduceAnimContentParameter Param;

		public ProduceFailureAnimSmb()
		{
		}

		public override void OnStateEnter(
			Animator animator,
			AnimatorStateInfo stateInfo,
			int layerIndex)
		{
			Param = new ProduceAnimContentParameter(animator);
			// ProduceEffect must be on the same GameObject as the animator, or this lookup returns
			// nothing to call on.
			animator.gameObject.GetComponent<Produce.ProduceEffect>().ParticleContent.SetActive(
				true);
		}
	}
}
