/*
 * Wraps the result animator in a fresh QuestResultStateAnimatorParameter on each state entry;
 * nothing else is done.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
	public class GetSwordEventSmb : TORVATRAStateMachineBehaviour
	{
		private QuestResultStateAnimatorParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestResultStateAnimatorParameter(animator);
		}
	}
}
