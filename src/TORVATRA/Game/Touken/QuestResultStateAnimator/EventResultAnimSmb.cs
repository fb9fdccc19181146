/*
 * Shows the event result items with a black overlay. On entry it sets TapWait, asks
 * QuestResultScriptManager to show the items, and calls FadeInBlack. Leaving the state calls
 * FadeOutBlack, so the overlay lasts exactly as long as the state.
 */
using TORVATRA.Game.Touken.Common;
using TORVATRA.Game.Touken.QuestResult;
using TORVATRA.Game.Touken.QuestResultStateAnimator.AnimatorParameter;
using UnityEngine;

namespace TORVATRA.Game.Touken.QuestResultStateAnimator
{
	public class EventResultAnimSmb : TORVATRAStateMachineBehaviour
	{
		private QuestResultStateAnimatorParameter Param;

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Param = new QuestResultStateAnimatorParameter(animator);
			animator.SetBool("TapWait", true);
			animator.gameObject.GetComponent<QuestResultScriptManager>().DoShowItem();
			animator.gameObject.GetComponent<QuestResultScriptManager>().FadeInBlack();
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			animator.gameObject.GetComponent<QuestResultScriptManager>().FadeOutBlack();
		}
	}
}
