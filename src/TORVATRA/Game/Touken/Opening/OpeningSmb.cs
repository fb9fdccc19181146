/*
 * Raises EndFlag on the animator once the current state's clip has nearly finished playing.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.Opening.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.Opening
{
	public class OpeningSmb : TORVATRAStateMachineBehaviour
	{
		OpeningParameter Param;

		public OpeningSmb()
		{
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new OpeningParameter(animator);
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// normalizedTime counts passes through the clip, so 0.5 returns early, while 0.99 or
			// any later value sets EndFlag again on every update.
			if (stateInfo.normalizedTime < 0.99f)
			{
				return;
			}
			Param.EndFlag = true;
		}
	}
}
